/*
 * Runs one dialog sequence as a step machine: StartDialog, sent by DialogManager, creates a skip
 * button and shows step 0, and each tap either completes the current typewriter text or, once it
 * has finished, advances. Steps whose CharacterID is -2, -1 or 0 swap in a reward, zodiac-list or
 * name-entry panel and block taps through isInput until that panel's callback calls ShowNextStep.
 * Other IDs reuse the open NPC panel when the speaker is unchanged, or replace it with a new one.
 * After the last step, AllDialogEnd notifies DialogManager and destroys the panels and this
 * object.
 */
using UnityEngine;
using System.Collections;

public class DialogControl : MonoBehaviour {
	
	private DialogSequence _dialogSequence;
	
	[SerializeField]
	private GameObject dialogUIBottomRight;

	[SerializeField]
	private GameObject dialogUIBottomLeft;

	[SerializeField]
	private GameObject inputUI;

	[SerializeField]
	private GameObject popupListUI;

	[SerializeField]
	private GameObject zodiacReward;

	[SerializeField]
	private GameObject skipButton;

	[SerializeField]
	private AudioSource types;

	private int dialogStep;

	private GameObject curDialogUI;
	
	/// <summary>
	/// -100 differs from the IDs the branches below test, so the first ordinary step builds a new
	/// panel instead of continuing one that does not exist.
	/// </summary>
	private int curCharacterID = -100;

	/// <summary>
	/// Set by the NPC panel's finish callback (DialogFinished); while false, taps can only complete
	/// the text, not advance.
	/// </summary>
	private bool dialogFinished;

	private bool isInput;

	private GameObject curSkipB;


	private int zodiacID;

	/// <summary>
	/// Becomes true 0.3 s of unscaled time after each step starts, so the tap that advanced to a
	/// step cannot also complete its text on the same frame.
	/// </summary>
	private bool canDirectShow;
	// Use this for initialization
	void Start () {
	
		
	}
	
	// Update is called once per frame
	void Update () {
		// While an input-style panel is open, screen taps are ignored so only that panel's
		// callback can advance the dialog.
		if (isInput) {
			return;		
		}
		// In the Windows editor the left mouse button stands in for touch; on every other platform
		// only the Began phase of the first touch counts.
		if (Application.platform == RuntimePlatform.WindowsEditor) {
			if (Input.GetMouseButtonDown (0)) { 
				ClickEvent ();
			}	
		} else {
			if (Input.touchCount > 0) {  
				if (Input.GetTouch (0).phase == TouchPhase.Began) 
				{  
					ClickEvent();
				}  
			} 	
		}
	
		
	}

	void ClickEvent(){
		// A tap before the text ends completes it once, and only after the 0.3 s delay; further
		// taps do nothing until DialogFinished sets dialogFinished.
		if (!dialogFinished) {
			if(canDirectShow){
				curDialogUI.GetComponent<NPCDialog> ().FinishDialog ();
				canDirectShow = false;
			}
		}
		else {
			ShowNextStep();		
		}	
	}
	
	void StartDialog(DialogSequence dSequence){
		_dialogSequence = dSequence;
		Debuger.Log ("StartDialog total step " + _dialogSequence.DialogList.Count);
		dialogStep = 0;

		// The skip button is created once per sequence under the top-right anchor and shown or
		// hidden for each step by CanSkip.
		curSkipB = GameObject.Instantiate (skipButton) as GameObject;
		curSkipB.transform.parent = TopRightAnchor();
		curSkipB.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		curSkipB.transform.localPosition = new Vector3 (-100.0f, -50.0f, 0.0f);

		ShowDialogStep (dialogStep);
	}

	void ShowDialogStep(int step){
		// Out-of-range steps are ignored; ShowNextStep checks the bound first and ends the dialog
		// instead.
		if (step < _dialogSequence.DialogList.Count) {
			DialogInfo curDialog = _dialogSequence.DialogList[step];
			if(curDialog.CanSkip){
				NGUITools.SetActive(curSkipB, true);
			}
			else {
				NGUITools.SetActive(curSkipB, false);		
			}
			//reward
			if(curDialog.CharacterID == -2){
				isInput = true;
				curCharacterID = curDialog.CharacterID;
				GameObject.Destroy(curDialogUI);
				
				curDialogUI = GameObject.Instantiate (zodiacReward) as GameObject;
				curDialogUI.transform.parent = CenterAnchor ();
				curDialogUI.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				curDialogUI.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				
				curDialogUI.SetActive(true);
				curDialogUI.GetComponent<CommonRewardUI>().SetTitle(ZodiacUtil.GetZodiacNameByID(zodiacID) + "礼包");
				Debuger.Log("Zodiac reward gold = "+ GeneralSettings.IniGold + ", diamond = " +GeneralSettings.IniDiamond );
				curDialogUI.GetComponent<CommonRewardUI>().SetReward((int)GeneralSettings.IniGold, (int)GeneralSettings.IniDiamond);
				curDialogUI.GetComponent<CommonRewardUI>().SetSoulStoneReward(GeneralSettings.AllStarPresentInfo[zodiacID], GeneralSettings.PresentSoulStoneNumber);
				curDialogUI.GetComponent<CommonRewardUI>().OnGetReward = OnGetReward;
			}
			//chose zodiac
			else if(curDialog.CharacterID == -1){
				isInput = true;
				curCharacterID = curDialog.CharacterID;
				GameObject.Destroy(curDialogUI);
				
				curDialogUI = GameObject.Instantiate (popupListUI) as GameObject;
				curDialogUI.transform.parent = CenterAnchor ();
				curDialogUI.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				curDialogUI.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				
				curDialogUI.SetActive(true);
				curDialogUI.GetComponent<CommonPopupListUI>().Initialize(curDialog.DialogContent);
				curDialogUI.GetComponent<CommonPopupListUI>().OnSubmit = OnSubmitZodiac;
			}
			//name label			
			else if (curDialog.CharacterID == 0) {
				isInput = true;
				curCharacterID = curDialog.CharacterID;
				GameObject.Destroy(curDialogUI);
				
				curDialogUI = GameObject.Instantiate (inputUI) as GameObject;
				curDialogUI.transform.parent = CenterAnchor ();
				curDialogUI.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				curDialogUI.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
				
				curDialogUI.SetActive(true);
				curDialogUI.GetComponent<CommonInputUI>().Initialize(curDialog.DialogContent);
				curDialogUI.GetComponent<CommonInputUI>().OnInputSubmit = OnSubmitName;

				// Name entry also clears GameStateManager.isGamePlaying; OnSubmitName sets it back
				// only once a valid name has been saved.
				GameStateManager.isGamePlaying = false;
			}
			else if (curDialog.CharacterID == curCharacterID) {
				curDialogUI.GetComponent<NPCDialog>().ContinueDialog(curDialog);
			}
			else {
				Debuger.Log("Show New Character" + curDialog.CharacterName);
				curCharacterID = curDialog.CharacterID;
				GameObject.Destroy(curDialogUI);
				
				// Any Anchor other than exactly "BottomRight" gets the bottom-left layout; the two
				// x offsets mirror each other.
				if(curDialog.Anchor.Equals("BottomRight")){
					curDialogUI = GameObject.Instantiate (dialogUIBottomRight) as GameObject;
					curDialogUI.transform.parent = BottomRightAnchor();
					curDialogUI.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					curDialogUI.transform.localPosition = new Vector3 (-350.0f, 420.0f, 0.0f);
				}
				else {
					curDialogUI = GameObject.Instantiate (dialogUIBottomLeft) as GameObject;
					curDialogUI.transform.parent = BottomLeftAnchor ();
					curDialogUI.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					curDialogUI.transform.localPosition = new Vector3 (350.0f, 420.0f, 0.0f);
				}
				curDialogUI.SetActive(true);
				
				// The NPC panel calls DialogFinished by name through this EventDelegate when its
				// typewriter text ends.
				EventDelegate OnFinish = new EventDelegate(this, "DialogFinished");
				curDialogUI.GetComponent<NPCDialog>().SetDialog(curDialog, OnFinish);
				Debuger.Log("Show New Dialog Content" + curDialog.DialogContent);
			}
			
			// Reset for every step type; on input panels these flags do not matter because Update
			// returns early while isInput is set.
			dialogFinished = false;
			canDirectShow = false;
			InvokeRealTime ("DialogStart", 0.3f);
		}	
	}
	
	private void DialogStart(){
		canDirectShow = true;
	}
	
	private void DialogFinished(){
		Debuger.Log ("typeWriter finish");
		dialogFinished = true;
	}
	
	/// <summary>
	/// Fires DialogManager's FinishDialogAction, then destroys the skip button, the current panel
	/// and this controller.
	/// </summary>
	public void AllDialogEnd(){

		DialogManager.SharedInstance.DialogEnd ();
		GameObject.Destroy (curSkipB);
		GameObject.Destroy (curDialogUI);
		GameObject.Destroy (gameObject);
		
	}
	
	/// <summary>
	/// Example: with 3 steps, advances show steps 1 and 2, and the next one makes dialogStep 3,
	/// which ends the dialog.
	/// </summary>
	void ShowNextStep(){
		dialogStep++;
		if (dialogStep < _dialogSequence.DialogList.Count) {
			ShowDialogStep(dialogStep);
		}
		else {
			AllDialogEnd();		
		}	
	}
	
	void OnSubmitName(string name){
		
		// Checks run in order: empty, longer than 10 characters, containing a space, forbidden
		// words; the first failure shows a message and leaves the panel open for another try.
		if (string.IsNullOrEmpty (name)) {
			MessageBox.SharedInstance.ShowShortMessage("名字不能为空");
			return;		
		}
		if (name.Length > 10) {
			MessageBox.SharedInstance.ShowShortMessage("名字长度超过限制");
			return;
		}
		if (name.Contains (" ")) {
			MessageBox.SharedInstance.ShowShortMessage("不能包含特殊字符");
			return;
		}
		if (RandomNameManager.SharedInstance.IsNameContainForbiddenWord(name)) {
			MessageBox.SharedInstance.ShowShortMessage("您输入的名字包含非法或敏感字符");
			return;
		}
		// The dialog advances only when UserManager invokes this callback after the name change,
		// not at submit time.
		System.Action completeAction = () => {
			isInput = false;
			GameStateManager.isGamePlaying = true;
			//设置名字成功
			ShowNextStep();
		};
		UserManager.SharedInstance.CustomChangeDisplayName (name, completeAction);
	}
	
	void OnSubmitZodiac(string zodiac){
		Debuger.Log ("Submit  Zodiac " + zodiac);

		// The chosen name is turned into the ID that a later reward step (-2) reads for its title
		// and soul-stone gift.
		zodiacID = ZodiacUtil.GetZodiacIDbyName (zodiac);
		User.Me.SetZodiac (zodiacID);
		isInput = false;
		ShowNextStep ();
	}
	
	void OnGetReward(){
		isInput = false;
		ShowNextStep ();
	}
	
	Transform TopRightAnchor(){
		return GameObject.Find ("TRAnchor").transform;
	}
	Transform BottomRightAnchor(){
		return GameObject.Find ("BRAnchor").transform;
	}
	Transform CenterAnchor(){
		return GameObject.Find ("UIRoot").transform;
	}

	Transform BottomLeftAnchor(){
		return GameObject.Find ("BLAnchor").transform;
	}

	public void PlayTypeSound(){
		types.Play ();
	}

	public void StopTypeSound(){
		if (types && types.isPlaying) {
						types.Stop ();
				}
	}

	/// <summary>
	/// Counts unscaled time, so the delay still passes when Time.timeScale is 0, then calls the
	/// method by name with SendMessage on this GameObject.
	/// </summary>
	public void InvokeRealTime(string functionName, float delay){
		StartCoroutine (InvokeRealTimeHelper (functionName, delay));
	}

	IEnumerator InvokeRealTimeHelper(string functionName, float delay){
		float timeElapsed = 0;
		while (timeElapsed < delay) {
			timeElapsed += Time.unscaledDeltaTime;
			yield return null;
				}
		SendMessage (functionName);
	}
}
