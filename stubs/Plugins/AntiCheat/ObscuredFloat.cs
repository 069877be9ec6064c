// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredFloat (the Anti-Cheat library is not rebuilt here).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A float kept in memory as its bits XOR a per-value key; it converts to and from float
    /// implicitly, so float arithmetic works on it.
    /// </summary>
    public struct ObscuredFloat
    {
        private static int nextKey = 0x5A3C96E1;

        private int key;
        private int hiddenBits;

        private ObscuredFloat(float value)
        {
            nextKey = nextKey * 1103515245 + 12345;
            key = nextKey;
            hiddenBits = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return BitConverter.Int32BitsToSingle(value.hiddenBits ^ value.key);
        }
    }
}
