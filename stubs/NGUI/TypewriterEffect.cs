// Stand-in for NGUI's TypewriterEffect (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Types a text into the UILabel of the object, charsPerSecond letters a second in real time.
/// NGUI's [..] tags (colors such as [61FF7C] and [-], [b], [/b]...) come in whole, at no cost.
/// When all is shown (or on Finish) it runs onFinished once.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private string mFullText;
    private int mOffset = 0;
    private float mBudget = 0f;
    private bool mActive = false;

    private UILabel Label
    {
        get { return GetComponent<UILabel>(); }
    }

    private void Update()
    {
        if (mFullText == null)
        {
            // Nothing given: type what the label already holds.
            ShowText(Label != null ? Label.text : "");
        }
        if (!mActive)
        {
            return;
        }

        mBudget += RealTime.deltaTime * Mathf.Max(1, charsPerSecond);
        while (mBudget >= 1f && mOffset < mFullText.Length)
        {
            mOffset = SkipTags(mOffset);
            if (mOffset < mFullText.Length)
            {
                mOffset++;
                mBudget -= 1f;
            }
        }
        mOffset = SkipTags(mOffset);
        Show();

        if (mOffset >= mFullText.Length)
        {
            Done();
        }
    }

    /// <summary>Starts typing the text from its first letter.</summary>
    public void ShowText(string text)
    {
        mFullText = text ?? "";
        mOffset = 0;
        mBudget = 0f;
        mActive = true;
        Show();
    }

    /// <summary>Shows the whole text at once and ends.</summary>
    public void Finish()
    {
        if (mActive)
        {
            mOffset = mFullText.Length;
            Show();
            Done();
        }
    }

    private void Show()
    {
        UILabel label = Label;
        if (label != null)
        {
            label.text = mFullText.Substring(0, mOffset);
        }
    }

    private void Done()
    {
        mActive = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Moves past any tags that start at the index.</summary>
    private int SkipTags(int index)
    {
        while (index < mFullText.Length && mFullText[index] == '[')
        {
            int end = mFullText.IndexOf(']', index);
            if (end < 0 || !IsTag(mFullText.Substring(index + 1, end - index - 1)))
            {
                break;
            }
            index = end + 1;
        }
        return index;
    }

    private static bool IsTag(string inner)
    {
        if (inner == "-" || inner == "b" || inner == "/b" || inner == "i" || inner == "/i"
            || inner == "u" || inner == "/u" || inner == "s" || inner == "/s" || inner == "c" || inner == "/c"
            || inner == "sub" || inner == "/sub" || inner == "sup" || inner == "/sup" || inner == "/url"
            || inner.StartsWith("url="))
        {
            return true;
        }
        if (inner.Length != 6 && inner.Length != 8)
        {
            return false;
        }
        foreach (char c in inner)
        {
            if (!System.Uri.IsHexDigit(c))
            {
                return false;
            }
        }
        return true;
    }
}
