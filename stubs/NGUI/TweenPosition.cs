// Stand-in for NGUI's TweenPosition (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>Moves the object's local position from from to to.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}
