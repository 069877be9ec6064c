/*
 * A trigger collider that acts once, when a collider on layer 8 enters it. It can send
 * triggerMessage to the GameTutorialControl object and can pause time. With messageOnly set it
 * destroys itself right away. Otherwise it either advances the tutorial already running or starts
 * TutorialTag at step 1, and then destroys itself. EndAction and ResetTimeScale set Time.timeScale
 * back to 1.
 */
using UnityEngine;
using System;

public class TutorialTrigger : MonoBehaviour
{
	public string TutorialTag;
	public bool isPause;
	public bool resetTimeScale;
	public bool messageOnly;
	private int curStep;
    public bool forceRestart;
	public string triggerMessage = string.Empty;
	
	private bool isSend;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		// isSend is set first, so a second enter in the same frame is ignored; Unity only destroys
		// the object at the end of the frame.
		if(!isSend && other.gameObject.layer == 8)
		{
			isSend = true;
			
			if(!triggerMessage.Equals(string.Empty))
			{
				GameTutorialControl.SharedInstance.gameObject.SendMessage(triggerMessage);
			}
			
			// In messageOnly mode nothing here sets Time.timeScale back to 1.
			if(this.isPause == true)
				Time.timeScale = 0;
			
			if(this.messageOnly)
			{
				Destroy(this.gameObject);
				return;
			}
            
            // With forceRestart set, TutorialTag always starts again at step 1, even while a
            // tutorial is running.
            if (!this.forceRestart && TutorialManager.SharedInstance.IsInTutorialState)
            {
                Debuger.Log("NextStep= " + TutorialManager.SharedInstance.NextStepID);

                // Passing ResetTimeScale as the step callback lets time resume once that step
                // ends.
                if (resetTimeScale)
                {
                    TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, this.ResetTimeScale);
                }
                else
                {
                    TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, null);
                }
            }
            else
            {
                if (this.resetTimeScale)
                    TutorialManager.SharedInstance.StartTutorial(this.TutorialTag, 1, this.ResetTimeScale, this.EndAction);
                else
                    TutorialManager.SharedInstance.StartTutorial(this.TutorialTag, 1, null, this.EndAction);
            }
            
            Destroy(this.gameObject);
        }
	}
	
    void EndAction()
    {
        Time.timeScale = 1;
        // Level ID -1 also hands control to TutorialDirectorAction2 at Action2part9.
        if (LevelModeResourceManager.levelID == -1)
        {            
            TutorialDirectorAction2.SharedInstance.Action2part9();
        }
    }

	void ResetTimeScale()
	{
		Time.timeScale = 1;
	}
	
}
