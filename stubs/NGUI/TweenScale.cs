// Stand-in for NGUI's TweenScale (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>Scales the object (local scale) from from to to.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}
