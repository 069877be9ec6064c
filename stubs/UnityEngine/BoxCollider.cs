// Stand-in for UnityEngine's BoxCollider (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
