/*
 * Sets up the tutorial and story pieces for the level being loaded, and offers the scene-level
 * actions they use. Awake reads LevelModeResourceManager.levelID and TutorialManager progress. It
 * keeps the matching tutorial and story objects, destroys the rest, and removes the tutorial music
 * object when no tutorial runs outside the opening scene. The other methods show or hide control
 * buttons and hint labels, and slide the black cinematic borders. They also hand off to the story
 * directors after clearing the scene behind a black mask, and load the next scene once the shared
 * game flags are set.
 */
using UnityEngine;

public class GameTutorialControl : MonoBehaviour {
	public bool isOpeningScene;

	/// <summary>
	/// Cleared in Awake on each branch that runs no tutorial, then read once at the end of Awake to
	/// decide whether bgm survives.
	/// </summary>
	bool tutorialBgmOn = true;

	[SerializeField]
	GameObject action2;
	[SerializeField]
	GameObject action3;
	[SerializeField]
	GameObject tutorials1;
	[SerializeField]
	GameObject tutorials2;
	[SerializeField]
	GameObject tutorials3;
	[SerializeField]
	TweenPosition blackBorderUp;
	[SerializeField]
	TweenPosition blackBorderDown;
	[SerializeField]
	GameObject borderUI;

	[SerializeField]
	GameObject bgm;
	//-------------------
	static GameTutorialControl instance;
	/// <summary>
	/// Awake stores the component as it wakes. Before that, or once it is destroyed (Unity's null
	/// check is true for destroyed objects), the getter finds it again through the scene object
	/// named GameTutorialControl.
	/// </summary>
	public static GameTutorialControl SharedInstance{
		get{
			if (instance == null) {
				instance = GameObject.Find ("GameTutorialControl").GetComponent<GameTutorialControl> ();
			}
			return instance;
		}
	}

	void Awake(){
		instance = this;
		// Each branch destroys every tutorial and story object the level does not use, so only one
		// set stays live. Guide level -1 keeps tutorials1, action2 and the music.
		if (LevelModeResourceManager.levelID == -1) {
			GameStateManager.monsterLevel = -1; //guide level, no variation
			Destroy (tutorials2);
			Destroy (tutorials3);
			Destroy (action3);
		} else if (LevelModeResourceManager.levelID == 1) {
			//check if should play tutorial
			if (TutorialManager.SharedInstance.IsInTutorialState && !TutorialManager.SharedInstance.FinishedTutorialTags.Contains ("Stage1")) {
				// Stage 1 with its tutorial still pending keeps only tutorials2, and the music
				// stays.
				Destroy (tutorials1);
				Destroy (tutorials3);
			} else {
				// Stage 1 already done, or the game is not in tutorial state: every tutorial
				// object goes, and the music is dropped unless this is the opening scene.
				tutorialBgmOn = false;
				Destroy (tutorials1);
				Destroy (tutorials2);
				Destroy (tutorials3);
			}
			// Level 1 keeps neither story action, whichever branch ran above.
			Destroy (action2);
			Destroy (action3);
		} else if (LevelModeResourceManager.levelID == 10 && !TutorialManager.SharedInstance.FinishedTutorialTags.Contains ("ThirdBattle")) {
			Destroy (tutorials1);
			Destroy (tutorials2);
			Destroy (action2);
		} else {
			// Any other level, or level 10 once ThirdBattle is done, runs no tutorial. borderUI is
			// destroyed only if it was assigned.
			tutorialBgmOn = false;
			if (borderUI) {
				Destroy (borderUI);
			}
			Destroy (tutorials1);
			Destroy (tutorials2);
			Destroy (tutorials3);
			Destroy (action2);
			Destroy (action3);
		}

		//BGM
		if (!tutorialBgmOn && !isOpeningScene) {
			// The opening scene keeps bgm even when no tutorial runs.
			Destroy (bgm);
		}
	}

	// Use this for initialization
	void Start () {
	}

	void StopBGM(){
		// Checks each of the three in-game tracks separately and stops only those that are
		// playing.
		if (GameSoundManager.SharedInstance.GetSound ("GameBGM1").isPlaying) {
			GameSoundManager.SharedInstance.GetSound ("GameBGM1").Stop ();
		}
		if (GameSoundManager.SharedInstance.GetSound ("GameBGM2").isPlaying) {
			GameSoundManager.SharedInstance.GetSound ("GameBGM2").Stop ();
		}
		if (GameSoundManager.SharedInstance.GetSound ("GameBGM3").isPlaying) {
			GameSoundManager.SharedInstance.GetSound ("GameBGM3").Stop ();
		}
	}

	public void BlackBorderOn(){
		// These are NGUI tweens: true plays the border slide forward, and false plays it back in
		// reverse.
		blackBorderUp.Play (true);
		blackBorderDown.Play (true);
	}

	public void BlackBorderOff(){
		blackBorderUp.Play (false);
		blackBorderDown.Play (false);
	}

	void ShowButtons(){
		GameMenuManager.SharedInstance.ShowJumpB ();
		GameMenuManager.SharedInstance.ShowStandB ();
	}

	void ShowJumpB(){
		GameMenuManager.SharedInstance.ShowJumpB ();
	}

	void ShowStandB(){
		GameMenuManager.SharedInstance.ShowStandB ();
		// Besides showing the button, this re-enables the control collider so input is taken
		// again.
		GameMenuManager.SharedInstance.EnableControlCollider ();
	}
	
	void ShowStandHint(){
		GameMenuManager.SharedInstance.ShowStandHint ();
	}

	void StopStandHint(){
		GameMenuManager.SharedInstance.StopStandHint ();
	}

	//-----------------

	void EnableControl(){
		GameMenuManager.SharedInstance.EnableControlCollider ();
	}

	void DisableControl(){
		GameMenuManager.SharedInstance.DisableControlCollider ();
	}

	void SecondBattleEnd(){
		// Invoke counts scaled time, so the 4 second delay runs out before timeScale is set to 0.
		Invoke ("SecondBattleEnd2", 4);
	}

	void SecondBattleEnd2(){
		// Freezes gameplay while the next tutorial step shows. GuideLevel2End puts timeScale back
		// to 1, because timeScale is global and would otherwise carry into the next scene.
		Time.timeScale = 0;
		TutorialManager.SharedInstance.ShowNextStep (TutorialManager.SharedInstance.NextStepID, null);
	}

	void ShowTutorialL(){
		GameMenuManager.SharedInstance.ShowTutorialLabel ("你来操作一下试试吧~");
	}

	void ShowTutorialL2(){
		GameMenuManager.SharedInstance.ShowTutorialLabel ("保持站立能吃到更多金币哦~");
	}

	void HideTutorialL(){
		GameMenuManager.SharedInstance.HideTutorialLabel ();
	}

	//-----
	public void PlayTutorialBGM(){
		// Uses the bgm object, which Awake keeps only while tutorialBgmOn is true or in the
		// opening scene.
		bgm.GetComponent<AudioSource> ().Play ();
	}

	public void StopTutorialBGM(){
		bgm.GetComponent<AudioSource>().Stop ();
	}
		
	public void OpeningEnd(){
		JumpToGuideLevel1 ();
	}

	void JumpToGuideLevel1(){
		GameStateManager.isGameScene = true;
		// The flags are set before loading, so GameTutorialControl.Awake in the new LevelModeScene
		// takes the guide-level branch (levelID -1).
		LevelModeResourceManager.levelID = -1;
		LoadSceneManager.SharedInstance.StartLoadScene ("LevelModeScene", 0.0f, 0.05f, false, true);
	}

	public void GuideLevel1End(){
		JumpToMainMenu ();
	}

	public void GuideLevel2End(){
		Time.timeScale = 1.0f;
		JumpToMainMenu ();
	}

	void JumpToMainMenu(){
		StopBGM ();
		GameStateManager.isGameScene = false;
		LoadSceneManager.SharedInstance.StartLoadScene ("NewMainMenu", 0.0f, 1.0f, false, true);
	}

	//--------------------
	void StartStoryAction2(){
		GameMenuManager.SharedInstance.DisableControlButtons ();
		GameMenuManager.SharedInstance.ShowBlackMask ();
		// The black mask covers the screen first, and 0.7 s later the step method clears the scene
		// behind it. The step is named as a string, so it must match StoyAction2Step2 exactly.
		Invoke ("StoyAction2Step2", 0.7f);
	}

	void StoyAction2Step2(){
		// Disables the camera's GameMainCamera behaviour so it stops driving the view. It then
		// removes the pet clone and every object tagged Alive before TutorialDirectorAction2
		// starts and the mask lifts.
		GameObject.Find ("Main Camera").GetComponent<GameMainCamera>().enabled = false;
		Destroy (GameObject.Find ("Pet_1(Clone)"));
		GameObject[] mo = GameObject.FindGameObjectsWithTag ("Alive");
		foreach (GameObject each in mo) {
			Destroy (each);
		}
		TutorialDirectorAction2.SharedInstance.StartAction2 ();
		GameMenuManager.SharedInstance.HideBlackMask ();
	}

	//----------------------
	void StartStoryAction3(){
		GameMenuManager.SharedInstance.DisableControlButtons ();
		GameMenuManager.SharedInstance.ShowBlackMask ();
		// The same masked clear as action 2, handing off to TutorialDirectorAction3 after 0.7 s.
		Invoke ("StoyAction3Step2", 0.7f);
	}

	void StoyAction3Step2(){
		GameObject.Find ("Main Camera").GetComponent<GameMainCamera>().enabled = false;
		Destroy (GameObject.Find ("Pet_1(Clone)"));
		GameObject[] mo = GameObject.FindGameObjectsWithTag ("Alive");
		foreach (GameObject each in mo) {
			Destroy (each);
		}
		TutorialDirectorAction3.SharedInstance.StartAction3 ();
		GameMenuManager.SharedInstance.HideBlackMask ();
	}
}
