/*
 * Holds one main-line task whose level data lives in parallel lists (names, descriptions, targets
 * and two rewards) indexed by CurrentLevel, along with its progress value, claim flag and display
 * slot. TaskManager builds it one level row at a time by appending to those lists, overwrites
 * CurrentValue from game stats, and on a claim calls GetReward and then either raises CurrentLevel
 * or, on the last level, calls ReceiveTask, which makes isfinished true. BuildSaveKey and
 * ResolveKey turn the mutable state into a '#'-separated string and back.
 */
using System.Collections.Generic;

public class TaskInfo
{
    //主要的
    public int TaskID { get; private set; }

    public TaskType Tasktype { get; private set; }
    /// <summary>
    /// One target per level. All five per-level lists must be the same length, because MaxLevel
    /// counts only TaskName while every Current* property indexes its own list.
    /// </summary>
    public List<double> TargetValue { get; private set; }
    public List<RewardInfo> Reward { get; private set; }

    public List<RewardInfo> Reward2 { get; private set; }
    public List<string> TaskName { get; private set; }
    public List<string> TaskDescribe { get; private set; }

    /// <summary>
    /// Starts true, so TaskManager.SetTaskCurrentValue updates the task from the moment it is
    /// created.
    /// </summary>
    public bool isstarted = true;
    /// <summary>
    /// For example, three table rows with the same task ID give 3, so valid CurrentLevel values are
    /// 0 to 2.
    /// </summary>
    public int MaxLevel { get{ return TaskName.Count; } }

    ////当前的
    public int CurrentLevel { get; set; }
    public double CurrentRequiredValue { get{ return TargetValue[CurrentLevel]; } }

    public double CurrentValue { get; private set; }
    /// <summary>
    /// Builds a new two-element array on each read: the primary reward first, then Reward2 for the
    /// same level.
    /// </summary>
    public RewardInfo[] CurrentRewardValue { get{RewardInfo[] a = new RewardInfo[2] { Reward[CurrentLevel], Reward2[CurrentLevel] };return a ;} }
    public string CurrentTaskName { get{ return TaskName[CurrentLevel]; } }
    public string CurrentTaskDescribe { get{ return TaskDescribe[CurrentLevel]; } }

    ////工具属性
    public bool isCompleted
    {
        get {
            // Order tasks count as done when the value is positive and at or below the target,
            // e.g. target 10 with value 3; a value of 0 never counts. Other types need value ≥
            // target, e.g. target 5 with value 5.
            if (Tasktype == TaskType.Order)
                return CurrentValue <= CurrentRequiredValue && CurrentValue > 0;
            else
                return CurrentValue >= CurrentRequiredValue;
        } 
    }

    /// <summary>
    /// True only after the last level has been claimed through ReceiveTask; reaching the last level
    /// alone is not enough.
    /// </summary>
    public bool isfinished { get { return CurrentLevel == MaxLevel - 1 && isReceived; } }

    /// <summary>
    /// Display slot in the main-task list, renumbered by TaskManager.FinishTask.
    /// </summary>
    public int PositionID
    { get; private set; }

    public bool isReceived
    { get; private set; }

    //构造器
    public TaskInfo(int taskID, int currentlevel, TaskType tasktype, List<double> requiredvalue, List<RewardInfo> rewardinfo, List<string> taskname, List<string> taskdescribe, List<RewardInfo> rewardinfo2)
    {
        TaskID = taskID;
        CurrentLevel = currentlevel;
        Tasktype = tasktype;
        TargetValue = requiredvalue;
        Reward = rewardinfo;
        Reward2 = rewardinfo2;
        TaskName = taskname;
        TaskDescribe = taskdescribe;

    }

    /// <summary>
    /// Overwrites the value (used by TaskManager's polling), whereas AddCurrentValue accumulates.
    /// </summary>
    public void SetcurrentValue(double value)
    {
        CurrentValue = value;
    }

    public void AddCurrentValue(double value)
    {
        CurrentValue += value;
    }

    public void GetReward()
    {

        // Pays both rewards of the current level; once the last level is received, further calls
        // pay nothing.
        if (!isfinished)
        {
            Sendthereward(CurrentRewardValue[0]);
            Sendthereward(CurrentRewardValue[1]);
        }
    }
    public void ReceiveTask()
    {
        this.isReceived = true;
    }

    public void SetPosition(int positionid)
    {
        this.PositionID = positionid;
    }


    ////获取存档
    public string BuildSaveKey()
    {
        // For example, level 2, value 150, not received, slot 3 gives "2#150#False#3".
        string tempstring = CurrentLevel.ToString() + "#" + CurrentValue.ToString() + "#" + isReceived.ToString() + "#" + PositionID.ToString();
        return tempstring;
    }

    public void ResolveKey(string data)
    {

        // Expects the four fields in BuildSaveKey's order; fewer than four throws an index
        // exception.
        string[] tempstrings = data.Split('#');

        int tempcurrentlevel = FileHelper.ParseInt(tempstrings[0]);
        // Clamps a saved level above the table's last index, e.g. MaxLevel 3 and saved level 5
        // restores level 2.
        if (tempcurrentlevel >= MaxLevel - 1) {
            CurrentLevel = MaxLevel - 1;
        }
        else
        {
            CurrentLevel = tempcurrentlevel;
        }

        CurrentValue = FileHelper.ParseDouble(tempstrings[1]);
        isReceived = bool.Parse(tempstrings[2]);
        PositionID = FileHelper.ParseInt(tempstrings[3]);
    }

    //////领奖
     void Sendthereward(RewardInfo thereward)
    {
        // Types without a case here, such as Null, fall to default and grant nothing.
        switch (thereward.ThisRewardType)
        {
            case RewardType.GOLD:
                this.GiveGold(thereward.RewardNum);
                break;
            case RewardType.DIAMOND:
                this.GiveDiamond(thereward.RewardNum);
                break;
            case RewardType.LIFE:
                this.GiveLife(thereward.RewardNum);
                break;
            case RewardType.Equipment:
                this.GiveEquip(thereward.RewardID);
                break;
            case RewardType.SoulStone:
                this.GiveSoulStone(thereward.RewardID, thereward.RewardNum);
                break;
            case RewardType.Artifact:
                this.GiveArtifact(thereward.RewardID,thereward.RewardNum);
                break;
            default:
                break;
        }

    }

    void GiveGold(int num)
    {
        User.Me.AddGold(num);
        // Also reports the gold grant to DataAnalysisManager with a fixed source label.
        DataAnalysisManager.SharedInstance.OnReward(num, "主线任务奖励");
    }
    void GiveDiamond(int num)
    {
        User.Me.AddDiamond(num);
        DataAnalysisManager.SharedInstance.OnRewardDiamond(num, "主线任务奖励");
    }
    void GiveLife(int num)
    {
        User.Me.AddMedal(num, true);
    }
    void GiveEquip(int ID)
    {
        // Looks the item up by RewardID in the master table and adds the result of Copy() rather
        // than the table entry itself.
        EquipmentInfo _equipment = EquipmentManager.SharedInstance.AllEquipmentInfo[ID];
        User.Me.AddNewEquipment(_equipment.Copy());
    }
    void GiveSoulStone(int ID, int Num)
    {
        User.Me.AddSoulStone(ID, Num);
    }
    void GiveArtifact(int ID,int Num)
    {
        // Adds pieces straight to the shared artifact entry; nothing is routed through User.
        ArtifactInfo _artifactInfo = ArtifactManager.SharedInstance.ArtifactList[ID];
        _artifactInfo.AddPieces(Num);
    }
}
