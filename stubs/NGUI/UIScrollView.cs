// Stand-in for NGUI's UIScrollView (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// A draggable list: dragging (Press / Drag, sent by the UIDragScrollView of its items) moves the
/// object; on release it coasts on its momentum until it stops. Tells onDragStarted,
/// onDragFinished, onMomentumMove and onStoppedMoving. ResetPosition puts the content back at the
/// start. A disabled scroll view does not drag.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;

    /// <summary>How much of a drag carries on as momentum after release (NGUI's 35 by default).</summary>
    public float momentumAmount = 35f;

    private Vector3 mMomentum = Vector3.zero;
    private Vector3 mStartPosition;
    private bool mStartKnown = false;
    private bool mPressed = false;
    private bool mDragStarted = false;
    private bool mMoving = false;

    public Vector3 currentMomentum
    {
        get { return mMomentum; }
        set { mMomentum = value; }
    }

    private void Awake()
    {
        RememberStart();
    }

    private void RememberStart()
    {
        if (!mStartKnown)
        {
            mStartKnown = true;
            mStartPosition = transform.localPosition;
        }
    }

    public void ResetPosition()
    {
        RememberStart();
        mMomentum = Vector3.zero;
        mMoving = false;
        transform.localPosition = mStartPosition;
    }

    /// <summary>A finger goes down on (true) or up from (false) an item of the list.</summary>
    public void Press(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        if (pressed)
        {
            mPressed = true;
            mDragStarted = false;
            mMomentum = Vector3.zero;
        }
        else if (mPressed)
        {
            mPressed = false;
            if (mDragStarted)
            {
                mDragStarted = false;
                if (onDragFinished != null)
                {
                    onDragFinished();
                }
                mMoving = mMomentum.sqrMagnitude > 0.0001f;
            }
        }
    }

    /// <summary>The pressed finger moves by delta (in the list's local units).</summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled || !mPressed || !gameObject.activeInHierarchy)
        {
            return;
        }
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null)
            {
                onDragStarted();
            }
        }
        Vector3 offset = new Vector3(delta.x, delta.y, 0f);
        transform.localPosition = transform.localPosition + offset;
        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
    }

    private void LateUpdate()
    {
        if (mPressed || !mMoving)
        {
            return;
        }
        float share = Mathf.Min(1f, 9f * RealTime.deltaTime);
        Vector3 step = mMomentum * share;
        mMomentum = mMomentum - step;
        transform.localPosition = transform.localPosition + step;
        if (onMomentumMove != null)
        {
            onMomentumMove();
        }
        if (mMomentum.sqrMagnitude < 0.0001f)
        {
            mMomentum = Vector3.zero;
            mMoving = false;
            if (onStoppedMoving != null)
            {
                onStoppedMoving();
            }
        }
    }
}
