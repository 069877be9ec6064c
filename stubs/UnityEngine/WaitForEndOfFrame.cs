// Stand-in for UnityEngine's WaitForEndOfFrame (the Unity engine is not rebuilt here): resumes after LateUpdate of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
