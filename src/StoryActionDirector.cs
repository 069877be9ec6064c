/*
 * Plays a short opening move: hero3 runs to x 1.5 with iTween. On arrival it idles and starts the
 * tutorial named Name, with GameTutorialControl.OpeningEnd as its callback, which loads the guide
 * level.
 */
using UnityEngine;

public class StoryActionDirector : MonoBehaviour {

	//-------------------
	static StoryActionDirector instance;
	public static StoryActionDirector SharedInstance{
		get{
			if (instance == null) {
				instance = GameObject.Find ("StoryActionDirector").GetComponent<StoryActionDirector> ();
			}
			return instance;
		}
	}

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		
	}

	[SerializeField]
	GameObject hero0;

	[SerializeField]
	GameObject hero3;

	public void StartAction1(){
		hero3.GetComponent<Animation> ().Play ("run");
		// iTween sends Action1End to this object by name when the linear move ends.
		iTween.MoveTo (hero3, iTween.Hash ("position", new Vector3 (1.5f, 0, 0), "speed", 2.5f, "easetype", "linear", "oncomplete", "Action1End", "oncompletetarget", this.gameObject));
	}

	void Action1End(){
		hero3.GetComponent<Animation> ().Play ("idle");
		TutorialManager.SharedInstance.StartTutorial ("Name", GameTutorialControl.SharedInstance.OpeningEnd);
	}

	void Dialog1End(){
		Debuger.Log ("Dialog1 end");
	}
}
