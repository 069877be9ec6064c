// Stand-in for UnityEngine's CollisionFlags (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
    }
}
