/*
 * Plays the second guide cutscene: hero3 attacks, the cage plays its broke animation, and hero1
 * thanks them. Start builds the cast only when levelID is -1: hero0, hero1, hero3, the pet and the
 * cage are spawned at anchor transforms, hero0 and hero3 start hidden, and the pet is parented to
 * hero3. StartAction2 is called by GameTutorialControl after it clears the level. It swaps the
 * game music for the tutorial track and chains steps through Invoke delays, iTween completion
 * messages and TutorialManager step callbacks. Action2part9 is public and is not chained by the
 * steps here; it runs the exit, which returns to the main menu.
 */
using UnityEngine;

public class TutorialDirectorAction2 : MonoBehaviour {
	//-------------------
	static TutorialDirectorAction2 instance;
	public static TutorialDirectorAction2 SharedInstance{
		get{
			if (instance == null) {
				// Resolves through the object named StoryActionDirector2. Awake sets nothing, so
				// the first access does the find and later accesses reuse it.
				instance = GameObject.Find ("StoryActionDirector2").GetComponent<TutorialDirectorAction2> ();
			}
			return instance;
		}
	}

	void Awake(){
		
	}

	GameObject hero0;
	GameObject hero1;
	GameObject hero3;
	GameObject pet;
	GameObject cage;

	[SerializeField]
	Transform heroT0;

	[SerializeField]
	Transform heroT1;

	[SerializeField]
	Transform heroT3;

	[SerializeField]
	Transform petT;

	[SerializeField]
	Transform cageT;

	/// <summary>
	/// Base x for the local-space moves: hero0 stops at -1.3 + 2.8 = 1.5 and hero3 at 2.3 on the
	/// first walk, then 4.8 and 5.6 on the second, and everyone ends at 14.0.
	/// </summary>
	float hero0_x_initial = -1.3f;

	// Use this for initialization
	void Start () {
		if (LevelModeResourceManager.levelID == -1) {
			hero0 = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialHero_0"));
			AttachTransform (hero0, heroT0);
			// hero0 and hero3 stay hidden until StartAction2. The pet, parented to hero3 below, is
			// hidden along with it.
			hero0.SetActive (false);

			hero1 = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialHero_1"));
			AttachTransform (hero1, heroT1);

			hero3 = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialHero_3"));
			AttachTransform (hero3, heroT3);
			hero3.SetActive (false);

			pet = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialPet_1"));
			AttachTransform (pet, petT);

			cage = (GameObject)Instantiate (HeroResourceManager.SharedInstance.GetTutorialObject ("TutorialCage"));
			AttachTransform (cage, cageT);

			// Parenting the pet to hero3 replaces the petT parent that AttachTransform just set.
			pet.transform.parent = hero3.transform;
		}
	}

	/// <summary>
	/// Copies the anchor's pose while target is still a root object, then adopts the anchor's
	/// parent. Unity's parent setter keeps the world position and rotation, so the object stays
	/// where the anchor is.
	/// </summary>
	void AttachTransform(GameObject target, Transform source){
		target.transform.position = source.position;
		target.transform.localScale = source.localScale;
		target.transform.eulerAngles = source.eulerAngles;
		target.transform.parent = source.parent;
	}

	void StopBGM(){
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

	public void StartAction2(){
		// Needs the actors from Start; on any levelID other than -1 these fields are null.
		StopBGM ();
		GameTutorialControl.SharedInstance.PlayTutorialBGM ();
		hero0.SetActive (true);
		hero3.SetActive (true);
		pet.SetActive (true);

		hero3.GetComponent<Animation> ().Play ("tutorial_idle");
		hero0.GetComponent<Animation> ().Play ("tutorial_standidle");
		pet.GetComponent<Animation> ().Play ("tutorial_idle");
		// Two independent timers: the borders come in at 0.5 s and the surprise markers at 1.0 s.
		Invoke ("Action2part1", 1.0f);
		Invoke ("BorderOn", 0.5f);
	}

	void BorderOn(){
		GameTutorialControl.SharedInstance.BlackBorderOn ();
	}

	void Action2part1(){
		hero0.transform.FindChild ("surprise").gameObject.SetActive (true);
		hero3.transform.FindChild ("surprise").gameObject.SetActive (true);
		pet.transform.FindChild ("surprise1").gameObject.SetActive (true);
		// The markers stay up 1.5 s before the run begins.
		Invoke ("Action2part2", 1.5f);
	}

	void Action2part2(){
		hero0.transform.FindChild ("surprise").gameObject.SetActive (false);
		hero3.transform.FindChild ("surprise").gameObject.SetActive (false);
		pet.transform.FindChild ("surprise1").gameObject.SetActive (false);
		hero0.GetComponent<Animation> ().Play ("tutorial_run");
		hero3.GetComponent<Animation> ().Play ("tutorial_run");
		pet.GetComponent<Animation> ().Play ("tutorial_fly");
		// islocal makes the target x relative to the parent. hero3 stops 0.8 ahead of hero0, and
		// only hero0's arrival triggers Action2part3.
		iTween.MoveTo (hero0, iTween.Hash ("position", new Vector3 (hero0_x_initial + 2.8f, 0, 0), "speed", 2.5f,  "easetype", "linear", "islocal", true, "oncomplete", "Action2part3", "oncompletetarget", this.gameObject));
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (hero0_x_initial + 3.6f, 0, 0), "speed", 2.5f, "easetype", "linear", "islocal", true));
		Debuger.Log ("Action2 Part2");
	}

	void Action2part3(){
		hero0.GetComponent<Animation> ().Play ("tutorial_standidle");
		hero3.GetComponent<Animation> ().Play ("tutorial_idle");
		pet.GetComponent<Animation> ().Play ("tutorial_idle");
		Invoke ("ShowDialog1", 0.5f);
	}

	void ShowDialog1(){
		// Shows whatever step TutorialManager has queued next and passes Action2part4 as its
		// callback.
		TutorialManager.SharedInstance.ShowNextStep (TutorialManager.SharedInstance.NextStepID, Action2part4);
	}

	void Action2part4(){
		hero3.GetComponent<Animation> ().Play ("tutorial_run");
		hero0.GetComponent<Animation> ().Play ("tutorial_run");
		pet.GetComponent<Animation> ().Play ("tutorial_fly");
		// On this walk hero3 leads and carries the completion message, so Action2part5 waits for
		// hero3.
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (hero0_x_initial + 6.9f, 0, 0), "speed", 2.5f,  "easetype", "linear", "islocal", true, "oncomplete", "Action2part5", "oncompletetarget", this.gameObject));
		iTween.MoveTo (hero0, iTween.Hash ("position", new Vector3 (hero0_x_initial + 6.1f, 0, 0), "speed", 2.5f, "easetype", "linear", "islocal", true));
	}

	void Action2part5(){
		Debuger.Log ("Action2 Part5");
		hero3.GetComponent<Animation> ().Play ("tutorial_idle");
		hero0.GetComponent<Animation> ().Play ("tutorial_standidle");
		pet.GetComponent<Animation> ().Play ("tutorial_idle");
		Invoke ("Action2part6", 0.5f);
	}
	
	void Action2part6(){
		Debuger.Log ("Action2 Part6");
		hero3.GetComponent<Animation> ().Play ("tutorial_atk");
		hero3.GetComponent<Animation> ().PlayQueued ("tutorial_idle");
		// The cage breaks 0.3 s into hero3's attack. 1.0 s later hero1 thanks them, and 1.0 s
		// after that the last dialog step shows.
		Invoke ("Action2part7", 0.3f);
	}

	void Action2part7(){
		Debuger.Log ("Action2 Part7");
		cage.GetComponent<Animation> ().Play ("broke");
		Invoke ("Action2part8", 1.0f);
	}

	void Action2part8(){
		Debuger.Log ("Action2 Part8");
		hero1.GetComponent<Animation> ().Play ("tutorial_thanks");
		hero1.GetComponent<Animation> ().PlayQueued ("tutorial_idle");
		Invoke ("ShowDialog2", 1.0f);
	}

	void ShowDialog2(){
		// No callback here, so the scene continues only through a call to the public Action2part9.
		TutorialManager.SharedInstance.ShowNextStep ();
	}

	public void Action2part9(){
		// Unlocks the hero with ID 2 before the exit run.
		HeroManager.SharedInstance.GetHeroInfoByID (2).UnlockHero ();
		Debuger.Log ("Action2 Part9");
		hero1.transform.Rotate(0, 180, 0);
		hero3.GetComponent<Animation> ().Play ("tutorial_run");
		hero0.GetComponent<Animation> ().Play ("tutorial_run");
		hero1.GetComponent<Animation> ().Play ("tutorial_run");
		pet.GetComponent<Animation> ().Play ("tutorial_fly");
		// All three run to local x 14.0. hero3's arrival ends the scene: the music stops and
		// GuideLevel1End loads NewMainMenu.
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (hero0_x_initial + 15.3f, 0, 0), "speed", 2.5f,  "easetype", "linear", "islocal", true, "oncomplete", "Action2End", "oncompletetarget", this.gameObject));
		iTween.MoveTo (hero0, iTween.Hash ("position", new Vector3 (hero0_x_initial + 15.3f, 0, 0), "speed", 2.5f,  "easetype", "linear", "islocal", true));
		iTween.MoveTo (hero1, iTween.Hash ("position", new Vector3 (hero0_x_initial + 15.3f, 0, 0), "speed", 2.5f, "easetype", "linear", "islocal", true));
	}

	void Action2End(){
		GameTutorialControl.SharedInstance.StopTutorialBGM ();
		GameTutorialControl.SharedInstance.GuideLevel1End ();
		Debuger.Log ("Action2 End!");
	}
}
