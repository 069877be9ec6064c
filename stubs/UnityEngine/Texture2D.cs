// Stand-in for UnityEngine's Texture2D (the Unity engine is not rebuilt here).
// Keeps the encoded image and reads its size.
namespace UnityEngine
{
    /// <summary>
    /// Stores only a size and the encoded bytes, with the size read from the PNG or JPEG header.
    /// Pixels are never decoded here, unlike Unity's Texture2D, which holds real pixel data.
    /// </summary>
    public class Texture2D : Texture
    {
        // The PNG/JPEG data last given to LoadImage.
        internal byte[] imageBytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the size of a PNG or JPEG image; false (texture unchanged) for anything else.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (data == null || !(ReadPngSize(data, out w, out h) || ReadJpegSize(data, out w, out h)))
            {
                return false;
            }
            width = w;
            height = h;
            imageBytes = data;
            return true;
        }

        private static bool ReadPngSize(byte[] data, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            w = ReadBigEndian(data, 16, 4);
            h = ReadBigEndian(data, 20, 4);
            return w > 0 && h > 0;
        }

        private static bool ReadJpegSize(byte[] data, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < data.Length)
            {
                if (data[i] != 0xFF)
                {
                    return false;
                }
                byte marker = data[i + 1];
                int length = ReadBigEndian(data, i + 2, 2);
                bool isFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (isFrame)
                {
                    h = ReadBigEndian(data, i + 5, 2);
                    w = ReadBigEndian(data, i + 7, 2);
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }

        private static int ReadBigEndian(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int k = 0; k < count; k++)
            {
                value = (value << 8) | data[offset + k];
            }
            return value;
        }
    }
}
