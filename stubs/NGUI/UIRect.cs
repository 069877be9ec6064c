// Stand-in for NGUI's UIRect (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Base of widgets and panels: something with an alpha that can be anchored to another object.
/// </summary>
public class UIRect : MonoBehaviour
{
    private GameObject mAnchorTarget;
    private int mLeft;
    private int mBottom;
    private int mRight;
    private int mTop;

    public virtual float alpha { get; set; }

    /// <summary>
    /// Anchors the four edges to the target with the given offsets; a null target removes the
    /// anchors (the rect then keeps its own position and size).
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        mAnchorTarget = go;
        mLeft = left;
        mBottom = bottom;
        mRight = right;
        mTop = top;
    }
}
