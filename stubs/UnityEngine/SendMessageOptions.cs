// Stand-in for UnityEngine's SendMessageOptions (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
