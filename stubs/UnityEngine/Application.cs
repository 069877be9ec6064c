// Stand-in for UnityEngine's Application, platform and files part (the Unity engine is not rebuilt here).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed partial class Application
    {
        // A 1x1 black PNG: the headless screen has nothing drawn on it.
        private const string BlankPngBase64 = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC";

        private static string foundDataPath;

        // Set by Quit; there is no process to end here, the start decides what to do with it.
        internal static bool quitRequested;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static bool isWebPlayer
        {
            get { return false; }
        }

        public static bool isConsolePlatform
        {
            get { return false; }
        }

        // Only meaningful for a web player; empty on a device.
        public static string absoluteURL
        {
            get { return string.Empty; }
        }

        // env UNITY_DATA_PATH, else the folder "data" of the first ancestor of the program's folder that has data/assets.
        public static string dataPath
        {
            get
            {
                string fromEnv = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (!string.IsNullOrEmpty(fromEnv))
                {
                    return TrimSlash(fromEnv);
                }
                if (foundDataPath == null)
                {
                    foundDataPath = FindDataFolder();
                }
                return foundDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get { return "jar:file://" + dataPath + "!/assets"; }
        }

        // env UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/headless-unity/persistent; created on demand.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".local", "share", "headless-unity", "persistent");
                }
                path = TrimSlash(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Online unless env UNITY_OFFLINE=1.
        public static NetworkReachability internetReachability
        {
            get
            {
                if (Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1")
                {
                    return NetworkReachability.NotReachable;
                }
                return NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        // As on a device, a relative file name is put under persistentDataPath.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(path, Convert.FromBase64String(BlankPngBase64));
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit called");
        }

        private static string FindDataFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, "data");
                if (Directory.Exists(Path.Combine(candidate, "assets")))
                {
                    return candidate;
                }
                dir = dir.Parent;
            }
            return TrimSlash(Path.Combine(AppContext.BaseDirectory, "data"));
        }

        private static string TrimSlash(string path)
        {
            if (path.Length > 1)
            {
                return path.TrimEnd('/', '\\');
            }
            return path;
        }
    }
}
