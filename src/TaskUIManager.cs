/*
 * Task panel controller: each time it is enabled it rescales for the screen, replays its
 * TweenPosition from the start, refreshes the main and daily red dots from TaskManager and decides
 * whether the daily toggle shows. The close button only deactivates the panel, so the next opening
 * repeats all of this.
 */
using UnityEngine;

public class TaskUIManager : MonoBehaviour {
	[SerializeField]
	private GameObject closeButton;

	[SerializeField]
	private GameObject DailyToggleButton;

	[SerializeField]
	private GameObject DailyRedDot;

	[SerializeField]
	private GameObject MainRedDot;

	// Use this for initialization
	void Start () {
	
	
		UIEventListener.Get (closeButton).onClick = Close;
	}

	void OnEnable(){
		UIScale ();
		TweenPosition tween = gameObject.GetComponent<TweenPosition> ();
		tween.ResetToBeginning ();
		tween.Play ();
		GetRedDot ();
		// The daily toggle shows once the Task tutorial is finished, or while a tutorial is
		// running whose entry at index 1 has the Task tag.
		if (TutorialManager.SharedInstance.FinishedTutorialTags.Contains ("Task") ||
		   (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial [1].Tag == "Task")) {
						DailyToggleButton.gameObject.SetActive (true);
				} else {
						DailyToggleButton.gameObject.SetActive (false);
				}
	}

	// Update is called once per frame
	void Update () {
	
	
	}

	void Close(GameObject game){


		gameObject.SetActive (false);

	}

	void GetRedDot(){
		MainRedDot.gameObject.SetActive (TaskManager.SharedInstance.ShowCompletedMainTask ());
		DailyRedDot.gameObject.SetActive (TaskManager.SharedInstance.ShowCompletedDailyTask ());

	}

	void UIScale(){
		float scale = UIHelper.GetAdjustValue (1.0f, 0.8f);
		transform.localScale = new Vector3 (scale, scale, scale);
	}

}
