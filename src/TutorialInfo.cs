/*
 * Holds one tutorial step, set up by one of two constructors. The non-dialog form fills in the
 * button, target and method names, the pointer, sprite, text and mask settings, and sets IsDialog
 * to false. The dialog form sets IsDialog to true and fills in DialogTag; every field it does not
 * set keeps its default of null, false or the first enum value. The setters are private, so the
 * values cannot change after construction.
 */
#region Using Statements
using UnityEngine;
#endregion


public class TutorialInfo{
    
    /// <summary>
    /// Non-dialog Constructor
    /// </summary>
    public TutorialInfo(int tutorialID, int stepID, string buttonName, string targetName, string methodName, string tag, 
                        bool needPointer, TutoPointerToward pointerToward, bool needSprite, TutoSpritePosition spritePosition,
                        string contentText, bool needMask)
    {
        this.TutorialID = tutorialID;
        this.StepID = stepID;
        this.ButtonName = buttonName;
        this.TargetName = targetName;
        this.MethodName = methodName;
        this.Tag = tag;
        this.NeedPointer = needPointer;
        this.PointerTowards = pointerToward;
        this.NeedSprite = needSprite;
        this.SpritePosition = spritePosition;
        this.ContentText = contentText;
        // IsDialog tells readers which group of fields holds meaningful values.
        this.IsDialog = false;
        this.NeedMask = needMask;
    }

    /// <summary>
    /// Dialog Constructor
    /// </summary>
    public TutorialInfo(int tutorialID, int stepID, string dialogTag, string tag)
    {
        // In this form ButtonName, TargetName, MethodName and ContentText stay null, and
        // NeedPointer, NeedSprite and NeedMask stay false.
        this.TutorialID = tutorialID;
        this.StepID = stepID;
        this.IsDialog = true;
        this.DialogTag = dialogTag;
        this.Tag = tag;
    }

    public int TutorialID { get; private set; }

    public int StepID { get; private set; }

    public bool IsDialog { get; private set; }

    public string DialogTag { get; private set; }

    public string ButtonName { get; private set; }

    public string TargetName { get; private set; }   

    public string MethodName { get; private set; }

    public string Tag { get; private set; }

    public bool NeedPointer { get; private set; }

    public TutoPointerToward PointerTowards { get; private set; }

    public bool NeedSprite { get; private set; }

    public TutoSpritePosition SpritePosition { get; private set; }

    public string ContentText { get; private set; }

    public bool NeedMask { get; private set; }

    

}
