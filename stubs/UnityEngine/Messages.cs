// Headless part of the UnityEngine stand-in (not Unity API): finds script methods by name and calls them, as Unity's messages do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Per type and name: the methods of that name with 0 or 1 parameter, most derived first.
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        private static MethodInfo[] Candidates(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                cache[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(Declared))
                    {
                        if (method.Name == name && method.GetParameters().Length <= 1 && !method.ContainsGenericParameters)
                        {
                            list.Add(method);
                        }
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        // The engine's own classes hold no script methods.
        internal static bool IsEngineBase(Type type)
        {
            return type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)
                || type == typeof(Object) || type == typeof(object);
        }

        // The method a message reaches: with an argument, one taking it (or none); without, one taking none
        // (or one whose parameter then gets its default).
        private static MethodInfo Select(Type type, string name, bool hasArg, object arg)
        {
            MethodInfo[] candidates = Candidates(type, name);
            MethodInfo fallback = null;
            foreach (MethodInfo method in candidates)
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (hasArg)
                {
                    if (parameters.Length == 1 && Accepts(parameters[0].ParameterType, arg))
                    {
                        return method;
                    }
                }
                else if (parameters.Length == 0)
                {
                    return method;
                }
                if (fallback == null)
                {
                    fallback = method;
                }
            }
            return fallback;
        }

        private static bool Accepts(Type parameterType, object arg)
        {
            return arg == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(arg);
        }

        internal static bool Has(Component target, string name)
        {
            return Candidates(target.GetType(), name).Length > 0;
        }

        // Calls target.name(): exceptions are logged (as Unity does) and do not reach the caller. A method
        // returning IEnumerator runs as a coroutine. False when the target has no such method.
        internal static bool Call(Component target, string name)
        {
            return Call(target, name, false, null);
        }

        internal static bool Call(Component target, string name, bool hasArg, object arg)
        {
            MethodInfo method = Select(target.GetType(), name, hasArg, arg);
            if (method == null)
            {
                return false;
            }
            object[] args = null;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1)
            {
                if (hasArg && !Accepts(parameters[0].ParameterType, arg))
                {
                    HeadlessEngine.LogError("Failed to call function " + name + " of class " + target.GetType().Name
                        + ": it takes a " + parameters[0].ParameterType.Name + ", not a " + (arg == null ? "null" : arg.GetType().Name));
                    return true;
                }
                // Sent without an argument, a one-parameter method is called here with its
                // parameter's default (0 or null), whereas Unity logs that the function requires a
                // parameter and does not call it.
                args = new object[] { hasArg ? arg : DefaultOf(parameters[0].ParameterType) };
            }
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                HeadlessEngine.LogException(e.InnerException ?? e, target, name);
                return true;
            }
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour behaviour = target as MonoBehaviour;
            if (routine != null && behaviour != null)
            {
                HeadlessEngine.StartCoroutine(behaviour, routine, name);
            }
            return true;
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        // For StartCoroutine(methodName): the routine the method returns, or null (logged).
        internal static IEnumerator CallForRoutine(MonoBehaviour target, string name)
        {
            MethodInfo method = Select(target.GetType(), name, false, null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                HeadlessEngine.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { DefaultOf(method.GetParameters()[0].ParameterType) } : null;
            try
            {
                return (IEnumerator)method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                HeadlessEngine.LogException(e.InnerException ?? e, target, name);
                return null;
            }
        }

        // SendMessage: every component of an active object that has the method.
        internal static void Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            bool received = SendTo(go, name, hasArg, arg);
            if (!received && options == SendMessageOptions.RequireReceiver && !go.isPlaceholder)
            {
                HeadlessEngine.LogError("SendMessage " + name + " has no receiver! (GameObject '" + go.name + "')");
            }
        }

        internal static void Broadcast(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            bool received = BroadcastTo(go, name, hasArg, arg);
            if (!received && options == SendMessageOptions.RequireReceiver && !go.isPlaceholder)
            {
                HeadlessEngine.LogError("BroadcastMessage " + name + " has no receiver! (GameObject '" + go.name + "')");
            }
        }

        private static bool BroadcastTo(GameObject go, string name, bool hasArg, object arg)
        {
            bool received = SendTo(go, name, hasArg, arg);
            foreach (Transform child in go.transform.children.ToArray())
            {
                received |= BroadcastTo(child.gameObject, name, hasArg, arg);
            }
            return received;
        }

        // Messages do not reach objects that are not active.
        private static bool SendTo(GameObject go, string name, bool hasArg, object arg)
        {
            bool received = false;
            if (!go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (Object.IsAlive(component) && Call(component, name, hasArg, arg))
                {
                    received = true;
                }
            }
            return received;
        }
    }
}
