/*
 * Stages and runs the opening cutscene. Start spawns hero0, hero3 and the pet from
 * HeroResourceManager tutorial prefabs and copies each anchor's position, scale and rotation. It
 * parents the pet to hero3 so the pet follows hero3's moves and turns, which means StartAction1
 * must not run before Start. StartAction1 swaps the menu music for the tutorial track and drives a
 * chain of steps through iTween completions, Invoke delays and TutorialManager callbacks. The
 * chain ends with both heroes running off and GameTutorialControl loading the guide level.
 */
using UnityEngine;

public class TutorialDirectorAction1 : MonoBehaviour {
	//-------------------
	static TutorialDirectorAction1 instance;
	public static TutorialDirectorAction1 SharedInstance{
		get{
			if (instance == null) {
				instance = GameObject.Find ("StoryActionDirector").GetComponent<TutorialDirectorAction1> ();
			}
			return instance;
		}
	}

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		hero0 = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialHero_0"));
		hero0.transform.position = heroT0.position;
		hero0.transform.localScale = heroT0.localScale;
		hero0.transform.eulerAngles = heroT0.eulerAngles;

		hero3 = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialHero_3"));
		hero3.transform.position = heroT3.position;
		hero3.transform.localScale = heroT3.localScale;
		hero3.transform.eulerAngles = heroT3.eulerAngles;

		pet = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialPet_1"));
		pet.transform.position = petT.position;
		pet.transform.localScale = petT.localScale;
		pet.transform.eulerAngles = petT.eulerAngles;
		pet.transform.parent = hero3.transform;
	}

	GameObject hero0;
	GameObject hero3;
	GameObject pet;

	[SerializeField]
	Transform heroT0;

	[SerializeField]
	Transform heroT3;

	[SerializeField]
	Transform petT;

	/// <summary>
	/// Base x for the moves below: hero3 stops at 1 + 2 = 3, and both heroes exit to 1 + 13 = 14.
	/// </summary>
	float hero0_x_initial = 1.0f;

	public void StartAction1(){
		if (GameSoundManager.SharedInstance.GetSound ("MainMenuBgm").isPlaying) {
			GameSoundManager.SharedInstance.GetSound ("MainMenuBgm").Stop ();
		}
		GameTutorialControl.SharedInstance.PlayTutorialBGM ();
		hero3.GetComponent<Animation> ().Play ("tutorial_run");
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (hero0_x_initial + 2.0f, 0, 0), "speed", 2.5f, "easetype", "linear", "oncomplete", "Action1part1", "oncompletetarget", this.gameObject));
		hero0.GetComponent<Animation> ().Play ("tutorial_idle");
		pet.GetComponent<Animation> ().Play ("tutorial_fly");
		// The borders slide in 0.5 s after the run starts, whether or not the move has finished.
		Invoke ("BorderOn", 0.5f);
	}

	void BorderOn(){
		GameTutorialControl.SharedInstance.BlackBorderOn ();
	}

	void Action1part1(){
		pet.GetComponent<Animation> ().Play ("tutorial_greet");
		hero3.GetComponent<Animation> ().Play ("tutorial_idle");
		pet.GetComponent<Animation> ().PlayQueued ("tutorial_idle");
		// The queued idle follows greet without another timer; the 0.5 s Invoke only paces hero0's
		// reaction.
		Invoke ("Action1part2", 0.5f);
	}

	void Action1part2(){
		hero0.GetComponent<Animation> ().Play ("tutorial_stand");
		hero0.GetComponent<Animation> ().PlayQueued ("tutorial_standidle");
		Invoke ("ShowDialog1", 1.5f);
	}

	void ShowDialog1(){
		// Starts the Name tutorial at step 1 and passes Action1part3 and Action1part5 as
		// callbacks. From here the cutscene waits on TutorialManager.
		TutorialManager.SharedInstance.StartTutorial ("Name", 1, Action1part3, Action1part5);
		Debuger.Log ("ShowDialog1");
	}
		
	void Action1part3(){
		//open children object named "puzzle"
		Debuger.Log ("Start Action Part 3");
		hero0.transform.FindChild ("puzzle").gameObject.SetActive (true);
		Invoke ("ShowDialog2", 2.0f);
	}

	void ShowDialog2(){
		Debuger.Log ("ShowDialog2");
		hero0.transform.FindChild ("puzzle").gameObject.SetActive (false);
		// The puzzle has been shown for 2 s. It is hidden before step 2, whose callback continues
		// with Action1part4.
		TutorialManager.SharedInstance.ShowNextStep (2, Action1part4);

	}

	void Dialog2End(){
		Invoke ("Action1part4", 1.0f);
	}

	void Action1part4(){
		hero3.GetComponent<Animation> ().Play ("tutorial_greet");
		hero3.GetComponent<Animation> ().PlayQueued ("tutorial_idle");
		Invoke ("ShowDialog3", 1.0f);
	}

	void ShowDialog3(){
		// Advances with no callback, so the next move comes only through the Action1part5 callback
		// given in ShowDialog1.
		TutorialManager.SharedInstance.ShowNextStep ();
	}

	void Action1part5(){
		// hero3 turns to face the exit, and the pet, as its child, turns with it.
		hero3.transform.Rotate(0, 180, 0);
		pet.GetComponent<Animation> ().Play ("tutorial_fly");
		hero0.GetComponent<Animation> ().Play ("tutorial_run");
		hero3.GetComponent<Animation> ().Play ("tutorial_run");
		// Both heroes head to x 14 at the same speed, but only hero0's move carries the completion
		// message, so Action1End fires when hero0 arrives.
		iTween.MoveTo (hero0, iTween.Hash ("position", new Vector3 (hero0_x_initial + 13, 0, 0), "speed", 2.5f,  "easetype", "linear", "oncomplete", "Action1End", "oncompletetarget", this.gameObject));
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (hero0_x_initial + 13, 0, 0), "speed", 2.5f, "easetype", "linear"));
	}

	void Action1End(){
		// The tutorial music stops before OpeningEnd loads LevelModeScene as the guide level.
		GameTutorialControl.SharedInstance.StopTutorialBGM ();
		GameTutorialControl.SharedInstance.OpeningEnd ();
	}
}
