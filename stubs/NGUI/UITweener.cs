// Stand-in for NGUI's UITweener (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens: a factor runs from 0 to 1 (forward) or 1 to 0 (reverse) over duration
/// seconds, after delay, one engine frame at a time, and the tween applies it (Sample). Style
/// Once stops at the end, disables the tween and runs onFinished with UITweener.current set;
/// Loop starts over and PingPong turns back, without end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor = 0f;
    private int mDirection = 1;
    private bool mStarted = false;
    private float mDelayLeft = 0f;

    private void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;

        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        float step = (duration > 0f) ? delta / duration : 1f;
        mFactor += mDirection * step;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= (float)System.Math.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
            mFactor = Mathf.Clamp01(mFactor);
        }

        bool finished = style == Style.Once && (duration <= 0f || (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f));
        if (!finished)
        {
            OnUpdate(mFactor);
            return;
        }

        mFactor = (mDirection > 0) ? 1f : 0f;
        OnUpdate(mFactor);
        enabled = false;

        UITweener before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = before;
        }
    }

    /// <summary>Applies the factor (0 = from, 1 = to) to what the tween moves.</summary>
    protected abstract void OnUpdate(float factor);

    public void Play()
    {
        Play(true);
    }

    /// <summary>Plays toward to (forward) or back toward from, from where the tween stands.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        if (!enabled)
        {
            mStarted = false;
            enabled = true;
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Puts the tween back at the start of its direction (from when forward) and shows it.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = (mDirection < 0) ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }
}
