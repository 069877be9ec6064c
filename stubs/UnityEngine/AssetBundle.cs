// Stand-in for UnityEngine's AssetBundle (the Unity engine is not rebuilt here).
// A bundle is a folder whose files are its assets. A .prefab file loads as a blank placeholder GameObject, any
// other file as a TextAsset; a name with no file loads as a blank placeholder GameObject (missing art);
// "AssetBundleManifest" loads the manifest over the bundle folders beside this one.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private const string ManifestAssetName = "AssetBundleManifest";

        private readonly string folder;
        // Relative paths (with '/') of the files, in order.
        private readonly List<string> files = new List<string>();
        // Loaded assets, so a name loads to the same object while the bundle is loaded.
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal AssetBundle(string folder)
        {
            this.folder = Path.GetFullPath(folder).TrimEnd('/');
            name = Path.GetFileName(this.folder);
            foreach (string file in Directory.GetFiles(this.folder, "*", SearchOption.AllDirectories))
            {
                if (!Path.GetFileName(file).StartsWith("."))
                {
                    files.Add(file.Substring(this.folder.Length + 1).Replace('\\', '/'));
                }
            }
            files.Sort(StringComparer.Ordinal);
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        // name: the asset's file name without extension, its file name, or its path in the bundle (any case).
        public Object LoadAsset(string name, Type type)
        {
            if (destroyed)
            {
                Debug.LogError("AssetBundle " + this.name + " is unloaded; cannot load " + name);
                return null;
            }
            if (type == null)
            {
                type = typeof(Object);
            }
            string file = FindFile(name);
            if (file == null && string.Equals(name, ManifestAssetName, StringComparison.OrdinalIgnoreCase)
                && type.IsAssignableFrom(typeof(AssetBundleManifest)))
            {
                return Cached("manifest", delegate { return new AssetBundleManifest(folder); });
            }
            if (file != null && type.IsAssignableFrom(NaturalType(file)))
            {
                return LoadFile(file);
            }
            if (type == typeof(GameObject) || (file == null && type == typeof(Object)))
            {
                string assetName = file != null ? Path.GetFileNameWithoutExtension(file) : AssetNameOf(name);
                return Cached("placeholder:" + assetName.ToLowerInvariant(), delegate { return HeadlessEngine.CreatePlaceholderAsset(assetName); });
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest(LoadAsset(name));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> assets = new List<Object>();
            if (destroyed)
            {
                Debug.LogError("AssetBundle " + name + " is unloaded; cannot load its assets");
                return assets.ToArray();
            }
            foreach (string file in files)
            {
                if (type.IsAssignableFrom(NaturalType(file)))
                {
                    assets.Add(LoadFile(file));
                }
            }
            return assets.ToArray();
        }

        // The assets' paths in the bundle, lower-case, as Unity lists them.
        public string[] GetAllAssetNames()
        {
            string[] names = new string[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                names[i] = files[i].ToLowerInvariant();
            }
            return names;
        }

        // Frees the bundle (it then equals null, as in Unity); with true, also destroys the assets loaded from it.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in loaded.Values)
                {
                    if (asset != null)
                    {
                        DestroyImmediate(asset);
                    }
                }
            }
            loaded.Clear();
            destroyed = true;
        }

        private Object LoadFile(string file)
        {
            if (NaturalType(file) == typeof(GameObject))
            {
                string assetName = Path.GetFileNameWithoutExtension(file);
                return Cached("placeholder:" + assetName.ToLowerInvariant(), delegate { return HeadlessEngine.CreatePlaceholderAsset(assetName); });
            }
            return Cached("file:" + file, delegate
            {
                return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(Path.Combine(folder, file)));
            });
        }

        private Object Cached(string key, Func<Object> make)
        {
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = make();
            loaded[key] = asset;
            return asset;
        }

        // Path match first, then file name, then file name without extension.
        private string FindFile(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string wanted = name.Replace('\\', '/');
            foreach (string file in files)
            {
                if (string.Equals(file, wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            foreach (string file in files)
            {
                if (string.Equals(Path.GetFileName(file), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            foreach (string file in files)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), wanted, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        private static Type NaturalType(string file)
        {
            if (string.Equals(Path.GetExtension(file), ".prefab", StringComparison.OrdinalIgnoreCase))
            {
                return typeof(GameObject);
            }
            return typeof(TextAsset);
        }

        // "Assets/UI/X.prefab" names the asset X; a plain name is the asset's name.
        private static string AssetNameOf(string name)
        {
            if (name.IndexOf('/') >= 0 || name.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase))
            {
                return Path.GetFileNameWithoutExtension(name);
            }
            return name;
        }
    }
}
