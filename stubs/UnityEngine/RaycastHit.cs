// Stand-in for UnityEngine's RaycastHit (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }
}
