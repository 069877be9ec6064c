/*
 * Row view for one task: SetTaskID has to be called before GetTaskInfo, which reads the task from
 * TaskManager and fills the icon, name, description, two reward slots, progress labels and
 * buttons. Buttons follow the task's flags: not started shows the go button, started shows the get
 * button, enabled only once completed, and finished shows the finish marker. Pressing the get
 * button calls TaskManager.ReceiveTask and then rebuilds the row from the updated data.
 */
using UnityEngine;

public class TaskUI : MonoBehaviour {

	[SerializeField]
	private UISprite TaskIcon;


	[SerializeField]
	private GameObject taskNameLabel;


	[SerializeField]
	private GameObject taskDescribeLabel;

	[SerializeField]
	private UISprite Reward1;
	[SerializeField]
	private GameObject rewardnum;

	[SerializeField]
	private GameObject getbutton;

	[SerializeField]
	private GameObject gobutton;

	[SerializeField]
	private GameObject finishbutton;
	[SerializeField]
	private UILabel golabel;

	[SerializeField]
	private UILabel GetLabel;

	[SerializeField]
	private GameObject Reward2;

	[SerializeField]
	private GameObject Rewardnum2;

	public GameObject theSoulStone;
	public GameObject thediamond;
	private GameObject rewardIcon2;

	/// <summary>
	/// Read live from TaskManager on every access rather than cached.
	/// </summary>
	public int positionID{
		get{
			return TaskManager.SharedInstance.AllTaskInfo[ThisTaskID].PositionID;
		}
	}

	
	private float t = 0;
	
	public int  ThisTaskID{
		get;
		private set;
	}
	TaskInfo ThisTaskInfo;

	// Use this for initialization
	void Start () {

		UIEventListener.Get (getbutton).onClick += delegate(GameObject game) {
			TaskManager.SharedInstance.ReceiveTask(ThisTaskID);
			GetTaskInfo();
		};
	}


	void Update () {



	}

	public void GetTaskInfo(){
		ThisTaskInfo = TaskManager.SharedInstance.AllTaskInfo [ThisTaskID];

		TaskIcon.spriteName = "Task" + ThisTaskInfo.TaskID.ToString ();

		taskNameLabel.GetComponent<UILabel> ().text = "[任务]" + ThisTaskInfo.CurrentTaskName;

		taskDescribeLabel.GetComponent<UILabel> ().text = "※" + ThisTaskInfo.CurrentTaskDescribe;

		// Slot 1 reads CurrentRewardValue[0] and slot 2 reads [1], so each task needs at least two
		// reward entries.
		GetReward (ThisTaskInfo.CurrentRewardValue [0]);

		GetReward2 (ThisTaskInfo.CurrentRewardValue [1]);

		// Progress text is written only for unfinished tasks. Example: CurrentValue 12 against
		// CurrentRequiredValue 10 shows (10/10), clamping the overshoot, while 7 of 10 shows
		// (7/10); Order tasks overwrite both labels with the current rank.
		if (ThisTaskInfo.isfinished == false) {
			// CurrentLevel is shown one-based: level 0 with MaxLevel 3 reads (1/3).
			golabel.text = "任务进度(" + (ThisTaskInfo.CurrentLevel+1).ToString () + "/" + ThisTaskInfo.MaxLevel.ToString() + ")";
			if(ThisTaskInfo.CurrentValue>ThisTaskInfo.CurrentRequiredValue){

				GetLabel.text = "任务进度(" + ThisTaskInfo.CurrentRequiredValue.ToString () + "/" + ThisTaskInfo.CurrentRequiredValue.ToString () + ")";
				
			}
			else if(ThisTaskInfo.CurrentValue<=ThisTaskInfo.CurrentRequiredValue){

				GetLabel.text = "任务进度(" + ThisTaskInfo.CurrentValue.ToString () + "/" + ThisTaskInfo.CurrentRequiredValue.ToString () + ")";
				
			}
			if(ThisTaskInfo.Tasktype ==TaskType.Order){
				golabel.text = "当前排名:" + ThisTaskInfo.CurrentValue.ToString ();
				GetLabel.text = "当前排名:" + ThisTaskInfo.CurrentValue.ToString ();
			}
		}

		StartTask ();
	}

	public void SetTaskID(int num){
		ThisTaskID = num;
	}
	/// <summary>
	/// Only SoulStone and LIFE draw an icon; Null hides slot 2 and any other type leaves it
	/// unchanged.
	/// </summary>
	void GetReward2(RewardInfo thereward){
		switch (thereward.ThisRewardType) {
		case RewardType.SoulStone:
			GetSoulStone(thereward);
			break;
		case RewardType.LIFE:
			Getlife(thereward);
			break;
		case RewardType.Null:
			Reward2.gameObject.SetActive(false);
			break;
		default:
			break;
				
		}

	}

	void GetSoulStone(RewardInfo thereward){

		Rewardnum2.gameObject.SetActive (true);
		// Each call replaces the icon previously added under Reward2.
		if (rewardIcon2 != null) Destroy (rewardIcon2);
		GameObject soul1 = Instantiate (theSoulStone);
		rewardIcon2 = soul1;
		// The prefab's scale tween is switched off so the 0.5 scale set below is kept.
		soul1.GetComponent<TweenScale> ().enabled = false;
		soul1.transform.parent = Reward2.transform;
		soul1.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		soul1.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		// RewardID indexes the soul-stone table directly; the icon is set up with a count of 1
		// while the label shows RewardNum.
		SoulStoneInfo SS = SoulStoneManager.SharedInstance.AllSoulStoneList[thereward.RewardID];

		soul1.GetComponent<GetSoulstone> ().getsoulstone (SS, 1);
		


		soul1.GetComponent<GetSoulstone> ().UsedforRegister ();
		Rewardnum2.GetComponent<UILabel> ().text = "x" + thereward.RewardNum.ToString ();
	}

	void Getlife(RewardInfo thereward){
	
		Rewardnum2.gameObject.SetActive (true);
		if (rewardIcon2 != null) Destroy (rewardIcon2);
		// LIFE reuses the diamond prefab with another sprite and hides its child Label, so only
		// the row's count label shows a number.
		GameObject red = Instantiate (thediamond);
		rewardIcon2 = red;
		red.transform.parent = Reward2.transform;
		red.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		red.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		red.GetComponent<UISprite> ().spriteName = "UI_v_1_4_3";
		red.transform.FindChild ("Label").gameObject.SetActive (false);
		Rewardnum2.GetComponent<UILabel> ().text = "x" + thereward.RewardNum.ToString ();

	}

	/// <summary>
	/// Slot 1 changes only for DIAMOND rewards; any other type leaves its sprite and count as they
	/// were.
	/// </summary>
	void GetReward(RewardInfo thereward){
		switch (thereward.ThisRewardType) {
		case RewardType.DIAMOND:
			Reward1.spriteName = "UI_v_1_4_2";
			rewardnum.GetComponent<UILabel> ().text = "x" + thereward.RewardNum.ToString();
			break;
		default:
			break;
		}

	}

	void StartTask(){

		// A task that has not started shows only the go button; a started one shows the get
		// button, and complete then sets its look or swaps in the finish marker.
		if (ThisTaskInfo.isstarted == false) {
			gobutton.SetActive(true);
			getbutton.SetActive(false);
			finishbutton.SetActive(false);
				}
		else if (ThisTaskInfo.isstarted == true) {
			getbutton.SetActive(true);
			gobutton.SetActive(false);
			finishbutton.SetActive(false);

			complete();
				}


	}
	void complete(){


		// Completed but unclaimed: the get button takes the active sprite and accepts clicks; not
		// yet completed: it takes the alternate sprite with collider and UIButton disabled, so it
		// cannot be pressed.
		if (ThisTaskInfo.isfinished == false) {
			if(ThisTaskInfo.isCompleted == true){
				getbutton.GetComponent<UISprite>().spriteName = "UI_a_7";

				getbutton.GetComponent<Collider>().enabled = true;
				getbutton.GetComponent<UIButton>().enabled = true;
					return;
					}
			if(ThisTaskInfo.isCompleted ==false){
				getbutton.GetComponent<UISprite>().spriteName = "UI_a_7_2";
				getbutton.GetComponent<Collider>().enabled = false;
				getbutton.GetComponent<UIButton>().enabled = false;
				
				
			}

			}

		else if (ThisTaskInfo.isfinished == true) {

			gobutton.SetActive(false);
			getbutton.SetActive(false);
			finishbutton.SetActive(true);

		}
	}


	
}
