// Stand-in for UnityEngine's Collider (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // There is no physics world: a collider only keeps whether it is enabled.
    public class Collider : Component
    {
        public Collider()
        {
            enabled = true;
        }

        public bool enabled { get; set; }
    }
}
