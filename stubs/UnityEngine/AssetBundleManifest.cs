// Stand-in for UnityEngine's AssetBundleManifest (the Unity engine is not rebuilt here).
// Lists the bundle folders beside the manifest bundle's folder, each with a hash of its content; bundles have no
// dependencies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        private readonly string[] bundleNames;
        private readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();

        // Reads the folders beside manifestFolder once, as a built manifest describes the bundles of its build.
        internal AssetBundleManifest(string manifestFolder)
        {
            name = "AssetBundleManifest";
            string fullManifestFolder = Path.GetFullPath(manifestFolder).TrimEnd('/');
            List<string> names = new List<string>();
            DirectoryInfo parent = Directory.GetParent(fullManifestFolder);
            if (parent != null)
            {
                foreach (DirectoryInfo dir in parent.GetDirectories())
                {
                    if (dir.Name.StartsWith(".") || dir.FullName.TrimEnd('/') == fullManifestFolder)
                    {
                        continue;
                    }
                    names.Add(dir.Name);
                    hashes[dir.Name] = HashFolder(dir.FullName);
                }
            }
            names.Sort(StringComparer.Ordinal);
            bundleNames = names.ToArray();
        }

        public string[] GetAllAssetBundles()
        {
            return (string[])bundleNames.Clone();
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            return new string[0];
        }

        // An all-zero hash for a name the manifest does not list.
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 hash;
            if (assetBundleName != null && hashes.TryGetValue(assetBundleName, out hash))
            {
                return hash;
            }
            return new Hash128();
        }

        // MD5 of every file's relative path and content, files in path order.
        private static Hash128 HashFolder(string folder)
        {
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            using (IncrementalHash md5 = IncrementalHash.CreateHash(HashAlgorithmName.MD5))
            {
                foreach (string file in files)
                {
                    byte[] content = File.ReadAllBytes(file);
                    md5.AppendData(Encoding.UTF8.GetBytes(file.Substring(folder.Length).Replace('\\', '/') + "\n"));
                    md5.AppendData(BitConverter.GetBytes((long)content.Length));
                    md5.AppendData(content);
                }
                byte[] digest = md5.GetHashAndReset();
                return new Hash128(ReadUInt(digest, 0), ReadUInt(digest, 4), ReadUInt(digest, 8), ReadUInt(digest, 12));
            }
        }

        private static uint ReadUInt(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
