// Stand-in for UnityEngine's Resources (the Unity engine is not rebuilt here).
// Nothing ships under Resources, so a load gives a blank placeholder GameObject named after the path (missing
// art).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The same path gives the same asset while it lives, as in Unity.
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset) && asset != null)
            {
                return asset;
            }
            int slash = path.LastIndexOf('/');
            asset = HeadlessEngine.CreatePlaceholderAsset(slash >= 0 ? path.Substring(slash + 1) : path);
            loaded[path] = asset;
            return asset;
        }
    }
}
