// Stand-in for UnityEngine's PlayerPrefs (the Unity engine is not rebuilt here).
// A key-value store kept in <persistentDataPath>/playerprefs.txt, read on first use and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        // Values are int, float or string, as set.
        private static Dictionary<string, object> values;

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key)
        {
            object value;
            if (Store.TryGetValue(key, out value) && value is int)
            {
                return (int)value;
            }
            return 0;
        }

        public static float GetFloat(string key)
        {
            object value;
            if (Store.TryGetValue(key, out value) && value is float)
            {
                return (float)value;
            }
            return 0f;
        }

        public static string GetString(string key)
        {
            object value;
            if (Store.TryGetValue(key, out value) && value is string)
            {
                return (string)value;
            }
            return string.Empty;
        }

        public static bool HasKey(string key)
        {
            return Store.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Store.Remove(key))
            {
                Write();
            }
        }

        public static void DeleteAll()
        {
            Store.Clear();
            Write();
        }

        // Every change is written at once; this writes the store again.
        public static void Save()
        {
            Write();
        }

        // For HeadlessEngine.Reset: forget what was read, so the next call reads the file again.
        internal static void ResetCache()
        {
            values = null;
        }

        private static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (value == null)
            {
                value = string.Empty;
            }
            Store[key] = value;
            // Each change, including DeleteKey and DeleteAll, rewrites the whole file at once,
            // whereas Unity keeps changes in memory and writes them to disk on Save or when the
            // application quits.
            Write();
        }

        private static string FilePath
        {
            // Unity keeps preferences in a per-platform store, such as the registry on Windows or
            // a plist on macOS, not in a text file under persistentDataPath as this stub does.
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Dictionary<string, object> Store
        {
            get
            {
                if (values == null)
                {
                    values = Read();
                }
                return values;
            }
        }

        // One entry a line: type letter (i, f, s), tab, escaped key, tab, escaped value.
        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return result;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    result[key] = int.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    result[key] = float.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    result[key] = text;
                }
            }
            return result;
        }

        private static void Write()
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Store)
            {
                string type;
                string text;
                if (pair.Value is int)
                {
                    type = "i";
                    text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (pair.Value is float)
                {
                    type = "f";
                    text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "s";
                    text = (string)pair.Value;
                }
                builder.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, builder.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    i++;
                    char next = text[i];
                    if (next == 't')
                    {
                        c = '\t';
                    }
                    else if (next == 'r')
                    {
                        c = '\r';
                    }
                    else if (next == 'n')
                    {
                        c = '\n';
                    }
                    else
                    {
                        c = next;
                    }
                }
                builder.Append(c);
            }
            return builder.ToString();
        }
    }
}
