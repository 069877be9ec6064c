// Headless part of the UnityEngine stand-in (not Unity API): one pending MonoBehaviour.Invoke.
namespace UnityEngine
{
    internal sealed class InvokeTimer
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly float dueTime;
        internal readonly int firstFrame;
        internal bool cancelled;

        internal InvokeTimer(MonoBehaviour owner, string methodName, float delay)
        {
            this.owner = owner;
            this.methodName = methodName;
            dueTime = Time.time + delay;
            firstFrame = Time.frameCount + 1;
        }

        internal bool IsDue
        {
            get { return Time.frameCount >= firstFrame && Time.time >= dueTime; }
        }
    }
}
