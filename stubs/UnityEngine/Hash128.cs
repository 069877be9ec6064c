// Stand-in for UnityEngine's Hash128 (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Hash128, no == or != operator exists here; compare with Equals.
    /// </summary>
    public struct Hash128
    {
        private uint u0;
        private uint u1;
        private uint u2;
        private uint u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            u0 = u32_0;
            u1 = u32_1;
            u2 = u32_2;
            u3 = u32_3;
        }

        public override string ToString()
        {
            return u0.ToString("x8") + u1.ToString("x8") + u2.ToString("x8") + u3.ToString("x8");
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Hash128))
            {
                return false;
            }
            Hash128 other = (Hash128)obj;
            return u0 == other.u0 && u1 == other.u1 && u2 == other.u2 && u3 == other.u3;
        }

        public override int GetHashCode()
        {
            return (int)(u0 ^ u1 ^ u2 ^ u3);
        }
    }
}
