// Stand-in for UnityEngine's Physics (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // There is no physics world here: no ray ever hits anything, and the hit is left empty.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
