// Stand-in for UnityEngine's YieldInstruction (the Unity engine is not rebuilt here).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
