/*
 * Scene component that runs timed tasks during endless mode. Each frame in the endless game scene,
 * Update does one of two things. With no task on, it counts the pause since the last task and
 * starts a random one after 60 seconds. With a task on, it advances the task's clock, checks
 * success and then failure, and refreshes the task UI. Gameplay hooks such as GetAGoldCoin add to
 * the count only when the task type matches. A success adds the task's buff reward, capped at
 * MaxBuffNum. Task settings must first be loaded by InitilizeAllEndlessModeTaskInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessModeTaskManager : MonoBehaviour {

	static EndlessModeTaskManager instance;
	/// <summary>
	/// The one task instance reused for every run; starting a task copies table data into it rather
	/// than replacing it.
	/// </summary>
	EndlessModeTaskInfo currentEndlessModeTask;
	float TimeFlag,TimeFromLastTaskEnd;
	
	public static EndlessModeTaskManager SharedInstance
	{
		get
		{
			if(instance==null)
			{
				instance = GameObject.Find("EndlessModeTaskManager").GetComponent<EndlessModeTaskManager>();
			}
			return instance;
		}
	}
	
	public Dictionary<int,EndlessModeTaskInfo> AllEndlessModeTask{get;private set;}
	/// <summary>
	/// Returns null only when the held task's ID is 0; Awake seeds it with ID 1.
	/// </summary>
	public EndlessModeTaskInfo CurrentEndlessModeTask
	{
		get
		{
			if(currentEndlessModeTask.TaskID==0)
			{
				Debuger.Log("No processing task.");
				return null;
			}
			return currentEndlessModeTask;
		}
	}
	
	public bool IsInitialized{get;private set;}
	public bool IsTaskOn{get;private set;}
	public int CurrentBuffNum{get;private set;}
	/// <summary>
	/// Log base 1.3 of (buff + 2), minus 3.2, divided by 22; the *100 and /100 cancel. A buff of 0
	/// gives about -0.025, and the cap of 70 gives about 0.60.
	/// </summary>
	public float CurrentBuffEffect{
		get{
			double result = System.Math.Log(CurrentBuffNum+2,1.3)-3.2f;
			double result2 = result/22f*100;
			return (float)(result2/100);
		}
	}
	public int MaxBuffNum{get;private set;}
	
	void Awake()
	{
		MaxBuffNum = 70;
		AllEndlessModeTask = new Dictionary<int,EndlessModeTaskInfo>();
		currentEndlessModeTask = new EndlessModeTaskInfo(1,EndlessModeTaskType.Gold,
									string.Empty,string.Empty,0,0,0,string.Empty);
		TimeFlag = 0;
	}
	
	void Start () {
	
	}
	
	void Update () 
	{
		// Only runs in the game scene in endless mode; elsewhere both timers stand still.
		if(!GameStateManager.isGameScene || GameStateManager.curGameMode!=GameMode.EndlessMode)
			return;
		if(!IsTaskOn)
		{
			// Reset sets this pause to 40, so the first task of a run starts about 20 seconds
			// later, as long as canDoTask holds.
			TimeFromLastTaskEnd+=Time.deltaTime;
			if(GameMapManager.canDoTask && TimeFromLastTaskEnd>=60f)
			{
				TimeFromLastTaskEnd = 0;
				StartAnEndlessModeTask();
			}
		}
		else if(IsTaskOn)
		{
			// Used time counts whole seconds. Each time the accumulator passes 1 second it adds 1
			// and restarts from 0, dropping the leftover fraction.
			TimeFlag += Time.deltaTime;
			if(TimeFlag>=1f)
			{
				currentEndlessModeTask.TaskUsedTimeAdd();
				TimeFlag = 0;
			}
			
			// Success is tested first. If it ends the task, IsTaskOn turns false and TestIfFail
			// returns at once.
			TestIfSuccess();
			TestIfFail();
			EndlessTaskUIManager.SharedInstance.RefreshEndlessTask();
		}
	}
	
	public void InitilizeAllEndlessModeTaskInfo()
	{
		AssetBundle textAb = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset ta = (TextAsset)textAb.LoadAsset(DataPath.EndlessModeTaskInfoPath,typeof(TextAsset));
        string[] rowData = FileHelper.ReadTextByRow(ta);
		// Only row 0 is skipped here. The columns are id, type name, title, intro, goal, time
		// limit, buff reward and short intro.
		for(int i=1;i<rowData.Length;i++)
		{
			string rowString = rowData[i];
			string[] rowContent = rowString.Split(',');
			int id = FileHelper.ParseInt(rowContent[0]);
			EndlessModeTaskType type = (EndlessModeTaskType)System.Enum.Parse(typeof(EndlessModeTaskType),rowContent[1]);
			string title = rowContent[2];
			string intro = rowContent[3];
			double goal = FileHelper.ParseDouble(rowContent[4]);
			double time = FileHelper.ParseDouble(rowContent[5]);
			int bonus = FileHelper.ParseInt(rowContent[6]);
			string brief = rowContent[7];
			
			EndlessModeTaskInfo taskInfo = new EndlessModeTaskInfo(
												id,type,title,intro,goal,time,bonus,brief);
			AllEndlessModeTask.Add(id,taskInfo);
		}
		IsInitialized = true;
	}
	
	public void CurrentTaskSucceed()
	{
		IsTaskOn = false;
		AddBuff(currentEndlessModeTask.TaskRewardBuffNum);
		EndlessTaskUIManager.SharedInstance.FinishEndlessTask();
	}
	
	public void CurrentTaskFail()
	{
		IsTaskOn = false;
		currentEndlessModeTask.TaskFail();
		EndlessTaskUIManager.SharedInstance.FinishEndlessTask();
	}
	
	public void TestIfSuccess()
	{
		if(!IsTaskOn)
		{
			Debuger.Log("Not a valid task on.");
			return;
		}
		
		// Collect-type tasks succeed when the count reaches the goal within the time limit, for
		// example goal 10 met at second 25 of 30.
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.Gold
			|| currentEndlessModeTask.TaskType==EndlessModeTaskType.GoldChest
			|| currentEndlessModeTask.TaskType==EndlessModeTaskType.DoubleJump)
		{
			if(currentEndlessModeTask.TaskCurrentNum>=currentEndlessModeTask.TaskGoalNum
				&& currentEndlessModeTask.TaskUsedTime<=currentEndlessModeTask.TaskTotalTime)
			{
				CurrentTaskSucceed();
			}
		}
		else if(currentEndlessModeTask.TaskType==EndlessModeTaskType.NoDrop
				 || currentEndlessModeTask.TaskType==EndlessModeTaskType.NoHurt)
		{
			// Avoid-type tasks count mistakes, and they succeed when the time limit is reached
			// with the count still under the goal.
			if(currentEndlessModeTask.TaskCurrentNum<currentEndlessModeTask.TaskGoalNum
				&& currentEndlessModeTask.TaskUsedTime>=currentEndlessModeTask.TaskTotalTime)
			{
				CurrentTaskSucceed();
			}
		}
	}
	
	public void TestIfFail()
	{
		if(!IsTaskOn)
		{
			Debuger.Log("Not a valid task on.");
			return;
		}
		
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.Gold
			|| currentEndlessModeTask.TaskType==EndlessModeTaskType.GoldChest
			|| currentEndlessModeTask.TaskType==EndlessModeTaskType.DoubleJump)
		{
			// Collect-type tasks fail once the time limit is reached with the count below the
			// goal.
			if(currentEndlessModeTask.TaskCurrentNum<currentEndlessModeTask.TaskGoalNum
				&& currentEndlessModeTask.TaskUsedTime>=currentEndlessModeTask.TaskTotalTime)
			{
				CurrentTaskFail();
			}
		}
		else if(currentEndlessModeTask.TaskType==EndlessModeTaskType.NoDrop
				 || currentEndlessModeTask.TaskType==EndlessModeTaskType.NoHurt)
		{
			// Avoid-type tasks fail as soon as the count reaches the goal before time runs out.
			if(currentEndlessModeTask.TaskCurrentNum>=currentEndlessModeTask.TaskGoalNum
				&& currentEndlessModeTask.TaskUsedTime<currentEndlessModeTask.TaskTotalTime)
			{
				CurrentTaskFail();
			}
		}
	}
	
	public void ResetEndlessModeTaskManager()
	{
		IsTaskOn = false;
		currentEndlessModeTask.ResetTask();
		CurrentBuffNum = 0;
		TimeFromLastTaskEnd = 40;
	}
	
	public void StartAnEndlessModeTask()
	{
		if(IsTaskOn)
		{
			Debuger.Log("Already a task on.");
			return;
		}
		
		// Integer Random.Range excludes 9, so IDs 1 to 8 are drawn and the table must hold all of
		// them.
		int index = Random.Range(1,9);
		EndlessModeTaskInfo task1 = AllEndlessModeTask[index];
		currentEndlessModeTask.CopyATaskInfoFrom(task1);
		
		IsTaskOn = true;
		EndlessTaskUIManager.SharedInstance.GetEndlessTask();
	}
	
	public void AddBuff(int n)
	{
		CurrentBuffNum += n;
		// Clamped so the buff never exceeds MaxBuffNum; for example, 65 plus 10 stays at 70.
		if(CurrentBuffNum>MaxBuffNum)
		{
			CurrentBuffNum = MaxBuffNum;
		}
		Debuger.Log("Current buff effect = "+CurrentBuffEffect);
	}
	
	/// <summary>
	/// Each hook ignores events while no task is on or when the task type differs.
	/// </summary>
	public void GetAGoldCoin()
	{
		if(!IsTaskOn)
		{
			return;
		}
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.Gold)
		{
			currentEndlessModeTask.TaskCurrentNumAdd();
		}
	}
	
	public void GetAGoldChest()
	{
		if(!IsTaskOn)
		{
			Debuger.Log("Not a valid task is on.");
			return;
		}
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.GoldChest)
		{
			currentEndlessModeTask.TaskCurrentNumAdd();
		}
	}
	
	public void GetHurt()
	{
		if(!IsTaskOn)
		{
			Debuger.Log("Not a valid task is on.");
			return;
		}
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.NoHurt)
		{
			currentEndlessModeTask.TaskCurrentNumAdd();
		}
	}
	
	public void DropDown()
	{
		if(!IsTaskOn)
		{
			Debuger.Log("Not a valid task is on.");
			return;
		}
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.NoDrop)
		{
			currentEndlessModeTask.TaskCurrentNumAdd();
		}
	}
	
	public void DoDoubleJump()
	{
		if(!IsTaskOn)
		{
			Debuger.Log("Not a valid task is on.");
			return;
		}
		if(currentEndlessModeTask.TaskType==EndlessModeTaskType.DoubleJump)
		{
			currentEndlessModeTask.TaskCurrentNumAdd();
		}
	}
}
