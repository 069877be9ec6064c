// Stand-in for UnityEngine's Resolution (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
