// Stand-in for UnityEngine's QueueMode (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum QueueMode
    {
        CompleteOthers = 0,
    }
}
