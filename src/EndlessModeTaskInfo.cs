/*
 * One endless-mode task. It holds fixed settings from the task table (type, goal, time limit, buff
 * reward, texts) plus run progress (count so far, seconds used, failed flag). The task manager
 * keeps a single instance and overwrites its settings with CopyATaskInfoFrom each time a task
 * starts, which also zeroes the progress.
 */
using UnityEngine;

public class EndlessModeTaskInfo 
{
	public EndlessModeTaskInfo(
		int taskID,
		EndlessModeTaskType taskType,
		string taskTitle,
		string taskIntro,
		double taskGoalNum,
		double taskTotalTime,
		int taskRewardBuffNum,
		string taskIntroSimple
	)
	{
		TaskID = taskID;
		TaskType = taskType;
		TaskTitle = taskTitle;
		TaskIntro = taskIntro;
		TaskGoalNum = taskGoalNum;
		TaskTotalTime = taskTotalTime;
		TaskRewardBuffNum = taskRewardBuffNum;
		TaskCurrentNum = 0;
		TaskUsedTime = 0;
		IsTaskFailed = false;
		TaskIntroSimple = taskIntroSimple;
    }
	
	public int TaskID{get;private set;}
	public EndlessModeTaskType TaskType{get;private set;}
	public string TaskTitle{get;private set;}
	public string TaskIntro{get;private set;}
	public double TaskGoalNum{get;private set;}
	public double TaskCurrentNum{get;private set;}
	public double TaskTotalTime{get;private set;}
	public double TaskUsedTime{get;private set;}
	public int TaskRewardBuffNum{get;private set;}
	public bool IsTaskFailed{get;private set;}
	public string TaskIntroSimple{get;private set;}
	
	public void ResetTask()
	{
		TaskCurrentNum = 0;
		TaskUsedTime = 0;
		IsTaskFailed = false;
	}
	
	public void SetTaskCurrentNum(double currentNum)
	{
		TaskCurrentNum = currentNum;
	}
	
	public void TaskCurrentNumAdd()
	{
		TaskCurrentNum+=1;
	}
	
	/// <summary>
	/// Adds one whole second; the task manager calls it once per elapsed second of play.
	/// </summary>
	public void TaskUsedTimeAdd()
	{
		TaskUsedTime+=1f;
	}
	
	public void ResetTaskUsedTime(double usedTime)
	{
		TaskUsedTime = usedTime;
	}
	
	public void TaskFail()
	{
		IsTaskFailed = true;
	}
	
	/// <summary>
	/// ResetTask runs last, so a copied task starts at zero count, zero time and not failed,
	/// whatever the source's progress was.
	/// </summary>
	public void CopyATaskInfoFrom(EndlessModeTaskInfo task1)
	{
		TaskID = task1.TaskID;
		TaskType = task1.TaskType;
		TaskTitle = task1.TaskTitle;
		TaskIntro = task1.TaskIntro;
		TaskGoalNum = task1.TaskGoalNum;
		TaskTotalTime = task1.TaskTotalTime;
		TaskRewardBuffNum = task1.TaskRewardBuffNum;
		TaskIntroSimple = task1.TaskIntroSimple;
		ResetTask();
	}
}
