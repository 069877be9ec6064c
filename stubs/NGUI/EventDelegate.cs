// Stand-in for NGUI's EventDelegate (the NGUI library is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A callback kept in a list (a tween's onFinished, a button's onClick...): either a delegate, or a
/// method named on a MonoBehaviour and found by reflection (public or not). A method with parameters gets
/// their editor-set values, which are left empty here (null).
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [NonSerialized]
    private Callback mCallback;
    // A target and method set in the editor are serialized, so a copied prefab calls its own copy's script.
    [SerializeField]
    private MonoBehaviour mTarget;
    [SerializeField]
    private string mMethodName;
    private MethodInfo mMethod;

    private EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    private bool IsValid
    {
        get
        {
            if (mCallback != null)
            {
                // A callback on a destroyed object is skipped, as NGUI does.
                UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
                return ReferenceEquals(owner, null) || owner != null;
            }
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    public bool Execute()
    {
        if (!IsValid)
        {
            return false;
        }
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mMethod == null)
        {
            mMethod = FindMethod(mTarget.GetType(), mMethodName);
        }
        if (mMethod == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return false;
        }
        mMethod.Invoke(mTarget, new object[mMethod.GetParameters().Length]);
        return true;
    }

    private static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null) ?? t.GetMethod(name, flags);
            if (method != null)
            {
                return method;
            }
        }
        return null;
    }

    private bool Same(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    /// <summary>
    /// Runs every delegate of the list in order. The list may change while it runs (a callback
    /// may clear it); the loop reads it afresh at each step.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Same(callback))
            {
                return list[i];
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Replaces what the list holds with the one callback.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
