// Stand-in for NGUI's UISlider (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// A slider or progress bar: value runs from 0 to 1.
/// </summary>
public class UISlider : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
