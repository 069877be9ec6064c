// Stand-in for UnityEngine's Texture (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
