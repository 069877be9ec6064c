// Stand-in for UnityEngine's Coroutine (the Unity engine is not rebuilt here): runs a routine and the routines it yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;

        // What the routine waits for.
        private object waitingFor;
        private int readyFrame;
        private float resumeTime;
        internal bool atEndOfFrame;

        private static readonly Dictionary<Type, PropertyInfo> isDoneProperties = new Dictionary<Type, PropertyInfo>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool IsWaitingFor(Coroutine other)
        {
            return ReferenceEquals(waitingFor, other);
        }

        internal void Stop()
        {
            finished = true;
            stack.Clear();
            waitingFor = null;
        }

        // Whether what it waits for has come (a WaitForEndOfFrame is only checked at the end of the frame).
        internal bool IsReady
        {
            get
            {
                if (finished || Time.frameCount < readyFrame)
                {
                    return false;
                }
                if (waitingFor is WaitForSeconds)
                {
                    return Time.time >= resumeTime;
                }
                Coroutine other = waitingFor as Coroutine;
                if (other != null)
                {
                    return other.finished;
                }
                if (waitingFor != null)
                {
                    return IsDone(waitingFor);
                }
                return true;
            }
        }

        // AsyncOperation, WWW and the like: anything with a public bool isDone.
        private static bool IsDone(object value)
        {
            // Any yielded object whose type has a public bool isDone is polled until it turns
            // true, while Unity's coroutines wait just one frame for a yielded object they do not
            // recognise, whatever properties it has.
            Type type = value.GetType();
            PropertyInfo property;
            if (!isDoneProperties.TryGetValue(type, out property))
            {
                property = type.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
                if (property != null && property.PropertyType != typeof(bool))
                {
                    property = null;
                }
                isDoneProperties[type] = property;
            }
            return property == null || (bool)property.GetValue(value, null);
        }

        // Runs the routine up to its next wait (a yielded IEnumerator runs inside it first).
        internal void Advance()
        {
            while (!finished)
            {
                if (!Object.IsAlive(owner) || !owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                if (stack.Count == 0)
                {
                    finished = true;
                    HeadlessEngine.ResumeWaiters(this);
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    HeadlessEngine.LogException(e, owner, methodName ?? DescribeRoutine());
                    Stop();
                    return;
                }
                if (finished)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(current);
                return;
            }
        }

        private void Wait(object value)
        {
            waitingFor = value;
            atEndOfFrame = value is WaitForEndOfFrame;
            readyFrame = Time.frameCount + 1;
            if (atEndOfFrame && HeadlessEngine.inFrame && !HeadlessEngine.atEndOfFrame)
            {
                readyFrame = Time.frameCount;
            }
            WaitForSeconds seconds = value as WaitForSeconds;
            if (seconds != null)
            {
                resumeTime = Time.time + seconds.seconds;
            }
        }

        // A compiler-made iterator is named <Method>d__N.
        private string DescribeRoutine()
        {
            string typeName = routine.GetType().Name;
            int open = typeName.IndexOf('<');
            int close = typeName.IndexOf('>');
            return open >= 0 && close > open ? typeName.Substring(open + 1, close - open - 1) : typeName;
        }
    }
}
