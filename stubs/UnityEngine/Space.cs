// Stand-in for UnityEngine's Space (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }
}
