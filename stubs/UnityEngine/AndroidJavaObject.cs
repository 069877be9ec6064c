// Stand-in for UnityEngine's AndroidJavaObject (the Unity engine is not rebuilt here).
// Wraps a .NET object and calls its public methods by name through reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // The object the calls go to; null when there is nothing on the other side.
        internal object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        // Calls the public instance method `methodName` of the wrapped object that takes these arguments.
        // Does nothing when no object is wrapped.
        public void Call(string methodName, params object[] args)
        {
            if (target == null)
            {
                return;
            }
            if (args == null)
            {
                args = new object[0];
            }
            MethodInfo method = FindMethod(target.GetType(), methodName, args);
            if (method == null)
            {
                throw new MissingMethodException(target.GetType().FullName, methodName);
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public void Dispose()
        {
            target = null;
        }

        private static MethodInfo FindMethod(Type type, string methodName, object[] args)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                if (method.Name != methodName)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length != args.Length)
                {
                    continue;
                }
                bool fits = true;
                for (int i = 0; i < parameters.Length; i++)
                {
                    Type parameterType = parameters[i].ParameterType;
                    if (args[i] == null ? parameterType.IsValueType : !parameterType.IsInstanceOfType(args[i]))
                    {
                        fits = false;
                        break;
                    }
                }
                if (fits)
                {
                    return method;
                }
            }
            return null;
        }
    }
}
