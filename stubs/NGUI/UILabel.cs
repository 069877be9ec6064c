// Stand-in for NGUI's UILabel (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// A text widget: keeps its text (with NGUI's [RRGGBB]..[-] color tags as written) and font size.
/// </summary>
public class UILabel : UIWidget
{
    private string mText = "";
    private int mFontSize = 16;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }
}
