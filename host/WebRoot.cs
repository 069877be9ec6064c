// The game's web server (http://assetbundles.example/Android/...) headless: a folder whose
// assetbundles.example/Android is the shipped bundle folder (data/assets), made at start and not kept in git.
using System;
using System.IO;

namespace Host
{
    internal static class WebRoot
    {
        // The folder for UNITY_WWW_ROOT: ~/.local/share/headless-unity/www/<data folder's hash>.
        internal static string Prepare(string dataPath)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string root = Path.Combine(home, ".local", "share", "headless-unity", "www", ((uint)Hash(dataPath)).ToString("x8"));
            string assets = Path.Combine(dataPath, "assets");
            string server = Path.Combine(root, "assetbundles.example");
            string mirror = Path.Combine(server, "Android");
            Directory.CreateDirectory(server);
            DirectoryInfo link = new DirectoryInfo(mirror);
            if (link.LinkTarget != null && link.LinkTarget != assets)
            {
                link.Delete();
                link = new DirectoryInfo(mirror);
            }
            if (link.LinkTarget == null && !link.Exists)
            {
                Directory.CreateSymbolicLink(mirror, assets);
            }
            return root;
        }

        // Stable across runs (string.GetHashCode is not).
        private static int Hash(string text)
        {
            int hash = 17;
            foreach (char c in text)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
    }
}
