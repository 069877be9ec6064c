// Stand-in for UnityEngine's NetworkReachability (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
