/*
 * Scene singleton that owns the main-line task list and the player's five current daily tasks,
 * loaded from CSV tables in an asset bundle. After login, Update polls game statistics every half
 * second into main tasks 0–14, while chest, purchase, life-gift and share events add daily
 * progress by fixed task ID. Claiming a task pays it, advances or reorders it, refreshes the UI
 * and saves. Main tasks and life-gift counters share one ',' separated save string whose last
 * element is the counters; daily tasks use a separate string. InitializeAllTaskInfo must run
 * before ResolveKey, and InitializeAllDailyInfo before ResolveDailyTaskSaveKey.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskManager : MonoBehaviour {

    /// <summary>
    /// Cached by SharedInstance on first access.
    /// </summary>
    static TaskManager instance ;

    public List<TaskInfo> AllTaskInfo { get; private set; }
    public List<DailyTaskInfo> AllDailyTaskInfo { get; private set; }
    /// <summary>
    /// Today's five daily tasks, which are copies picked from the AllDailyTaskInfo templates; the
    /// templates are looked up by TaskID - 1 when loading a save.
    /// </summary>
    public List<DailyTaskInfo> thisDailyTaskInfo { get; private set; }

    /// <summary>
    /// Set only at the end of InitializeAllDailyInfo.
    /// </summary>
    public bool IsTaskDataLoaded
    { get; private set; }

    /// <summary>
    /// GiveLifeTimes, ReceiveLifeTimes and ShareTimes feed main tasks 4, 5 and 13, and they are
    /// saved inside the main-task key.
    /// </summary>
    public int GiveLifeTimes
    { get; private set; }

    public int ReceiveLifeTimes
    { get; private set; }

    public int ShareTimes
    { get; private set; }


    /// <summary>
    /// Seconds accumulated toward the next half-second poll in Update.
    /// </summary>
    float t;

    public static TaskManager SharedInstance 
    {
        get {
            // Looks for a scene object named "TaskManager"; if none exists, Find returns null and
            // GetComponent throws.
            if (instance == null)
            {
                instance = GameObject.Find("TaskManager").GetComponent<TaskManager>();
            }

            return instance; 
        }
    }

    /// <summary>
    /// Creates the lists in Awake so they exist before any Start method in the scene runs.
    /// </summary>
    void Awake()
    {
        this.AllTaskInfo = new List<TaskInfo>();
        this.AllDailyTaskInfo = new List<DailyTaskInfo>();
        this.thisDailyTaskInfo = new List<DailyTaskInfo>();
    }

	void Start () 
    {
        TreasureBoxManager.SharedInstance. OpenSilverChestEvent += new TreasureBoxManager.OpenChestEventHandler(this.SetChestDailyTask);
        // A five-gold purchase counts as five steps of daily task 3.
        PurchaseManager.SharedInstance.BuyFiveGoldEvent += () =>
            {
                for (int i = 0; i < 5; i++)
                {
                    this.SetSwapDailyTask();
                }
            };

        PurchaseManager.SharedInstance.BuyGoldEvent += this.SetSwapDailyTask;
        
        // Each time-related server event rerolls the daily set, but only when ServerManager
        // reports a new day.
        ServerManager.SharedInstance.TimeRelatedEvent += RefreshDailyTask;

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (UserManager.SharedInstance.hasLogin)
        {
            t += Time.deltaTime;

            if (t > 0.5f)
            {
                // Resetting to 0 drops the fraction over 0.5 s, so polls happen at slightly more
                // than half-second intervals.
                t = 0;
                GetMainValue();
            }
        }
	}

    /////主线任务初始化
    public void InitializeAllTaskInfo()
    {

        AssetBundle _assetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset txt = (TextAsset)_assetBundle.LoadAsset(DataPath.MainTaskInfoPath, typeof(TextAsset));
        string[] temptextbuffer = FileHelper.ReadTextByRow(txt);

        // Starts at 1 to skip the header row. Rows are split on plain commas, so a comma inside a
        // name or description shifts every later column.
        for (int i = 1; i < temptextbuffer.Length; i++)
        {
            string _rowdatastring = temptextbuffer[i];

            string[] _strings = _rowdatastring.Split(',');

            // Columns: id, name, description, type, level, target (column 5 is stored as the
            // target), reward-1 amount, reward-1 type, reward-1 id, reward-2 amount, reward-2
            // type, reward-2 id.
            int _taskid = FileHelper.ParseInt(_strings[0]);
            string _cname = _strings[1];
            string _cdescribe = _strings[2];
            TaskType _tasktype = (TaskType)System.Enum.Parse(typeof(TaskType), _strings[3]);
            int _currentlevel = FileHelper.ParseInt(_strings[4]);
            double _currentvalue = FileHelper.ParseDouble(_strings[5]);
            int _currentreward = FileHelper.ParseInt(_strings[6]);
            RewardType _rewardtype1=(RewardType)System.Enum.Parse(typeof(RewardType), _strings[7]);
            int  _rewardid1= FileHelper.ParseInt(_strings[8]);
            int _rewardnum2 = FileHelper.ParseInt(_strings[9]);
            RewardType _rewardtype2=(RewardType)System.Enum.Parse(typeof(RewardType), _strings[10]);
            int  _rewardid2= FileHelper.ParseInt(_strings[11]);
           
            AddTaskList(_taskid, _cname, _cdescribe, _tasktype,_currentlevel, _currentvalue,_currentreward,_rewardtype1,_rewardid1,_rewardnum2,_rewardtype2,_rewardid2);
        }

        // Initial display order equals list order.
        for (int i = 0; i < AllTaskInfo.Count; i++)
        {
            this.AllTaskInfo[i].SetPosition(i);
        }
       
    }

    private void AddTaskList(int taskid, string cname, string cdescribe,TaskType tasktype, int currentlevel, double currentvalue,int currentreward,RewardType rewardtype1,int rewardid1,int rewardnum2,RewardType rewardtype2,int rewardid2)
    {
        // Rows must be grouped by task ID, counting up from 0 without gaps. An ID equal to Count
        // starts a new task, and a lower ID appends a level to an existing one; for example, IDs
        // 0, 0, 1 give task 0 two levels and task 1 one level. A gap would store a task at an
        // index that differs from its ID.
        if (this.AllTaskInfo.Count <= taskid)
        {
            var tempstring = new List<string>();
            var tempcstring = new List<string>();
            var tempvalue = new List<double>();
            var temprewards = new List<RewardInfo>();
            var temprewards2 = new List<RewardInfo>();
            tempstring.Add(cname);
            tempcstring.Add(cdescribe);
            tempvalue.Add(currentvalue);
            // RewardInfo takes (type, id, amount), so the amount column read before the type goes
            // last here.
            RewardInfo thereward = new RewardInfo(rewardtype1, rewardid1,currentreward);
            temprewards.Add(thereward);
            RewardInfo thereward2 = new RewardInfo(rewardtype2, rewardid2, rewardnum2);
            temprewards2.Add(thereward2);
           

            TaskInfo _taskinfo = new TaskInfo(taskid, currentlevel, tasktype, tempvalue, temprewards, tempstring,tempcstring,temprewards2);

            this.AllTaskInfo.Add(_taskinfo);

        }
        else if (this.AllTaskInfo.Count > taskid)
        {
            this.AllTaskInfo[taskid].TaskName.Add(cname);
            this.AllTaskInfo[taskid].TaskDescribe.Add(cdescribe);
            this.AllTaskInfo[taskid].TargetValue.Add(currentvalue);
            RewardInfo thereward=new RewardInfo(rewardtype1,rewardid1, currentreward);
            RewardInfo thereward2 = new RewardInfo(rewardtype2, rewardid2, rewardnum2);
            this.AllTaskInfo[taskid].Reward.Add(thereward);
            this.AllTaskInfo[taskid].Reward2.Add(thereward2);
        }
    }

    /////主线任务存档
    public string BuildSaveKey()
    {
        string tempstring = string.Empty;

        foreach (TaskInfo _taskinfo in this.AllTaskInfo)
        {
            tempstring += _taskinfo.BuildSaveKey() + ",";
        }
        
        // The life-gift block is always the final element, for example "t0,t1,3#1#0", and
        // ResolveKey relies on that position.
        tempstring += BuildLifeGiftSaveKey();

        return tempstring;
    }

    public void ResolveKey(string key)
    {
        // An empty key, meaning no save yet, keeps the loaded defaults.
        if (key == string.Empty)
        {
            return;
        }
        string[] _strings = key.Split(',');

        // Restores every element but the last into the task with the same index. A save with more
        // tasks than AllTaskInfo throws; tasks beyond the save keep their current state.
        for (int i = 0; i < _strings.Length-1; i++)
        {
            this.AllTaskInfo[i].ResolveKey(_strings[i]);
        }

        // The switch has only a default, so the last element is always parsed as the life-gift
        // counters.
        switch (_strings[_strings.Length-1])
        {
            default:
                ResolveLifeGiftKey(_strings[_strings.Length-1]);
                break;
        }      
    }


    ////日常任务存档
    public string BuildDailyTaskSaveKey()
    {
        string tempstring = string.Empty;

        foreach (DailyTaskInfo _taskinfo in thisDailyTaskInfo)
        {
            tempstring += _taskinfo.BuildSaveKey() + ",";
        }

        // Removes the trailing comma. This needs at least one daily task, since with none Length -
        // 1 is -1 and Substring throws.
        return tempstring.Substring(0, tempstring.Length - 1);
    }

    public void ResolveDailyTaskSaveKey(string key)
    {

        // Each entry is first resolved into the current slot to read its TaskID. The slot is then
        // replaced with a fresh copy of template TaskID - 1, and the entry is resolved again so
        // the saved progress sits on template data. The save may hold at most as many entries as
        // thisDailyTaskInfo.
        string[] _strings = key.Split(',');

        for (int i = 0; i < _strings.Length; i++)
        {
            thisDailyTaskInfo[i].ResolveKey(_strings[i]);
            DailyTaskInfo _dailytask = SharedInstance.AllDailyTaskInfo[thisDailyTaskInfo[i].TaskID - 1].Copy();
            thisDailyTaskInfo[i] = _dailytask;
            thisDailyTaskInfo[i].ResolveKey(_strings[i]);
        }
    }


    /////生命赠送活动存档
    public string BuildLifeGiftSaveKey()
    {
        string tempstring = string.Empty;
        // For example, 3 gifts given, 1 received and 0 shares gives "3#1#0".
        tempstring += GiveLifeTimes.ToString() + "#" + ReceiveLifeTimes.ToString()+"#" + ShareTimes.ToString() ;

        return tempstring;
    }


    public void ResolveLifeGiftKey(string key)
    {
        // Expects the three fields in BuildLifeGiftSaveKey's order.
        string[] _strings = key.Split('#');

        this.GiveLifeTimes =   FileHelper.ParseInt(_strings[0]);
        this.ReceiveLifeTimes = FileHelper.ParseInt(_strings[1]);
        ShareTimes = FileHelper.ParseInt(_strings[2]);
    }
    

    ///////日常任务初始化
    public void InitializeAllDailyInfo()
    {

        AssetBundle _assetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset txt = (TextAsset)_assetBundle.LoadAsset(DataPath.DailyTaskInfoPath, typeof(TextAsset));
        string[] temptextbuffer = FileHelper.ReadTextByRow(txt);
  
        for (int i = 1; i < temptextbuffer.Length; i++)
        {
            string _rowdatastring = temptextbuffer[i];

            string[] _strings = _rowdatastring.Split(',');

            // Columns after the header: id, name, description, reward-1 type, reward-1 amount,
            // reward-2 type, reward-2 amount, target.
            int _taskid = FileHelper.ParseInt(_strings[0]);
            string _cname = _strings[1];
            string _cdescribe = _strings[2];
            RewardType _rewardtype1 = (RewardType)System.Enum.Parse(typeof(RewardType), _strings[3]);

            double _rewardnum = FileHelper.ParseDouble(_strings[4]);

            RewardType _rewardtype2 = (RewardType)System.Enum.Parse(typeof(RewardType), _strings[5]);

            double _rewardnum2 = FileHelper.ParseDouble(_strings[6]);
            double _targetvalue = FileHelper.ParseDouble(_strings[7]);


            DailyTaskInfo _dailytaskinfo = new DailyTaskInfo(_taskid, _targetvalue, _rewardtype1, _rewardnum, _rewardtype2, _rewardnum2, _cname, _cdescribe);
            this.AllDailyTaskInfo.Add(_dailytaskinfo);

        }
        // Rolls the first daily set from the freshly loaded templates before marking the data as
        // loaded.
        ReSetDailyTask();
  
        this.IsTaskDataLoaded = true;
    }


    public void StartTask(int taskID)
    {
        if (AllTaskInfo[taskID].isstarted == true)
        {
            return;
        }
        else
        {
            AllTaskInfo[taskID].isstarted = true;
        }
    }

    /// <summary>
    /// Takes a main-list index and does not check isCompleted itself. Below the last level it pays,
    /// shows the two reward texts 0.8 s apart, raises the level and saves. On the last level it
    /// pays, marks the task received, shows the texts 1.3 s apart and moves the task to the end of
    /// the display order.
    /// </summary>
    public void ReceiveTask(int taskID)
    {
        if (this.AllTaskInfo[taskID].CurrentLevel< this.AllTaskInfo[taskID].MaxLevel-1)
        {
            this.AllTaskInfo[taskID].GetReward();
            for (int i = 0; i < this.AllTaskInfo[taskID].CurrentRewardValue.Length; i++)
            {
                if (this.AllTaskInfo[taskID].CurrentRewardValue[i].ThisRewardType != RewardType.Null)
                {
                    // Rewards of type Null are skipped. The texts are started before the level
                    // changes, so they show the level that was just paid.
                    StartCoroutine(MainTaskUIManager.SharedInstance.ShowRewardText(this.AllTaskInfo[taskID].CurrentRewardValue[i], 0.8f *i));
                }

            }

            this.AllTaskInfo[taskID].CurrentLevel++;
            MainTaskUIManager.SharedInstance.RefreshTask();
            ServerDataManager.SharedInstance.SaveGameData();
            MainTaskUIManager.SharedInstance.MovetoAvailableTask();         
        }

        else if (this.AllTaskInfo[taskID].CurrentLevel == this.AllTaskInfo[taskID].MaxLevel-1)
        {

            this.AllTaskInfo[taskID].GetReward();
            this.AllTaskInfo[taskID].ReceiveTask();

            for (int i = 0; i < this.AllTaskInfo[taskID].CurrentRewardValue.Length; i++)
            {
                if (this.AllTaskInfo[taskID].CurrentRewardValue[i].ThisRewardType != RewardType.Null)
                {
                    StartCoroutine(MainTaskUIManager.SharedInstance.ShowRewardText(this.AllTaskInfo[taskID].CurrentRewardValue[i], 1.3f *i));
                }

            }
            // FinishTask refreshes the UI itself, so this branch has no separate RefreshTask call.
            FinishTask(taskID);

            ServerDataManager.SharedInstance.SaveGameData();
            MainTaskUIManager.SharedInstance.MovetoAvailableTask();


        }


    }

    /// <summary>
    /// Moves a finished task to the last display slot and shifts every later slot up by one. For
    /// example, with slots 0–4, finishing the task in slot 1 turns slots 2, 3 and 4 into 1, 2 and
    /// 3, and the finished task takes slot 4. If the task is already last, only the UI refreshes.
    /// </summary>
    void FinishTask(int taskID)
    {
        if (this.AllTaskInfo[taskID].PositionID < this.AllTaskInfo.Count-1)
        {
            for (int i = 0; i < this.AllTaskInfo.Count; i++)
            {
                if (this.AllTaskInfo[i].PositionID > this.AllTaskInfo[taskID].PositionID)
                {
                    this.AllTaskInfo[i].SetPosition(this.AllTaskInfo[i].PositionID - 1);
                }
            }

            this.AllTaskInfo[taskID].SetPosition(this.AllTaskInfo.Count - 1);
        }
        MainTaskUIManager.SharedInstance.RefreshTask();
    }

    /// <summary>
    /// Main task indexes 0–14 are hard-wired to these statistics, so AllTaskInfo needs at least 15
    /// tasks. Slot 1 uses CurrentStage - 1.
    /// </summary>
    void GetMainValue()
    {

        SetTaskCurrentValue(User.Me.CurrentLevel,0);

        SetTaskCurrentValue(StageManager.SharedInstance.CurrentStage-1, 1);
        SetTaskCurrentValue(StageManager.SharedInstance.TotalStars, 2);
        SetTaskCurrentValue(SumFight(), 3);
        SetTaskCurrentValue(GiveLifeTimes, 4);
        SetTaskCurrentValue(ReceiveLifeTimes, 5);
        // The minus 1 on the hero count leaves one entry out of the count.
        SetTaskCurrentValue(HeroManager.SharedInstance.GetSortedHeroList(false).Count-1, 6);
        SetTaskCurrentValue(User.Me.EndlessModeHighScore, 7);
        SetTaskCurrentValue(User.Me.TotalMonsterKill, 8);
        SetTaskCurrentValue(PetManager.SharedInstance.UnlockedPetNumber,9);
        SetTaskCurrentValue(ArtifactManager.SharedInstance.UnlockedArtifactNumber, 10);
        SetTaskCurrentValue(FriendsManager.SharedInstance.MyFriendList.Count, 11);
        SetTaskCurrentValue(DailyRegesterManager.SharedInstance.GetRewardDay, 12);
        SetTaskCurrentValue(ShareTimes, 13);
        SetTaskCurrentValue(User.Me.EndlessModeHighRank, 14);
    
    }

    /// <summary>
    /// True if any main task has met its target but has not received its final reward.
    /// </summary>
    public bool ShowCompletedMainTask()
    {
        bool available = false;

        foreach (TaskInfo _taskinfo in this.AllTaskInfo)
        {
            if (_taskinfo.isCompleted && !_taskinfo.isfinished)
            {
                available = true;
            }
        }
        return available;
    }

    /// <summary>
    /// Returns the PositionID of the first such task in list order, which is not necessarily the
    /// smallest slot. With none it returns 0, which cannot be told apart from slot 0.
    /// </summary>
    public int GotoAvailableMainTask()
    {
        List<int> _availableTaskPosition = new List<int>();
        for (int i = 0; i < SharedInstance.AllTaskInfo.Count; i++)
        {
            if (SharedInstance.AllTaskInfo[i].isCompleted && !SharedInstance.AllTaskInfo[i].isfinished)
            {
                _availableTaskPosition.Add(SharedInstance.AllTaskInfo[i].PositionID);
            }
        }

        if (_availableTaskPosition.Count == 0)
        {
            return 0;
        }
        else
        {
            return _availableTaskPosition[0];
        }
    }

    public void SetTaskCurrentValue(int x, int taskId)
    {
        // Once a task is finished its value is frozen; before that, each poll overwrites it.
        if ((AllTaskInfo[taskId].isstarted) && (!AllTaskInfo[taskId].isfinished))
        {
            SharedInstance.AllTaskInfo[taskId].SetcurrentValue(x);
        }
        else
        {
            return;
        }
    }

    public void SetDailyTaskCurrentValue(int x, int taskId)
    {
        // Writes to the template entry in AllDailyTaskInfo, not to today's copies in
        // thisDailyTaskInfo.
        if ((AllDailyTaskInfo[taskId].isstarted) && (!AllDailyTaskInfo[taskId].isfinished)) 
        {
            SharedInstance.AllDailyTaskInfo[taskId].SetcurrentValue(x);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 重置每日任务
    /// </summary>
    public void ReSetDailyTask()
    {
    
        // Works on copies, so removing picks below leaves the templates untouched. Each pick is
        // removed, which makes the five tasks distinct, and at least five templates are needed.
        List<DailyTaskInfo> alldailytaskinfo = new List<DailyTaskInfo>();
        for (int i = 0; i < this.AllDailyTaskInfo.Count; i++)
        {
            alldailytaskinfo.Add(AllDailyTaskInfo[i].Copy());
        }

        thisDailyTaskInfo = new List<DailyTaskInfo>();
        if (this.thisDailyTaskInfo.Count != 0)
            this.thisDailyTaskInfo.Clear();

        for (int j = 0; j < 5; j++)
        {
            // Random.Range with ints excludes the maximum, so the index always falls within the
            // remaining list.
            int _tempint = Random.Range(0, alldailytaskinfo.Count);
            DailyTaskInfo _tempdailytaskinfo = alldailytaskinfo[_tempint].Copy();
            // Slots follow pick order, 0 to 4.
            _tempdailytaskinfo.SetPositionID(j);
            this.thisDailyTaskInfo.Add(_tempdailytaskinfo);
            alldailytaskinfo.Remove(alldailytaskinfo[_tempint]);
        }

        foreach (DailyTaskInfo _dailytask in this.thisDailyTaskInfo)
        {
            _dailytask.isstarted = true;
        }
           
    }

    /// <summary>
    /// Moves the given task to slot 0. Entries above its slot each shift down by one as new
    /// DailyTaskInfo objects that carry the value and flags over. For example, for slot 3, slots 2,
    /// 1 and 0 are rebuilt into 3, 2 and 1, and then all slots are renumbered. The argument's
    /// PositionID must match its actual index, because that slot is the one overwritten.
    /// </summary>
    public void DailyTaskComplete (DailyTaskInfo thedailytaskinfo)
    {

        // Keeps a reference to the object, which still holds its values after the loop overwrites
        // its list slot.
        DailyTaskInfo tempdailytaskinfo = thedailytaskinfo;

        for (int i = thedailytaskinfo.PositionID - 1; i >= 0; i--)
        {
            DailyTaskInfo _temp= thisDailyTaskInfo[i];
            thisDailyTaskInfo[i + 1] = new DailyTaskInfo(_temp.TaskID,_temp.TargetValue,_temp.Rewardtype1,_temp.RewardNum,_temp.Rewardtype2,_temp.RewardNum2,_temp.TaskName,_temp.TaskDescribe);
            thisDailyTaskInfo[i + 1].SetcurrentValue(_temp.CurrentValue);
            thisDailyTaskInfo[i + 1].isfinished = _temp.isfinished;
            thisDailyTaskInfo[i + 1].isstarted = _temp.isstarted;
        }
        thisDailyTaskInfo[0] = new DailyTaskInfo(tempdailytaskinfo.TaskID, tempdailytaskinfo.TargetValue, tempdailytaskinfo.Rewardtype1, tempdailytaskinfo.RewardNum, tempdailytaskinfo.Rewardtype2, tempdailytaskinfo.RewardNum2, tempdailytaskinfo.TaskName, tempdailytaskinfo.TaskDescribe);
        thisDailyTaskInfo[0].SetcurrentValue(tempdailytaskinfo.CurrentValue);
        thisDailyTaskInfo[0].isfinished = tempdailytaskinfo.isfinished;
        thisDailyTaskInfo[0].isstarted = tempdailytaskinfo.isstarted;

        for (int i = 0; i < thisDailyTaskInfo.Count; i++)
        {
            thisDailyTaskInfo[i].SetPositionID(i);
        }

    }

    public void RefreshDailyTask()
    {
        if (ServerManager.SharedInstance.IsAnotherDay)
        {
            ReSetDailyTask();
        }
    }


    /// <summary>
    /// Takes a list index. It pays, marks the task finished and no longer started, then moves it to
    /// the end of the list and renumbers slots, so the index now points at a different task.
    /// </summary>
    public void ReceiveDailyTask(int dailytaskID)
    {
        thisDailyTaskInfo[dailytaskID].GetReward();
        thisDailyTaskInfo[dailytaskID].isfinished = true;
        thisDailyTaskInfo[dailytaskID].isstarted = false;

        // Display-only rewards with id 1 and the amount truncated to int.
        RewardInfo _therewards = new RewardInfo(thisDailyTaskInfo[dailytaskID].Rewardtype1, 1, (int)thisDailyTaskInfo[dailytaskID].RewardNum);
        RewardInfo _therewards2 = new RewardInfo(thisDailyTaskInfo[dailytaskID].Rewardtype2, 1, (int)thisDailyTaskInfo[dailytaskID].RewardNum2);


        DailyTaskInfo _tempdaily = thisDailyTaskInfo[dailytaskID];
        thisDailyTaskInfo.Remove(thisDailyTaskInfo[dailytaskID]);
        thisDailyTaskInfo.Add(_tempdaily);
            
            for (int i = 0; i < thisDailyTaskInfo.Count; i++)
            {
            thisDailyTaskInfo[i].SetPositionID(i);
            }

        DailyTaskUIManager.SharedInstance.RefreshDailyTask();
        ServerDataManager.SharedInstance.SaveGameData();
 
        StartCoroutine(DailyTaskUIManager.SharedInstance.ShowRewardText(_therewards, 0 ));
        StartCoroutine(DailyTaskUIManager.SharedInstance.ShowRewardText(_therewards2, 1.3f ));


    }

    public bool ShowCompletedDailyTask()
    {
        // Returns false until the "Task" tutorial is finished, or while a tutorial is active whose
        // element 1 has the tag "Task".
        if (TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Task") || (TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Task"))
        {
            bool available = false;

            foreach (DailyTaskInfo _taskinfo in this.thisDailyTaskInfo)
            {
                if (_taskinfo.isCompleted && !_taskinfo.isfinished)
                {
                    available = true;
                }
            }
            return available;
        }
        else 
        {
            return false;
        }
    }

    /// <summary>
    /// Like GotoAvailableMainTask: returns the first available PositionID in list order, or 0 when
    /// none is available.
    /// </summary>
    public int GetAvailableDailyTask()
    {
        List<int> _availableTaskPosition = new List<int>();
        for (int i = 0; i < SharedInstance.thisDailyTaskInfo.Count; i++)
        {
            if (SharedInstance.thisDailyTaskInfo[i].isCompleted && !SharedInstance.thisDailyTaskInfo[i].isfinished)
            {
                _availableTaskPosition.Add(thisDailyTaskInfo[i].PositionID);
            }
        }

        if (_availableTaskPosition.Count == 0)
        {
            return 0;
        }
        else
        {
            return _availableTaskPosition[0];
        }
    }

    int SumFight()
    {
        int tempfight = 0;
        List<HeroInfo> _heroInfos = HeroManager.SharedInstance.GetSortedHeroList(false);

        for (int i = 0; i < _heroInfos.Count; i++)
        {
            // Truncates each hero's power before adding, e.g. 10.7 + 5.9 gives 10 + 5 = 15.
            tempfight += (int)_heroInfos[i].CurrentPower;
        }

        return tempfight;
    }

    /// <summary>
    /// Main task 4 picks up the new count on the next poll, while daily task 8 is stepped at once.
    /// </summary>
    public void GivelifeOnce()
    {
        GiveLifeTimes++;
        SetHealthDailyTask();
        ServerDataManager.SharedInstance.SaveGameData();
    }

    /// <summary>
    /// Unlike the other two counters, this one steps no daily task.
    /// </summary>
    public void ReceiveLifeOnce()
    {
        ReceiveLifeTimes++;
        ServerDataManager.SharedInstance.SaveGameData();
    }

    public void ShareOnce()
    {
        ShareTimes++;
        SetShareDailyTask();
        ServerDataManager.SharedInstance.SaveGameData();
    }

    /// <summary>
    /// Matches by TaskID, not slot, and steps every current daily task with that ID.
    /// </summary>
    public void SetDailyTaskValue(int taskid)
    {
        // A copy: completing a quest (DailyTaskComplete) rebuilds the list's entries while this loops.
        foreach (DailyTaskInfo _taskinfo in thisDailyTaskInfo.ToArray())
        {
            if(taskid == _taskinfo.TaskID)
            {
                _taskinfo.AddDailyTaskValue();
            }
        }
    }

    public void SetFightDailyTask()
    {
        // Each activity below maps to a fixed daily TaskID from 1 to 10.
        SetDailyTaskValue(1);
    }
    public void SetEndlessDailyTask()
    {
        SetDailyTaskValue(2);
    }
    public void SetSwapDailyTask()
    {
        SetDailyTaskValue(3);
    }
    void SetChestDailyTask()
    {  
        SetDailyTaskValue(4);
    }
    public void SetPetDailyTask()
    {
        SetDailyTaskValue(5);
    }
    public void SetPurChaseDailyTask()
    {
        SetDailyTaskValue(6);
    }
    public void SetStrengthenDailyTask()
    {
        SetDailyTaskValue(7);
    }
    public void SetHealthDailyTask()
    {
        SetDailyTaskValue(8);
    }
    public void SetHeroDailyTask()
    {
        SetDailyTaskValue(9);
    }
    public void SetShareDailyTask()
    {
        SetDailyTaskValue(10);
    }
}
