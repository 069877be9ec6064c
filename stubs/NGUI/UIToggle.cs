// Stand-in for NGUI's UIToggle (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A check box or tab: a tap (OnClick) flips value. Toggles that share a non-zero group act as
/// radio buttons: turning one on turns the others off, and a tap does not turn the lit one off.
/// Each change runs onChange with UIToggle.current set.
/// </summary>
public class UIToggle : MonoBehaviour
{
    private static List<UIToggle> mActive = new List<UIToggle>();

    public static UIToggle current;

    public int group = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mValue;

    public bool value
    {
        get { return mValue; }
        set { Set(value); }
    }

    private void Set(bool state)
    {
        if (mValue == state)
        {
            return;
        }
        mValue = state;

        if (state && group != 0)
        {
            foreach (UIToggle other in mActive.ToArray())
            {
                if (other != null && other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }

        UIToggle before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = before;
        }
    }

    private void OnEnable()
    {
        if (!mActive.Contains(this))
        {
            mActive.Add(this);
        }
    }

    private void OnDisable()
    {
        mActive.Remove(this);
    }

    private void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (group != 0 && mValue)
        {
            return;
        }
        value = !mValue;
    }
}
