// Stand-in for UnityEngine's WWW (the Unity engine is not rebuilt here).
// Reads file://, jar:file://<path>!/assets/<x> and http(s)://host/path (as <UNITY_WWW_ROOT>/host/path, default
// <dataPath>/www) from disk. A folder is an asset bundle; its bytes are a short note naming the folder, so bytes
// saved to a file and read again by a WWW give the same bundle. The request is done on the frame after it was
// made.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private const string BundleNote = "HeadlessAssetBundle\n";

        private readonly string requestUrl;
        private readonly int startFrame;
        private byte[] data = new byte[0];
        private string errorText;
        private string bundleFolder;
        private AssetBundle bundle;
        private bool bundleTried;

        public WWW(string url)
        {
            requestUrl = url;
            startFrame = Time.frameCount;
            Fetch();
        }

        // There is no download cache: the bundle is opened where the url points.
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            return new WWW(url);
        }

        public string url
        {
            get { return requestUrl; }
        }

        public bool isDone
        {
            get { return Time.frameCount != startFrame; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        // null when the request worked.
        public string error
        {
            get { return errorText; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return TextAsset.Decode(data); }
        }

        // The bundle the url names (one object per request); null for a file that is not a bundle or on error.
        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleTried)
                {
                    bundleTried = true;
                    if (bundleFolder != null)
                    {
                        bundle = new AssetBundle(bundleFolder);
                    }
                    else if (errorText == null)
                    {
                        Debug.LogError("The AssetBundle '" + requestUrl + "' can't be loaded: the data is not an asset bundle.");
                    }
                }
                return bundle;
            }
        }

        public void Dispose()
        {
            data = new byte[0];
        }

        private void Fetch()
        {
            bool isHttp;
            string path = UrlToPath(requestUrl, out isHttp);
            if (path == null)
            {
                errorText = "Unsupported URL: " + requestUrl;
                return;
            }
            if (Directory.Exists(path))
            {
                bundleFolder = Path.GetFullPath(path);
                data = Encoding.UTF8.GetBytes(BundleNote + bundleFolder);
                return;
            }
            if (!File.Exists(path))
            {
                errorText = isHttp ? "404 Not Found" : "Couldn't open file " + path;
                return;
            }
            data = File.ReadAllBytes(path);
            string content = data.Length < 1024 ? Encoding.UTF8.GetString(data) : string.Empty;
            if (content.StartsWith(BundleNote) && Directory.Exists(content.Substring(BundleNote.Length)))
            {
                bundleFolder = content.Substring(BundleNote.Length);
            }
        }

        private static string UrlToPath(string url, out bool isHttp)
        {
            isHttp = false;
            if (url == null)
            {
                return null;
            }
            string path;
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                path = url.Substring("jar:file://".Length);
                int bang = path.IndexOf("!/", StringComparison.Ordinal);
                if (bang >= 0)
                {
                    path = path.Substring(0, bang) + "/" + path.Substring(bang + 2);
                }
            }
            else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = url.Substring("file://".Length);
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                isHttp = true;
                string rest = url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3);
                int cut = rest.IndexOfAny(new char[] { '?', '#' });
                if (cut >= 0)
                {
                    rest = rest.Substring(0, cut);
                }
                string root = Environment.GetEnvironmentVariable("UNITY_WWW_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    root = Application.dataPath + "/www";
                }
                path = root + "/" + Uri.UnescapeDataString(rest);
            }
            else
            {
                return null;
            }
            path = Regex.Replace(path, "/{2,}", "/");
            if (path.Length > 1)
            {
                path = path.TrimEnd('/');
            }
            return path;
        }
    }
}
