// Stand-in for NGUI's TweenRotation (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Turns the object (local rotation) from the Euler angles from to to, angle by angle, so that
/// 0 to 360 is a whole turn.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}
