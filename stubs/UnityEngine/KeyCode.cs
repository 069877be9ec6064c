// Stand-in for UnityEngine's KeyCode (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100
    }
}
