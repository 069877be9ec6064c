// Stand-in for NGUI's TweenAlpha (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>Fades the widget or panel of the object from from to to (alpha 0..1).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIRect[] rects = GetComponents<UIRect>();
        if (rects.Length > 0)
        {
            rects[0].alpha = from * (1f - factor) + to * factor;
        }
    }
}
