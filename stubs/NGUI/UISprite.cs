// Stand-in for NGUI's UISprite (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// A widget that shows one sprite of an atlas, by name, filled by fillAmount (0..1).
/// </summary>
public class UISprite : UIWidget
{
    private string mSpriteName = "";
    private float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
