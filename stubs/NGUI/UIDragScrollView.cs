// Stand-in for NGUI's UIDragScrollView (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Put on an item of a list: the OnPress and OnDrag messages it gets drag scrollView (the
/// UIScrollView above it when none is set).
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private UIScrollView Target
    {
        get
        {
            if (scrollView == null)
            {
                scrollView = GetComponentInParent<UIScrollView>();
            }
            return scrollView;
        }
    }

    private void OnPress(bool pressed)
    {
        UIScrollView target = Target;
        if (target != null && enabled)
        {
            target.Press(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        UIScrollView target = Target;
        if (target != null && enabled)
        {
            target.Drag(delta);
        }
    }
}
