// Stand-in for UnityEngine's SphereCollider (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
    }
}
