// Stand-in for NGUI's UIButton (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button: a tap (the OnClick message) runs onClick while the button is enabled and its
/// collider takes taps; normalSprite is the sprite its UISprite shows at rest.
/// </summary>
public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string mNormalSprite;

    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider[] colliders = GetComponents<Collider>();
            return colliders.Length == 0 || colliders[0].enabled;
        }
    }

    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite[] sprites = GetComponents<UISprite>();
                return (sprites.Length > 0) ? sprites[0].spriteName : null;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            // Headless there is no hover or press, so the button is always at rest and shows it.
            UISprite[] sprites = GetComponents<UISprite>();
            if (sprites.Length > 0)
            {
                sprites[0].spriteName = value;
            }
        }
    }

    private void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
