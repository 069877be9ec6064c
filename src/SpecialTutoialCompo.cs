/*
 * Decides every frame whether three stage-2 pointer objects are shown, based on tutorial and stage
 * progress. All three are shown once the "FightList" tag is finished, the current stage is 2 and
 * no tutorial is running. In every other case HideSpecialCompo runs, which still keeps the
 * main-menu pointer on for stages 3 to 10 when no tutorial is running.
 */
using System;
using UnityEngine;

public class SpecialTutoialCompo : MonoBehaviour {

	[SerializeField]
	private GameObject Stage2_PointerInMainMenu;
	
	[SerializeField]
	private GameObject Stage2_PointerInBigMap;
	
	[SerializeField]
	private GameObject Stage2_PointerInStageSelect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(TutorialManager.SharedInstance.FinishedTutorialTags.Contains("FightList"))
        {
			if(StageManager.SharedInstance.CurrentStage == 2 && !TutorialManager.SharedInstance.IsInTutorialState)
			{
				//顯示活動副本情節的指標
				this.ShowSpcialCompo();
			}
			else
			{
				//隱藏情節用指標
                this.HideSpecialCompo();
			}
		}
		else
		{
			//隱藏情節指標
			this.HideSpecialCompo();
		}
	}
	
	void ShowSpcialCompo()
	{
		Stage2_PointerInMainMenu.SetActive(true);
		Stage2_PointerInBigMap.SetActive(true);
		Stage2_PointerInStageSelect.SetActive(true);
	}
	
	void HideSpecialCompo()
	{
        // A value above 2 and below 11 means stages 3 through 10. Stage 5 keeps the main-menu
        // pointer on; stage 11 turns it off. This check also runs before "FightList" is finished.
        if (StageManager.SharedInstance.CurrentStage>2 && StageManager.SharedInstance.CurrentStage<11 && !TutorialManager.SharedInstance.IsInTutorialState)
        {
            Stage2_PointerInMainMenu.SetActive(true);
        }
        else
        {
            Stage2_PointerInMainMenu.SetActive(false);
        }
        Stage2_PointerInBigMap.SetActive(false);
        Stage2_PointerInStageSelect.SetActive(false);
	}
}
