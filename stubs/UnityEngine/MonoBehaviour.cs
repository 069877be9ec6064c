// Stand-in for UnityEngine's MonoBehaviour (the Unity engine is not rebuilt here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Calls the method (of any access) after time (scaled) seconds, once.
        public void Invoke(string methodName, float time)
        {
            HeadlessEngine.AddTimer(new InvokeTimer(this, methodName, time));
        }

        public void CancelInvoke()
        {
            HeadlessEngine.CancelTimers(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            HeadlessEngine.CancelTimers(this, methodName);
        }

        // Runs the routine at once up to its first yield, then resumes it each frame as its yields ask.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return HeadlessEngine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Messages.CallForRoutine(this, methodName);
            return routine == null ? null : HeadlessEngine.StartCoroutine(this, routine, methodName);
        }

        // Stops the coroutines started with StartCoroutine(methodName).
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in HeadlessEngine.CoroutinesOf(this))
            {
                if (coroutine.methodName == methodName)
                {
                    coroutine.Stop();
                }
            }
        }

        // Stops the coroutine started with this very IEnumerator.
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in HeadlessEngine.CoroutinesOf(this))
            {
                if (coroutine.routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in HeadlessEngine.CoroutinesOf(this))
            {
                coroutine.Stop();
            }
        }
    }
}
