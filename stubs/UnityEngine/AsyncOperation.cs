// Stand-in for UnityEngine's AsyncOperation (the Unity engine is not rebuilt here): a coroutine yielding it waits until isDone.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool done;
        private float progressValue;

        // The scene it loads (Application.LoadLevel*Async).
        internal string sceneName;
        internal bool additive;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return progressValue; }
        }

        // Marks the operation finished (progress 1).
        internal void Complete()
        {
            done = true;
            progressValue = 1f;
        }
    }
}
