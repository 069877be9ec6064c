/*
 * Builds and maintains the scrollable list of daily-task rows and sends their go buttons to the
 * matching game screens. On each enable, the rows are created from TaskManager.thisDailyTaskInfo
 * the first time and only refreshed on later enables. Then the list scrolls toward an available
 * task. Both red dots follow TaskManager.ShowCompletedDailyTask every frame and on enable and
 * disable. Disabling also saves game data. DailyTaskUI rows reach this object through
 * SharedInstance to call Jumpto.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyTaskUIManager : MonoBehaviour {
	public GameObject Dailytaskui;
	[SerializeField] private GameObject DailyTaskList;
	[SerializeField] private GameObject[] reddot;
	[SerializeField] private GameObject CloseButton;
	[SerializeField] private GameObject BigMap;
	[SerializeField] private GameObject RiskMap;
	[SerializeField] private GameObject BuyGoldMenu;
	[SerializeField] private GameObject ChestMenu;
	[SerializeField] private GameObject PetMenu;
	[SerializeField] private GameObject ShopMenu;
	[SerializeField] private GameObject BagMenu;
	[SerializeField] private GameObject FriendMenu;
	[SerializeField] private GameObject HeroMenu;
	[SerializeField] private GameObject TaskUIManager1;
	[SerializeField] private GameObject ToggleButton;
	public List<GameObject> DailyTaskUIList=new List<GameObject>();

	private static DailyTaskUIManager instance;
	public static DailyTaskUIManager SharedInstance{
		get{
			if(instance==null){
				// The instance is looked up by name on first use, so an active object called
				// bgdaily carrying this component must exist.
				instance=GameObject.Find("bgdaily").GetComponent<DailyTaskUIManager>();
			}
			return instance;
		}
	}
	// Use this for initialization
	void Start ()
	{

	}
	void ClosePage(GameObject button){
		TaskUIManager1.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		//检测到可以领取奖励时显示红点
		if(TaskManager.SharedInstance.ShowCompletedDailyTask()){
			// reddot needs at least two entries, and both dots are switched together.
			reddot[0].gameObject.SetActive(true);
			reddot[1].gameObject.SetActive(true);
		}else if(!TaskManager.SharedInstance.ShowCompletedDailyTask()){
			reddot[0].gameObject.SetActive(false);
			reddot[1].gameObject.SetActive(false);
		}
	}



	public void GenerateDailyTask(){
		//显示每日任务
		int mCount = TaskManager.SharedInstance.thisDailyTaskInfo.Count;
		// Each row gets its list index and is filled before its position is set, so positionId is
		// known. It is placed at y = 254 - 252 * positionId: position 0 gives 254, 1 gives 2, and
		// 2 gives -250.
		for(int i=0;i< mCount;i++){
			GameObject go=Instantiate(Dailytaskui) as GameObject;
			go.GetComponent<DailyTaskUI>().SetDailyTaskInfo(i);
			go.GetComponent<DailyTaskUI>().RefreshDailyTaskInfo();
			go.transform.parent=DailyTaskList.transform;
			go.gameObject.name="task"+i.ToString();
			go.transform.localPosition=new Vector3(0,254-252*go.GetComponent<DailyTaskUI>().positionId
				,0);
			// Scale is reset after parenting because assigning transform.parent keeps the world
			// scale.
			go.transform.localScale=new Vector3(1,1,1);
			// List order matches thisDailyTaskInfo's indexes, and RefreshDailyTask relies on that.
			DailyTaskUIList.Add(go);
		}
	}

	public void RefreshDailyTask(){//刷新任务状态以及前往按钮
		for(int i=0;i< DailyTaskUIList.Count;i++){
			DailyTaskUIList[i].GetComponent<DailyTaskUI>().RefreshDailyTaskInfo();
			// Rows are moved again because a refresh can change an entry's PositionID.
			DailyTaskUIList[i].transform.localPosition=new Vector3(0,254-252*(DailyTaskUIList[i].GetComponent<DailyTaskUI>().positionId)
				,0);
		}

	}
	void OnEnable(){
		// The first enable builds the rows, and later enables reuse the existing ones.
		if(DailyTaskUIList.Count==0){
			GenerateDailyTask();
		}else if(DailyTaskUIList.Count>0){
			RefreshDailyTask();
		}
		if(TaskManager.SharedInstance.ShowCompletedDailyTask()){
			reddot[0].gameObject.SetActive(true);
			reddot[1].gameObject.SetActive(true);
		}else if(!TaskManager.SharedInstance.ShowCompletedDailyTask()){
			reddot[0].gameObject.SetActive(false);
			reddot[1].gameObject.SetActive(false);
		}
		MovetoAvailableTask();
	}

	void OnDisable(){
		if(TaskManager.SharedInstance.ShowCompletedDailyTask()){
			reddot[0].gameObject.SetActive(true);
			reddot[1].gameObject.SetActive(true);
		}else if(!TaskManager.SharedInstance.ShowCompletedDailyTask()){
			reddot[0].gameObject.SetActive(false);
			reddot[1].gameObject.SetActive(false);
		}
		// Runs on every disable of the panel.
		ServerDataManager.SharedInstance.SaveGameData();
	}

	/// <summary>
	/// Opens the screen for task kinds 1 to 9; kind 10 shares a text instead. TaskUIManager1 is
	/// hidden afterwards for every ID, including IDs that match no case.
	/// </summary>
	public void Jumpto(int taskID){
		switch (taskID) {
		case 1://通关普通关卡N次
			BigMap.SetActive(true);
			break;
		case 2://挑战风险关卡N次
			RiskMap.SetActive(true);
			break;
		case 3://点石成金N次
			BuyGoldMenu.SetActive(true);
			break;
		case 4://夜游奇境n次
			ChestMenu.SetActive(true);
			break;
		case 5://赏玩灵宠N次
			PetMenu.SetActive(true);
			break;
		case 6://采购商品N次
			ShopMenu.SetActive(true);
			break;
		case 7:
			BagMenu.SetActive(true);
			break;
		case 8:
			FriendMenu.SetActive(true);
			break;
		case 9:
			HeroMenu.SetActive(true);
			break;
		case 10:
			ShareManager.SharedInstance.ShareText("我正在玩星月格林童话，一起来玩吧！");
			break;
		}
		ClosePage(CloseButton);
	}

	//奖励提示
	public IEnumerator ShowRewardText(RewardInfo thereward,float time1)
	{
		// As a coroutine this must be started with StartCoroutine, and it waits time1 seconds
		// before building the text. Equipment, SoulStone and Artifact look up names by RewardID in
		// their managers' lists. Types without a case show an empty message.
		yield return new WaitForSeconds (time1);
		string rewardtext = string.Empty;
		switch (thereward.ThisRewardType) {
		case RewardType.DIAMOND:
			rewardtext = "已获得钻石X" + thereward.RewardNum.ToString () + "!";
			break;
		case RewardType.GOLD:
			rewardtext = "已获得金币X" + thereward.RewardNum.ToString () + "!";
			break;
		case RewardType.EXP:
			rewardtext = "已获得经验X" + thereward.RewardNum.ToString () + "!";
			break;
		case RewardType.LIFE:
			rewardtext = "已获得苹果X" + thereward.RewardNum.ToString () + "!";
			break;
		case RewardType.Equipment:
			rewardtext = "已获得"+EquipmentManager.SharedInstance.AllEquipmentInfo[thereward.RewardID].EquipentName + "!";
			break;
		case RewardType.SoulStone:
			rewardtext="已获得"+SoulStoneManager.SharedInstance.AllSoulStoneList[thereward.RewardID].SoulStoneName+"X"+thereward.RewardNum+"!";
			break; 
		case RewardType.Artifact:
			rewardtext="已获得"+ArtifactManager.SharedInstance.ArtifactList[thereward.RewardID].ArtifactName+"X"+thereward.RewardNum+"!";
			break; 
		}
		MessageBox.SharedInstance.ShowShortMessage (rewardtext);
	}
	//跳转到可以领取的任务
	public void MovetoAvailableTask(){

		SpringPanel sp=DailyTaskList.GetComponent<SpringPanel>();
		// The SpringPanel is added on first use and enabled on every call so the list moves toward
		// the new target.
		if(sp==null){
			DailyTaskList.AddComponent<SpringPanel>();
		}
		SpringPanel sp1=DailyTaskList.GetComponent<SpringPanel>();
		sp1.enabled=true;
		// Target y is 250 times GetAvailableDailyTask's result plus 10; a result of 2 gives 510.
		sp1.target=new Vector3(0,250*TaskManager.SharedInstance.GetAvailableDailyTask()+10,0);
	}
}
