// Stand-in for UnityEngine's TextAsset (the Unity engine is not rebuilt here).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Decode(data); }
        }

        // UTF-8 text without its byte order mark (WWW.text reads the same way).
        internal static string Decode(byte[] data)
        {
            int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, start, data.Length - start);
        }

        // As in Unity, a text asset prints as its text.
        public override string ToString()
        {
            return text;
        }
    }
}
