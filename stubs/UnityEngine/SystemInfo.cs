// Stand-in for UnityEngine's SystemInfo (the Unity engine is not rebuilt here).
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // A random id made once and kept in <persistentDataPath>/device-id.txt, so it stays the same across runs.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(path))
                {
                    string stored = File.ReadAllText(path).Trim();
                    if (stored.Length > 0)
                    {
                        return stored;
                    }
                }
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(path, id);
                return id;
            }
        }
    }
}
