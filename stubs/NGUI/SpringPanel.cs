// Stand-in for NGUI's SpringPanel (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// While enabled, springs the object's local position toward target, faster with a higher
/// strength (in real time); it stops, exactly on target, once it is there.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    private void Update()
    {
        float delta = RealTime.deltaTime;
        Vector3 before = transform.localPosition;
        float share = 1f - (float)System.Math.Exp(-strength * delta);
        Vector3 after = before + (target - before) * share;

        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
    }
}
