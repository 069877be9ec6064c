// Stand-in for NGUI's UIPanel (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// The group that draws the widgets under it; its alpha (0..1) fades them all.
/// </summary>
public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
