// Stand-in for UnityEngine's TouchPhase (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0
    }
}
