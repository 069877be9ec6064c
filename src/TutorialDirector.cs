/*
 * Runs a scripted scene as soon as it starts: hero3 walks in, turns with the pet, the pet greets,
 * and two dialogs follow. Steps chain through iTween's oncomplete message, Invoke delays and
 * DialogManager.FinishDialogAction, with each step scheduling the next.
 */
using UnityEngine;

public class TutorialDirector : MonoBehaviour {
	//-------------------
	static TutorialDirector instance;
	public static TutorialDirector SharedInstance{
		get{
			if (instance == null) {
				// Looks up the object named StoryActionDirector, so this component has to sit on
				// that object.
				instance = GameObject.Find ("StoryActionDirector").GetComponent<TutorialDirector> ();
			}
			return instance;
		}
	}

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		StartAction1 ();
	}

	[SerializeField]
	GameObject hero0;

	[SerializeField]
	GameObject hero3;

	[SerializeField]
	GameObject pet;

	[SerializeField]
	GameObject effect;

	public void StartAction1(){
		hero3.GetComponent<Animation> ().Play ("tutorial_run");
		// A linear move to x 3 at speed 2.5; arrival triggers Action1part1 by name.
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (3, 0, 0), "speed", 2.5f, "easetype", "linear", "oncomplete", "Action1part1", "oncompletetarget", this.gameObject));
		hero0.GetComponent<Animation> ().Play ("tutorial_idle");
		pet.GetComponent<Animation> ().Play ("tutorial_fly");
	}

	void Action1part1(){
		hero3.transform.Rotate(0, 180, 0);
		pet.transform.Rotate(0, 180, 0);
		effect.transform.Rotate (0, 180, 0);
		// Translate works in the effect's own space, so this offset applies after the 180 degree
		// turn above.
		effect.transform.Translate (0.15f, 0.35f, 0);
		pet.GetComponent<Animation> ().Play ("tutorial_greet");
		pet.GetComponent<Animation> ().PlayQueued ("tutorial_idle");
		Invoke ("Action1part2", 0.5f);
	}

	void Action1part2(){
		hero0.GetComponent<Animation> ().Play ("tutorial_stand");
		Invoke ("ShowDialog1", 1.5f);
	}

	void ShowDialog1(){
		DialogManager.SharedInstance.ShowDialog (2);
		// FinishDialogAction is assigned, not added to, so each dialog chains to exactly one next
		// step.
		DialogManager.SharedInstance.FinishDialogAction = Action1part3;
	}

	void Action1part3(){
		//open children object named "puzzle"
		hero0.transform.FindChild ("puzzle").gameObject.SetActive (true);
		Invoke ("ShowDialog2", 1.5f);
	}

	void ShowDialog2(){
		DialogManager.SharedInstance.ShowDialog (2);
		DialogManager.SharedInstance.FinishDialogAction = Action1part4;
	}

	void Action1part4(){
	}
}
