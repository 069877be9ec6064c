// Stand-in for NGUI's RealTime (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Time that does not follow Time.timeScale: the frame's unscaled length.
/// </summary>
public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
