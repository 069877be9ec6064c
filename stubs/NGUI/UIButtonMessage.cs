// Stand-in for NGUI's UIButtonMessage (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// A button wired in the editor by a message: a tap sends functionName to target (the button itself
/// when none is set), with the button as its argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
