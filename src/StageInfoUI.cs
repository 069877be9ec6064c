/*
 * One stage button on the big map. AssignStageInfo stores the stage and sets its road sprite and
 * its locked, unlocked or boss sprite. It also sets the stars and a one- or two-digit ID drawn
 * from sprite children. OnClick sends unlocked stages to BigMapUIManager, but the tutorial can
 * first substitute a fixed stage.
 */
using UnityEngine;

public class StageInfoUI : MonoBehaviour {

	[SerializeField]
	private GameObject frame;
	[SerializeField]
	private GameObject[] stars;

	private GameObject stageID;
    private GameObject stageID2;
    private Vector3 singlePosition = new Vector3(0, 283, 0);
    private Vector3 doublePosition1 = new Vector3(-40, 283, 0);
    private Vector3 doublePosition2 = new Vector3(27, 283, 0);
    public StageInfo ThisStageInfo { get; private set; }

	// Use this for initialization
	void Start () {
	
	}
	
    public bool IsSelect { get; private set; }

	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
        if (TutorialManager.SharedInstance.IsInTutorialState)
        {
            // During the tutorial, a CurrentTutorial[1] tag of "Stage1" or "Rush" makes any
            // clicked button act as AllStages[1]. This overwrites ThisStageInfo for later uses as
            // well.
            if (TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Stage1")
            {
                ThisStageInfo = StageManager.SharedInstance.AllStages[1];
            }

            if (TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Rush")
            {
                ThisStageInfo = StageManager.SharedInstance.AllStages[1];
            }
        }
		// Locked stages ignore clicks; ThisStageInfo must already be assigned or this line throws.
		if(ThisStageInfo.IsUnlocked)
		{
			BigMapUIManager.SharedInstance.OnStageSelect(this);
		}	
	}

	public void AssignStageInfo(StageInfo stage)
	{
		stageID = transform.FindChild("stageID").gameObject;
		stageID2 = transform.FindChild("stageID2").gameObject;

		ThisStageInfo = stage;

        // The 20th stage of a level has no road after it. Other stages show a road whose sprite
        // gets the "_1" suffix when the stage is the current one or later.
        if (stage.StageIDInLevel == 20)
        {
            transform.FindChild("road").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("road").gameObject.SetActive(true);
            if (stage.StageID >= StageManager.SharedInstance.CurrentStage)
            {
                transform.FindChild("road").GetComponent<UISprite>().spriteName = BigMapUtil.GetRoadSpriteName(ThisStageInfo.StageIDInLevel) + "_1";
            }
            else
            {
                transform.FindChild("road").GetComponent<UISprite>().spriteName = BigMapUtil.GetRoadSpriteName(ThisStageInfo.StageIDInLevel);
            }
        }

		if(ThisStageInfo.IsUnlocked)
		{
            // Every fifth stage in a level (5, 10, 15, 20) uses the boss sprite. Both the sprite
            // and the button's normal sprite are set so the button keeps it after state changes.
            if (ThisStageInfo.StageIDInLevel % 5 == 0)
            {
                GetComponent<UISprite>().spriteName = BigMapUtil.BossUnlockStageSpriteName;
                GetComponent<UIButton>().normalSprite = BigMapUtil.BossUnlockStageSpriteName;
            }
            else
            {
                GetComponent<UISprite>().spriteName = BigMapUtil.UnlockedStageSpriteName;
                GetComponent<UIButton>().normalSprite = BigMapUtil.UnlockedStageSpriteName;
            }
			
			ShowStars(true);
			RefreshStars(ThisStageInfo.CurrentStar);
		}
		else
		{
            if (ThisStageInfo.StageIDInLevel % 5 == 0)
            {
                GetComponent<UISprite>().spriteName = BigMapUtil.BossStageSpriteName;
                GetComponent<UIButton>().normalSprite = BigMapUtil.BossStageSpriteName;
            }
            else
            {
                GetComponent<UISprite>().spriteName = BigMapUtil.LockedStageSpriteName;
                GetComponent<UIButton>().normalSprite = BigMapUtil.LockedStageSpriteName;
            }
           

			ShowStars(false);
		}


        // IDs up to 9 use one centred digit sprite. Larger IDs split into two sprites; for
        // example, 13 gives "1" at x -40 and "3" at x 27.
        if (ThisStageInfo.StageID <= 9)
        {
            stageID.SetActive(true);
            stageID2.SetActive(false);
            stageID.transform.localPosition = singlePosition;
            stageID.GetComponent<UISprite>().spriteName = ThisStageInfo.StageID.ToString();
        }
        else
        {
            stageID.SetActive(true);
            stageID2.SetActive(true);
            stageID.transform.localPosition = doublePosition1;
            stageID2.transform.localPosition = doublePosition2;
            stageID.GetComponent<UISprite>().spriteName = (ThisStageInfo.StageID / 10).ToString();
            stageID2.GetComponent<UISprite>().spriteName = (ThisStageInfo.StageID % 10).ToString();
        }
	}

	public void ShowStars(bool isShow)
	{
		if(isShow)
		{
			for(int i = 0 ; i < stars.Length ; i++)
			{
				stars[i].SetActive(true);
			}
		}
		else
		{
			for(int i = 0 ; i < stars.Length ; i++)
			{
				stars[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lights the first starValue stars and darkens the rest; with three stars, 2 gives bright,
	/// bright, dark. Values above the array length light every star.
	/// </summary>
	public void RefreshStars(int starValue)
	{
		for(int i = 0 ; i < stars.Length ; i++)
		{
			if(i < starValue)
			{
				stars[i].GetComponent<UISprite>().spriteName = BigMapUtil.BrightStarSpriteName;
			}
			else
			{
				stars[i].GetComponent<UISprite>().spriteName = BigMapUtil.DarkStarSpriteName;
			}
		}
	}
}
