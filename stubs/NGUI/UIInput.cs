// Stand-in for NGUI's UIInput (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field: value is the typed text (cut to characterLimit when that is above 0) and is
/// shown on the UILabel under the field. Submit runs onSubmit with UIInput.current set.
/// </summary>
public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public int characterLimit = 0;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? "";
            if (characterLimit > 0 && text.Length > characterLimit)
            {
                text = text.Substring(0, characterLimit);
            }
            mValue = text;
            UILabel label = GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = text;
            }
        }
    }

    /// <summary>What the Return key does on a selected field.</summary>
    public void Submit()
    {
        if (current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onSubmit);
            }
            finally
            {
                current = null;
            }
        }
    }
}
