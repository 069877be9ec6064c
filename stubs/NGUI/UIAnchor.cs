// Stand-in for NGUI's UIAnchor (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Pins the object to a side of the screen seen by uiCamera; headless it keeps the camera it is
/// given and leaves the object where it is.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}
