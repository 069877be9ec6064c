// Stand-in for UnityEngine's AndroidJavaClass (the Unity engine is not rebuilt here).
// The only Java class there is com.unity3d.player.UnityPlayer, whose static field currentActivity is
// HeadlessEngine.AndroidActivity.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className)
            : base(null)
        {
            this.className = className;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(HeadlessEngine.AndroidActivity);
            }
            Debug.LogError("AndroidJavaClass: no static field " + className + "." + fieldName);
            return default(FieldType);
        }
    }
}
