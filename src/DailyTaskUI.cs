/*
 * Shows one daily-task row by reading the entry at index ThisDailyTaskID from TaskManager's
 * thisDailyTaskInfo list and writing its name, description, icon, progress and two rewards into
 * the row's labels and sprites. SetDailyTaskInfo must run before RefreshDailyTaskInfo. That
 * refresh also sets positionId and shows one of the go, get and finish buttons. Clicking get
 * receives the task through TaskManager and redraws the row. Clicking go passes the entry's TaskID
 * to DailyTaskUIManager.Jumpto.
 */
using UnityEngine;

public class DailyTaskUI : MonoBehaviour {
	public GameObject DailyTaskmanager;
	public int positionId{ get; private set; }
	public int ThisDailyTaskID {get; private set;}

	[SerializeField] private UISprite taskIcon;
	[SerializeField] private GameObject taskNameLabel;
	[SerializeField] private GameObject taskDescribeLabel;
	[SerializeField] private UILabel TaskProces;
	[SerializeField] private UILabel taskLevel;
	[SerializeField] private UILabel TaskValue;
	[SerializeField] private UISprite rewardtype1;
	[SerializeField] private UILabel rewardnum1;
	[SerializeField] private UISprite rewardtype2;
	[SerializeField] private UILabel rewardnum2;
	[SerializeField] private GameObject getbutton;
	[SerializeField] private GameObject gobutton;
	[SerializeField] private GameObject finishbutton;
	[SerializeField] private UILabel proceede;
	private float t=0;

	public int thisvalue;
	public int TaskID;

	public DailyTaskInfo ThisDailyTaskInfo;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(getbutton).onClick += (GameObject game) => {

			TaskManager.SharedInstance.ReceiveDailyTask(ThisDailyTaskID);

			// Redraws right after receiving so the buttons switch to the entry's new state.
			RefreshDailyTaskInfo();

		};

		UIEventListener.Get(gobutton).onClick += (GameObject game) => {
			// Passes the entry's TaskID (the task kind, the same numbers GetTaskIcon maps), not
			// the list index ThisDailyTaskID.
			DailyTaskUIManager.SharedInstance.Jumpto(TaskManager.SharedInstance.thisDailyTaskInfo[ThisDailyTaskID].TaskID);
		};

	}

	// Update is called once per frame
	void Update () {

	}
	//加载每日任务栏的信息
	public void RefreshDailyTaskInfo(){
		ThisDailyTaskInfo=TaskManager.SharedInstance.thisDailyTaskInfo[ThisDailyTaskID];
		// positionId is updated only here, and the manager reads it after this call to place the
		// row vertically.
		positionId = ThisDailyTaskInfo.PositionID;
		taskNameLabel.GetComponent<UILabel>().text= "[任务]"+ThisDailyTaskInfo.TaskName;
		//任务描述


		taskDescribeLabel.GetComponent<UILabel>().text = "*"+ThisDailyTaskInfo.TaskDescribe;
		taskIcon.spriteName=GetTaskIcon(ThisDailyTaskInfo.TaskID);

		TaskProces.text="任务进度(" +ThisDailyTaskInfo.CurrentValue.ToString()+"/"+ThisDailyTaskInfo.TargetValue.ToString()+")";
		if(proceede!=null){
			proceede.text="任务进度(" +ThisDailyTaskInfo.CurrentValue.ToString()+"/"+ThisDailyTaskInfo.TargetValue.ToString()+")";
		}

		// Only DIAMOND sets a sprite here; any other type leaves rewardtype1's sprite as it was.
		switch (ThisDailyTaskInfo.Rewardtype1) {
		case RewardType.DIAMOND:
			rewardtype1.spriteName="UI_l_3";
			break;
		}
		rewardnum1.text ="X"+ ThisDailyTaskInfo.RewardNum.ToString();

		// GOLD and LIFE each pick a sprite; other types keep the current one.
		switch (ThisDailyTaskInfo.Rewardtype2) {
		case RewardType.GOLD:
			rewardtype2.spriteName="UI_b_7_2";
			break;
		case RewardType.LIFE:
			rewardtype2.spriteName="UI_b_7_3";
			break;
		}
		rewardnum2.text ="X"+ ThisDailyTaskInfo.RewardNum2.ToString();

		CompleteTask ();
	}

	/// <summary>
	/// Stores a list index, which must be within thisDailyTaskInfo's range before
	/// RefreshDailyTaskInfo runs.
	/// </summary>
	public void SetDailyTaskInfo(int _dailytaskid){
		ThisDailyTaskID = _dailytaskid;
	}

	private void CompleteTask(){
		// isfinished is tested before isCompleted, so a finished entry shows only the finish
		// button even if isCompleted is also true. A completed entry shows get, and anything else
		// shows go.
		if(TaskManager.SharedInstance.thisDailyTaskInfo[ThisDailyTaskID].isfinished){
			gobutton.SetActive(false);
			getbutton.SetActive(false);
			finishbutton.SetActive(true);
		}else if(TaskManager.SharedInstance.thisDailyTaskInfo[ThisDailyTaskID].isCompleted){
			gobutton.SetActive(false);
			getbutton.SetActive(true);
			finishbutton.SetActive(false);
		}else if(!TaskManager.SharedInstance.thisDailyTaskInfo[ThisDailyTaskID].isCompleted){
			getbutton.SetActive(false);
			gobutton.SetActive(true);
			finishbutton.SetActive(false);
		}
	}

	//根据任务Id得到资源文件
	private string GetTaskIcon(int TaskID){
		// Task IDs 1 to 10 map to sprite names; any other ID returns "0".
		switch (TaskID) {
		case 1:
			return "Task3";
		case 2:
			return "Task1";
		case 3:
			return "DiamondToGold";
		case 4:
			return "wish";
		case 5:
			return "Task9";
		case 6:
			return "storepurchase";
		case 7:
			return "StrengthenEquip";
		case 8:
			return "Task4";
		case 9:
			return "Task6";
		case 10:
			return"Task13";
		default:
			return "0";
		}
	}
}
