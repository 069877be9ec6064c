// Stand-in for UnityEngine's CharacterController (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // There is no physics world, so nothing blocks the controller: Move moves the transform by the whole
    // motion and reports no collision (there is no ground to stand on).
    public class CharacterController : Collider
    {
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                return CollisionFlags.None;
            }
            transform.position = transform.position + motion;
            return CollisionFlags.None;
        }
    }
}
