// Stand-in for UnityEngine's Gizmos (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    // Gizmos are editor drawings; nothing is drawn here.
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
