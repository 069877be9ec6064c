// Stand-in for NGUI's UIPopupList (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A drop-down list: value is the chosen item; choosing another runs onChange with
/// UIPopupList.current set.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue;

    public string value
    {
        get
        {
            if (mValue == null && items.Count > 0)
            {
                return items[0];
            }
            return mValue;
        }
        set
        {
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            UIPopupList before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }
}
