// Stand-in for UnityEngine's Material (the Unity engine is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    // A material keeps its shader and the colours set on it; nothing is drawn.
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
            shader = Shader.Find("Standard");
        }

        public Shader shader { get; set; }

        public void SetColor(string name, Color color)
        {
            colors[name] = color;
        }
    }
}
