/*
 * Holds one daily task's fixed definition (target, two rewards, name, text) together with the
 * player's progress on it, and reports progress changes to TaskManager's shared instance. Progress
 * rises through AddDailyTaskValue or SetcurrentValue, and each of them asks TaskManager to refresh
 * its completed-task display. BuildSaveKey and ResolveKey round-trip the per-player state, while
 * the definition comes only from the constructor.
 */
using System;

public class DailyTaskInfo
{
	public bool isfinished;
	public bool isstarted;
	public DailyTaskInfo(int taskid,double targetvalue,RewardType rewardtype1,double rewardnum1,
	                     RewardType rewardtyep2,double  num2,
	                     string taskname,string taskdescribe)
	{
		TaskID=taskid;
		TargetValue=targetvalue;
		Rewardtype1=rewardtype1;
		RewardNum=rewardnum1;
		Rewardtype2=rewardtyep2;
		RewardNum2=num2;
		TaskName=taskname;
		TaskDescribe=taskdescribe;

	}

	public int TaskID{
		get;
		private set;
	}
	public double TargetValue{
		get;
		private set;
	}
	public RewardType Rewardtype1{
		get;
		private set;
	}
	public double RewardNum{
		get;
		private set;
	}
	public RewardType Rewardtype2{
		get;
		private set;
	}
	public double RewardNum2{
		get;
		private set;
	}
	public string TaskName{
		get;
		private set;
	}
	public string TaskDescribe{
		get;
		private set;
	}
	public int PositionID{
		get;
		private set;
	}
	public double CurrentValue{
		get;
		set;
	}
	
	/// <summary>
	/// True once progress meets or passes the target, e.g. CurrentValue 5 against TargetValue 5.
	/// </summary>
	public bool isCompleted{
		get{
			return CurrentValue>=TargetValue;
		}
	}
	
	
	
	public void SetcurrentValue(double value){
		CurrentValue=value;
		TaskManager.SharedInstance.ShowCompletedDailyTask();
	}
	/// <summary>
	/// Adds one step only while below the target, so this path never counts past it; completion is
	/// reported only on the step that reaches the target, passing the entry TaskManager holds at
	/// this task's PositionID.
	/// </summary>
	public void AddDailyTaskValue(){
		if(CurrentValue<TargetValue)
		{
			CurrentValue++;
			if(CurrentValue>=TargetValue)
			{
				TaskManager.SharedInstance.DailyTaskComplete(TaskManager.SharedInstance.thisDailyTaskInfo[PositionID]);
			}
		}
		TaskManager.SharedInstance.ShowCompletedDailyTask();
	}

	/// <summary>
	/// Carries only the constructor values; CurrentValue, PositionID, isfinished and isstarted
	/// start at their defaults in the copy.
	/// </summary>
	public DailyTaskInfo Copy(){
		DailyTaskInfo info=new DailyTaskInfo(TaskID,
		                                     TargetValue,Rewardtype1,RewardNum,Rewardtype2,RewardNum2,
		                                     TaskName,TaskDescribe);
		 
		return info;

	}
	/// <summary>
	/// Produces "TaskID#CurrentValue#isfinished#PositionID", for example "3#5#False#2"; ResolveKey
	/// reads the four fields back in this order.
	/// </summary>
	public string BuildSaveKey(){
		return
		TaskID.ToString()+"#"+
		CurrentValue.ToString()+"#"+
		isfinished.ToString()+"#"+
		PositionID.ToString();
	}
	public void ResolveKey(string data){
		string[] allData=data.Split('#');
		TaskID=FileHelper.ParseInt(allData[0]);
		CurrentValue=FileHelper.ParseDouble(allData[1]);
		isfinished=bool.Parse(allData[2]);
		PositionID=FileHelper.ParseInt(allData[3]);	
	}
	
	/// <summary>
	/// The amount is truncated to int, so 2.9 grants 2; a reward type outside the four cases grants
	/// nothing.
	/// </summary>
	private void GiveReward(RewardType therewardtype,double rewardnum)
	{
		switch(therewardtype)
		{
		case RewardType.EXP:
			User.Me.AddExp((int)rewardnum);
			break;
		case RewardType.GOLD:
			User.Me.AddGold((int)rewardnum);
			break;
		case RewardType.DIAMOND:
			User.Me.AddDiamond((int)rewardnum);
			break;
		case RewardType.LIFE:
			User.Me.AddMedal((int)rewardnum,true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Pays both rewards only while isfinished is false and does not set isfinished itself, so the
	/// caller has to mark the task to stop a second payout.
	/// </summary>
	public void GetReward(){
		
		if(!isfinished){
			GiveReward(Rewardtype1,RewardNum);
			GiveReward(Rewardtype2,RewardNum2);
		}
		
	}
	
	public void SetPositionID(int positionid){
		PositionID=positionid;
	}

}
