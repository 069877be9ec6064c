// Stand-in for UnityEngine's Shader (the Unity engine is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Shaders are not compiled here: a shader is only its name, and every name is found.
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }
}
