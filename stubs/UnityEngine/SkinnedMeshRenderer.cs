// Stand-in for UnityEngine's SkinnedMeshRenderer (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
