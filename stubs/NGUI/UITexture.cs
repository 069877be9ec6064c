// Stand-in for NGUI's UITexture (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// A widget that shows a whole texture.
/// </summary>
public class UITexture : UIWidget
{
    private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
