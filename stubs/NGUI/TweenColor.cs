// Stand-in for NGUI's TweenColor (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>Tints the widget of the object from from to to.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0)
        {
            widgets[0].color = Color.Lerp(from, to, factor);
        }
    }
}
