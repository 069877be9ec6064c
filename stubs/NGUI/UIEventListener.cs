// Stand-in for NGUI's UIEventListener (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Lets code listen to the taps NGUI's camera sends to an object: a tap arrives as the OnClick
/// message, and the listener passes it on to onClick with its own GameObject.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    /// <summary>The listener of the object, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    private void OnClick()
    {
        // A disabled collider takes no taps.
        Collider[] colliders = GetComponents<Collider>();
        if (colliders.Length > 0 && !colliders[0].enabled)
        {
            return;
        }
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
