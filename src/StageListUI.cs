/*
 * Fills a level's stage buttons and scrolls the list toward the current stage.
 */
using UnityEngine;
using System.Collections;

public class StageListUI : MonoBehaviour {

	[SerializeField]
	private GameObject[] allStages;

    [SerializeField]
    private UIScrollView allStageList;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    private IEnumerator WaitForFrameEnd(int levelID)
    {
        // Waits until the end of the frame so the reset and the spring target act on the buttons
        // assigned this frame.
        yield return new WaitForEndOfFrame();
        allStageList.ResetPosition();
		
		StageInfo currentStage = StageManager.SharedInstance.CurrentStageInfo;
        if (currentStage != null)
        {
            if (currentStage.BelongedThemeID == levelID)
            {
                if (allStageList.gameObject.GetComponent<SpringPanel>() == null)
                {
                    allStageList.gameObject.AddComponent<SpringPanel>();
                }
                // Set newPositionXValue
                float newPositionX = (currentStage.StageIDInLevel - 4) * (-550);
				// The target is (StageIDInLevel - 4) * -550; for example, stage 7 gives -1650.
				// Stages 1 to 4 give 0 or more and are clamped to 0, so the target is never
				// positive.
				if(newPositionX > 0)
				{
					newPositionX = 0;
				}

                allStageList.gameObject.GetComponent<SpringPanel>().strength = 8;
                allStageList.gameObject.GetComponent<SpringPanel>().target = new Vector3(newPositionX, 0, 0);
                allStageList.gameObject.GetComponent<SpringPanel>().enabled = true;
            }
        }
    }

    public void SetFocus(int levelID)
    {
        StartCoroutine(WaitForFrameEnd(levelID));
    }

	public void RefreshCurrentLevelStageInfo(int levelID)
	{
		for(int i = 0 ; i < allStages.Length ; i++)
		{
			// Each level has 20 stages numbered from 1; for example, level 2, slot 0 maps to
			// AllStages[21].
			int stageindex = (levelID - 1) * 20 + i + 1;
			StageInfo stage = StageManager.SharedInstance.AllStages[stageindex];
			allStages[i].GetComponent<StageInfoUI>().AssignStageInfo(stage);
		}

        SetFocus(levelID);

        if (TutorialManager.SharedInstance.IsInTutorialState)
        {
            // Scrolling is turned off while a tutorial is running.
            allStageList.enabled = false;
        }
        else
        { 
            allStageList.enabled = true;
        }
	}
}
