// Stand-in for UnityEngine's LayerMask (the Unity engine is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layer names: Unity's built-in ones plus the game's (heroes/princess 8, ground 9,
        // bullets 12, as the scripts' numeric layer checks show).
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Princess", 8 },
            { "Ground", 9 },
            { "bullet", 12 },
        };

        private int mask;

        public int value { get { return mask; } set { mask = value; } }

        // The layer number of a name, or -1 for an unknown name.
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName != null && layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            return -1;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result = new LayerMask();
            result.mask = intVal;
            return result;
        }
    }
}
