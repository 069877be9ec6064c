// Stand-in for UnityEngine's Screen (the Unity engine is not rebuilt here).
// A fixed 1280x720 landscape screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static Resolution currentResolution
        {
            get
            {
                Resolution resolution = new Resolution();
                resolution.width = width;
                resolution.height = height;
                return resolution;
            }
        }
    }
}
