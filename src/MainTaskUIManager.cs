/*
 * Manages the main-task list the same way the daily list is managed. On enable, it builds one
 * TaskUI row per TaskManager.AllTaskInfo entry the first time and refreshes the rows afterwards.
 * Then it scrolls toward the task that GotoAvailableMainTask reports. The two red dots follow
 * ShowCompletedMainTask every frame and on disable. Rows are positioned by each entry's
 * PositionID, not by their list index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MainTaskUIManager : MonoBehaviour
{
	public GameObject taskui;
	private float t;

	[SerializeField] private GameObject tasklist2;
	[SerializeField] private GameObject[] reddot;
	private bool isavaileble=false;
	[SerializeField] private GameObject TaskUIManager1;
	[SerializeField] private GameObject Togglebutton;
	private List<GameObject> TaskUIlist=new List<GameObject>();

	private static MainTaskUIManager instance;
	public static MainTaskUIManager SharedInstance{
		get{
			if(instance==null){
				// Found by the name mainbg on first access, so that object must be active and hold
				// this component.
				instance=GameObject.Find("mainbg").GetComponent<MainTaskUIManager>();
			}
			return instance;
		}
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		//当任务完成时显示红点
		if(TaskManager.SharedInstance.ShowCompletedMainTask()){
			reddot[0].gameObject.SetActive(true);
			reddot[1].gameObject.SetActive(true);
		}else if(!TaskManager.SharedInstance.ShowCompletedMainTask()){
			reddot[0].gameObject.SetActive(false);
			reddot[1].gameObject.SetActive(false);
		}
	}
	public void generatetask(){
		int mCount = TaskManager.SharedInstance.AllTaskInfo.Count;
		for(int i=0;i < mCount;i++){
			GameObject go=Instantiate(taskui) as GameObject;

			// The index is set before GetTaskInfo so the row reads the right entry.
			go.GetComponent<TaskUI>().SetTaskID(i);
			go.GetComponent<TaskUI>().GetTaskInfo();

			go.transform.parent=tasklist2.transform;
			go.gameObject.name="task"+i.ToString();

			int id=TaskManager.SharedInstance.AllTaskInfo[i].PositionID;
			// y = 274 - 252 * PositionID, which is 20 higher than the daily rows: id 0 gives 274
			// and id 1 gives 22.
			go.transform.localPosition=new Vector3(0,254+20-252*id,0);
			go.transform.localScale=new Vector3(1,1,1);
			TaskUIlist.Add(go);
		}
	}

	public void RefreshTask(){
		for(int i=0;i< TaskUIlist.Count;i++){

			TaskUIlist[i].GetComponent<TaskUI>().GetTaskInfo();

			// TaskUIlist[i] is paired with AllTaskInfo[i], so AllTaskInfo must keep the order and
			// count it had when generatetask ran.
			int ii=TaskManager.SharedInstance.AllTaskInfo[i].PositionID;
			TaskUIlist[i].transform.localPosition=new Vector3(0,254+20-252*ii,0);
		}

	}
	//初始化时所有的对话框都加载完成之后再根据Enable的方式更新界面
	void OnEnable(){
		if(TaskUIlist.Count==0){
			generatetask();
		}else if(TaskUIlist.Count>0){
			RefreshTask();
		}
		MovetoAvailableTask();
	}

	/// <summary>
	/// Disabling here only updates the dots and saves nothing, unlike the daily list.
	/// </summary>
	void OnDisable(){
		if(TaskManager.SharedInstance.ShowCompletedMainTask()){
			reddot[0].gameObject.SetActive(true);
			reddot[1].gameObject.SetActive(true);
		}else if(!TaskManager.SharedInstance.ShowCompletedMainTask()){
			reddot[0].gameObject.SetActive(false);
			reddot[1].gameObject.SetActive(false);
		}
	}



	public IEnumerator ShowRewardText(RewardInfo thereward,float time1)
	{
		// Must run through StartCoroutine. After time1 seconds it shows the same reward texts as
		// DailyTaskUIManager's version.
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

		SpringPanel sp=tasklist2.GetComponent<SpringPanel>();
		if(sp==null){
			tasklist2.AddComponent<SpringPanel>();
		}
		SpringPanel sp1=tasklist2.GetComponent<SpringPanel>();
		sp1.enabled=true;
		// Target y is 250 times the returned value plus 10; a result of 0 gives 10.
		sp1.target=new Vector3(0,250*TaskManager.SharedInstance.GotoAvailableMainTask()+10,0);
	}
}
