/*
 * Runs three time-limited activities from one scene object: a purchasable fund that pays out by
 * day, a sum-up activity whose tasks track PurchaseManager's CostTotalNum, and a life-to-diamond
 * swap that turns used lives into claimable diamonds up to a cap. InitializeSuperActivity loads
 * each activity's dates, texts and tasks from text assets in the text.data bundle. GetServerKey
 * fills ActivityHandler from a Kii bucket, and an activity counts as on only when its name is in
 * that list and the server time has not passed its end date. Save keys turn each activity's
 * progress into comma strings, and DetectiveAnotherDay advances or resets daily state when the
 * server reports a new day.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using KiiCorp.Cloud.Storage;

public class SuperActivityManager : MonoBehaviour
{
    #region Common
    /// <summary>
    /// Activity names downloaded by GetServerKey. The list stays empty until that callback runs, so
    /// every handler check returns false before then.
    /// </summary>
    public List<string> ActivityHandler { get; private set; }
    public bool IsActivityHandlerDownLoaded { get; private set; }
    private static SuperActivityManager instance;
    public static SuperActivityManager SharedInstance
    {
        get
        {
            // Resolved lazily on first access, which requires a scene object named ActivityManager
            // that carries this component.
            if (instance == null)
            {
                instance = GameObject.Find("ActivityManager").GetComponent<SuperActivityManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// ReceiveEvent, PurchaseFundEvent and SumupReceiveEvent are raised after a fund claim, a fund
    /// purchase and a sum-up claim respectively, each after a null check.
    /// </summary>
    public Action ReceiveEvent;
    public Action PurchaseFundEvent;
    public Action SumupReceiveEvent;
    public Action LifeToDiamondEvent;
    #endregion

    #region Fund
    public List<FundInfo> TheFundList{get;private set;}
    public bool IsFundLoaded { get; private set; }

    /// <summary>
    /// Fund day counter: 0 while not running, 1 right after purchase, then one more per new day up
    /// to TheFundList.Count. Every fund task receives it as its current value.
    /// </summary>
    public double AvailableDay { get; private set; }

    public DateTime FundStartDate { get; private set; }
    public DateTime FundEndDate { get; private set; }
    public string FundDescribe { get; private set; }
    public string FundName { get; private set; }

    public bool IsFundPurchased { get; private set; }
    public double FundPrice { get; private set; }



    /// <summary>
    /// Row 1 of the asset holds '#'-separated start, end, description, name and price. Each row
    /// from 2 onward defines one fund day as day,gold,multiple, and row 0 is never read. Awake must
    /// have created TheFundList first.
    /// </summary>
    void InitialFund()
    {
        AssetBundle at = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset text = at.LoadAsset(DataPath.DevelopFund, typeof(TextAsset)) as TextAsset;

        var assenetsstring = FileHelper.ReadTextByRow(text);
        string[] actinfo = assenetsstring[1].Split('#');
        FundStartDate = DateTime.Parse(actinfo[0]);
        FundEndDate = DateTime.Parse(actinfo[1]);
        FundDescribe = actinfo[2];
        FundName = actinfo[3];
        FundPrice = FileHelper.ParseDouble(actinfo[4]);

        for (int i = 2; i < assenetsstring.Length;i++)
        {
            string proinfo = assenetsstring[i];
            string[] value = proinfo.Split(',');
            //day,gold,multiple

            int day = FileHelper.ParseInt(value[0]);
            double gold = FileHelper.ParseDouble(value[1]);
            double multiple = FileHelper.ParseDouble(value[2]);

            // Each day becomes a FundInfo with the DIAMOND type, a 1 and the multiple truncated to
            // int. List order follows row order, which the id - 1 indexing in GetFunReward and the
            // save-key order both rely on.
            FundInfo thisinfo = new FundInfo(day, gold,RewardType.DIAMOND,1,(int)multiple);
            TheFundList.Add(thisinfo);          
        }
        // Past the end date, all fund progress is cleared at load time.
        if (!IsInDateTime())
        {
            AvailableDay = 0;
            IsFundPurchased = false;
            for (int i = 0; i < TheFundList.Count; i++)
            {
                TheFundList[i].ResetIsreceived();
            }
        }
        IsFundLoaded = true;
    }

    public void SetFundValue(double i)
    {
        foreach (FundInfo info in TheFundList)
        {
            info.SetCurrentValue(i);
        }
    }

    /// <summary>
    /// id is one-based, so id 1 claims TheFundList[0]. The claim is saved right after listeners
    /// run.
    /// </summary>
    public void GetFunReward(int id)
    {
        TheFundList[id - 1].Receive();
        if (ReceiveEvent != null)
        {
            ReceiveEvent();
        }
        ServerDataManager.SharedInstance.SaveGameData();
    }

    public void PurchaseFund()
    {
        // The price is checked against CurrentDiamond before spending. On success AvailableDay
        // becomes 1 and every fund task gets current value 1.
        if (User.Me.CurrentDiamond >= FundPrice)
        {
            User.Me.SpendDiamond(FundPrice);
            DataAnalysisManager.SharedInstance.OnUseDiamond(FundPrice,"购买成长基金");
            IsFundPurchased = true;
            AvailableDay = 1;
      
            SetFundValue(AvailableDay);
            if (PurchaseFundEvent != null)
            {
                PurchaseFundEvent();
            }
            ServerDataManager.SharedInstance.SaveGameData();
        }

        else
        {
            MessageBox.SharedInstance.ShowShortMessage("钻石不足！");
        }
    }

    /// <summary>
    /// True when the fund is bought and at least one task is complete but not yet received.
    /// IsSuperAvailable combines this with IsFundActivityOn.
    /// </summary>
    public bool IsFundAvailable()
    {
        bool thebool = false;
        if (IsFundPurchased)
        {
            foreach (FundInfo info in TheFundList)
            {
                if (info.IsComplete && !info.IsReceived)
                {
                    thebool = true;
                }
            }
        }
        return thebool;
    }

    /// <summary>
    /// The format is the purchased flag, then AvailableDay, then one key per fund task in list
    /// order, e.g. "True,3,k1,k2". After the end date it saves an empty string.
    /// </summary>
    public string BuildFundSaveKey()
    {
        if (IsInDateTime())
        {
            string key = string.Empty;

            key += IsFundPurchased.ToString() + "," + AvailableDay.ToString();

            for (int i = 0; i < TheFundList.Count; i++)
            {
                key += "," + TheFundList[i].BuildSaveKey();
            }
            return key;
        }
        return string.Empty;
    }

    /// <summary>
    /// Reads the layout BuildFundSaveKey writes. Entries 0 and 1 are the flag and the day, and
    /// entry i from 2 onward goes to task i - 2, which also gets AvailableDay as its current value.
    /// InitialFund must have filled TheFundList with at least as many tasks as the key holds.
    /// </summary>
    public void ResolveFundSaveKey(string key)
    {
        if (IsInDateTime())
        {
            if (key == string.Empty)
            {
                return;
            }

            string[] array = key.Split(',');
            IsFundPurchased = bool.Parse(array[0]);
            AvailableDay = FileHelper.ParseInt(array[1]);

            for (int i = 2; i < array.Length;i++)
            {
                TheFundList[i - 2].ResolveSaveKey(array[i]);
                TheFundList[i - 2].SetCurrentValue(AvailableDay);
            }
        }
        else
        { }
    }
    /// <summary>
    /// The fund shows while in date if it is not bought yet, or bought with AvailableDay above 0. A
    /// bought fund whose cycle has reset to day 0 is hidden.
    /// </summary>
    public bool GetFundActivity()
    {
        bool thebool = false;
        if (IsInDateTime() && (!IsFundPurchased || (IsFundPurchased && AvailableDay > 0)))
        {
            thebool = true;
        }

        return thebool;
    }

    private bool AllFundReceived()
    {
        bool thebool = true;
        foreach (FundInfo info in TheFundList)
        {
            if (!info.IsReceived)
            {
                thebool = false;
            }
        }
        return thebool;
    }

    /// <summary>
    /// Compares only against FundEndDate, inclusive.
    /// </summary>
    public bool IsInDateTime()
    {
        return (ServerManager.SharedInstance.CurrentServerTime <= FundEndDate);
    }
    #endregion

    #region SumUp
    public List<SumupInfo> TheSumUpList { get; private set; }
    public bool IsSumUpLoaded { get; private set; }

    public DateTime SumStartDate { get; private set; }
    public DateTime SumEndDate { get; private set; }
    public string SumDescribe { get; private set; }
    public string SumName { get; private set; }

    

    /// <summary>
    /// Uses the same header as the fund but without a price. Each later row adds one reward to a
    /// task: a row whose ID is already in the list adds to that task, and a new ID appends a task.
    /// IDs must therefore run 1, 2, 3 in order. With one task loaded, a row with ID 1 adds to it
    /// and a row with ID 2 appends the second.
    /// </summary>
    void InitialSumup()
    {
        AssetBundle at = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset text = at.LoadAsset(DataPath.DiamondSumUp, typeof(TextAsset)) as TextAsset;
        var assenetsstring = FileHelper.ReadTextByRow(text);

        string[] actinfo = assenetsstring[1].Split('#');
        SumStartDate = DateTime.Parse(actinfo[0]);
        SumEndDate = DateTime.Parse(actinfo[1]);
        SumDescribe = actinfo[2];
        SumName = actinfo[3];

        for (int i = 2; i < assenetsstring.Length;i++)
        {
            string info = assenetsstring[i];
            string[] value = info.Split(',');
            //ID,TaskName,Value,RewardType,ID,Num
            int activityID = FileHelper.ParseInt(value[0]);
            string taskname = value[1];
            // Enum.Parse needs the exact RewardType member name and throws on any other text.
            RewardType thetype= (RewardType)Enum.Parse(typeof(RewardType), value[3]);
            int rewardid = FileHelper.ParseInt(value[4]);
            int rewardnum = FileHelper.ParseInt(value[5]);
            // Only the first row of an ID supplies the task's target value and name. Later rows
            // for that ID contribute just their reward.
            double value_ = FileHelper.ParseDouble(value[2]);

            RewardInfo thereward = new RewardInfo(thetype,rewardid,rewardnum);
            if (activityID <= TheSumUpList.Count)
            {
                TheSumUpList[activityID-1].RewardList.Add(thereward);
            }
            else
            {
                List<RewardInfo> list = new List<RewardInfo>();
                list.Add(thereward);
                SumupInfo sumupinfo = new SumupInfo(activityID, value_, list, taskname);
                TheSumUpList.Add(sumupinfo);
            }
        }
    }

    public void GetSumUpReward(int activityID)
    {
        TheSumUpList[activityID - 1].Receive();
        if (SumupReceiveEvent!=null)
        {
            SumupReceiveEvent();
        }
        ServerDataManager.SharedInstance.SaveGameData();
    }

    /// <summary>
    /// Sets every sum-up task's current value to PurchaseManager's CostTotalNum. Start hooks this
    /// to purchase and month-card events.
    /// </summary>
    public void SetSumUpValue()
    {
        foreach(SumupInfo info in TheSumUpList)
        {
            info.SetCurrentValue(PurchaseManager.SharedInstance.CostTotalNum);
        }
    }

    public bool IsSumUpAvailable()
    {
        bool thebool = false;
        foreach(SumupInfo info in TheSumUpList)
        {
            if (info.IsComplete && !info.IsReceived)
            {
                thebool = true;
            }
        }

        return thebool;
    }

    public bool IsSumUpinData()
    {
        return (ServerManager.SharedInstance.CurrentServerTime <= SumEndDate);
    }

    public bool IsSumUpallreceived()
    {
        bool thebool = true;
        foreach (SumupInfo info in TheSumUpList)
        {
            if (!info.IsReceived)
            {
                thebool = false;
            }
        }
        return thebool;
    }

    public bool IsSumUpInHandler()
    {
        bool thebool = false;
        foreach(string str in ActivityHandler)
        {
            if (str == "DiamondSumUp")
            {
                thebool = true;
            }
        }
        return thebool;
    }

    /// <summary>
    /// On while in date, named in ActivityHandler and with at least one task not yet received. Once
    /// every task is received, the activity turns off.
    /// </summary>
    public bool IsSumUpOn()
    {
        return (!IsSumUpallreceived() && IsSumUpInHandler() && IsSumUpinData());
    }

    /// <summary>
    /// Joins each task's key behind a comma, then strips the leading comma, so with two tasks
    /// ",a,b" becomes "a,b".
    /// </summary>
    public string BuildSumupSaveKey()
    {
        if (IsSumUpinData())
        {
            string key = string.Empty;
            for(int i = 0; i < TheSumUpList.Count;i++)
            {
                key += "," + TheSumUpList[i].BuildSaveKey();
            }

            key = key.Substring(1, key.Length - 1);
            return key;
        }
        return string.Empty;
    }

    public void ResolveSumupSaveKey(string key)
    {
        if (IsSumUpinData())
        {
            if (key == string.Empty)
            {
                return;
            }

            string[] array = key.Split(',');
            // A key with fewer entries than tasks is ignored as a whole. Extra entries beyond the
            // task count are left unread.
            if (array.Length < TheSumUpList.Count)
            {
                return;
            }

            for (int i = 0; i < TheSumUpList.Count;i++)
            {
                TheSumUpList[i].ResolveSaveKey(array[i]);
            }
        }
        else
        { }
    }
    #endregion

    #region LifeToDiamond
    public bool IsLifeToDiamondLoaded { get; private set; }
    public double LifeUpNum { get; private set; }
    
    public DateTime LifeStartDate { get; private set; }
    public DateTime LifeEndDate { get; private set; }
    public string LifeDescribe { get; private set; }
    public string LifeName { get; private set; }

    public double UsedAppleNum { get; private set; }

    public double GetDiamondNum { get; private set; }
    /// <summary>
    /// Diamonds still claimable: used lives minus diamonds already taken, or 0 after LifeEndDate.
    /// With UsedAppleNum 30 and GetDiamondNum 20, the result is 10.
    /// </summary>
    public double AvailableDiamondNum {
        get
        {
            if (IsLifeInDate()){
                return UsedAppleNum - GetDiamondNum;
            }
            return 0;
        }
    }
    void InitialLife()
    {
        AssetBundle at = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset text = at.LoadAsset(DataPath.LifeToDiamond, typeof(TextAsset)) as TextAsset;

        var assenetsstring = FileHelper.ReadTextByRow(text);
        string[] actinfo = assenetsstring[1].Split('#');
        LifeStartDate = DateTime.Parse(actinfo[0]);
        LifeEndDate = DateTime.Parse(actinfo[1]);
        LifeDescribe = actinfo[2];
        LifeName = actinfo[3];

        // The fifth header field becomes LifeUpNum, the cap on UsedAppleNum.
        LifeUpNum = FileHelper.ParseDouble(actinfo[4]);
    }

    /// <summary>
    /// Adds one used life only while the activity is on and the count is below the cap, so the
    /// count stops at LifeUpNum.
    /// </summary>
    public void GetUsedLifeNum()
    {
        if (IsLifetoDiamondOn && UsedAppleNum < LifeUpNum)
        {
            UsedAppleNum += 1;
        }
    }

    /// <summary>
    /// Adds num, then clamps to LifeUpNum: with a cap of 50, a count of 45 and num 10, the result
    /// is 50. The &lt;= test lets a count already at the cap in, and the clamp keeps it there.
    /// </summary>
    public void GetUsedLifeNum(double num)
    {
        if (IsLifetoDiamondOn && UsedAppleNum <= LifeUpNum)
        {
            UsedAppleNum += num;  	
			if(UsedAppleNum > LifeUpNum){
				UsedAppleNum = LifeUpNum;
			}
        }
    }
	
	/// <summary>
	/// The availability signal needs at least 10 claimable diamonds, while GetDiamond pays out any
	/// positive amount.
	/// </summary>
	public bool IsLifeDiamondAvailable(){
		bool thebool = false;
		if(AvailableDiamondNum >= 10){
			thebool = true;
		}
		
		return thebool;
	}

    /// <summary>
    /// Pays the whole AvailableDiamondNum at once and adds it to GetDiamondNum. The available
    /// amount then reads 0 until more lives are used. The payout is saved before the message shows.
    /// </summary>
    public void GetDiamond()
    {
        if (AvailableDiamondNum > 0 && IsLifetoDiamondOn&&UsedAppleNum <= LifeUpNum)
        {
            double diamondnum = AvailableDiamondNum;
            User.Me.AddDiamond(diamondnum);
            DataAnalysisManager.SharedInstance.OnRewardDiamond(diamondnum, "你用我送");
            GetDiamondNum += diamondnum;

            ServerDataManager.SharedInstance.SaveGameData();
            string str = "已获得" + diamondnum.ToString() + "钻石！";
            MessageBox.SharedInstance.ShowShortMessage(str);
        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("还不能领取钻石");
        }
    }

    public bool IsLifeInDate()
    {
        return (ServerManager.SharedInstance.CurrentServerTime <= LifeEndDate);
    }

    /// <summary>
    /// The format is "used,got", e.g. "30,20", and the key is empty after LifeEndDate.
    /// </summary>
    public string BuildDiamondSaveKey()
    {
        if (IsLifeInDate())
        {
            string key = string.Empty;

            key += UsedAppleNum.ToString() + "," + GetDiamondNum.ToString();
            return key;
        }
        return string.Empty;
    }

    public void ResolveLifeSaveKey(string key)
    {
        if (IsLifeInDate())
        {
            if (key == string.Empty)
            {
                return;
            }

            // str[0] is used lives and str[1] is diamonds taken. Only the taken count is clamped
            // to LifeUpNum.
            string[] str = key.Split(',');
            double num = FileHelper.ParseDouble(str[1]);
            UsedAppleNum = FileHelper.ParseDouble(str[0]);

            if (num > LifeUpNum)
            {
                num = LifeUpNum;
            }
            GetDiamondNum = num;
        }
        else
        { }
    }

    public bool IsLifeInhandler()
    {
        bool thebool = false;
        foreach(string str in ActivityHandler)
        {
            if (str == "LifeToDiamond")
            {
                thebool = true;
            }
        }
        return thebool;
    }
    #endregion

    public bool IsFundActivityOn
    {
        get
        {
            return (GetFundActivity() && IsFundActivityHandlerContains);
        }
    }

    public bool IsFundActivityHandlerContains
    {
        get
        {
            bool thebool = false;
            foreach(string str in ActivityHandler)
            {
                if (str == "DevelopFund") { thebool = true; }
            }
            return thebool;
        }
    }

    public bool IsLifetoDiamondOn
    {
        get
        {
            return (IsLifeInDate() && IsLifeInhandler());
        }
    }

    public bool IsSuperAvailable
    {
        get
        {
            bool a = IsFundAvailable();
            bool b = IsSumUpAvailable();
            bool c = IsLifeDiamondAvailable();
             
            // && binds tighter than ||, so this is true when any one activity both has something
            // to claim and is on.
            return (a && IsFundActivityOn || b && IsSumUpOn() || c && IsLifetoDiamondOn);
        }
    }
    
    /// <summary>
    /// Requires Awake to have created the lists. InitialFund and InitialSumup append to them, so a
    /// second call would duplicate tasks.
    /// </summary>
    public void InitializeSuperActivity()
    {
        InitialFund();
        InitialLife();
        InitialSumup();
    }

    /// <summary>
    /// Reads the content string of object showActivityConsole in the gameGeneralData bucket and
    /// splits it on '#' into ActivityHandler. The names arrive only inside the callback. On error
    /// the callback logs and leaves the list and the flag unchanged, and each successful call
    /// appends the names again.
    /// </summary>
    public void GetServerKey()
    {
        KiiObject obj = Kii.Bucket("gameGeneralData").NewKiiObject("showActivityConsole");
        obj.Refresh((refreshedObj, e) =>
        {
            if (e != null)
            {
                string str = "loadinfo failed : " + e.ToString();
                Debuger.Log(str);
                return;
            }
            string res = refreshedObj.GetString("content");
            string[] content = res.Split('#');

            for (int i = 0; i < content.Length;i++)
            {
                ActivityHandler.Add(content[i]);
            }

            IsActivityHandlerDownLoaded = true;
        });
    }

    void Awake()
    {
        TheFundList = new List<FundInfo>();
        TheSumUpList = new List<SumupInfo>();
        ActivityHandler = new List<string>();
    }

    void Start()
    {
        // DetectiveAnotherDay runs on each time-related event from the server manager, and any
        // purchase or month-card event refreshes sum-up progress.
        ServerManager.SharedInstance.TimeRelatedEvent += DetectiveAnotherDay;

        PurchaseManager.SharedInstance.PurchaseSuccess += SetSumUpValue;
        MonthCardManager.SharedInstance.MonthCardGetEvent += SetSumUpValue;
        MonthCardManager.SharedInstance.UltraCardGetEvent += SetSumUpValue;
        
        GetServerKey();
    }

    void Update()
    {
       
    }
    /// <summary>
    /// On a new day the life swap restarts, with both the used and taken counts back at 0.
    /// </summary>
    public void DetectiveAnotherDay()
    {
        if (ServerManager.SharedInstance.IsAnotherDay)
        {
          
            UsedAppleNum = 0;
            GetDiamondNum = 0;

            // The fund moves forward one day while AvailableDay is between 1 and Count - 1: with 7
            // tasks, day 6 becomes 7 and every task gets 7. Once the day reaches the task count,
            // all received flags clear and the day drops to 0. An unbought fund at 0 stays at 0.
            if (AvailableDay < TheFundList.Count && AvailableDay > 0)
            {
                AvailableDay += 1;
                SetFundValue(AvailableDay);
            }
            else if (AvailableDay >= TheFundList.Count)
            {
                for (int i = 0; i < TheFundList.Count;i++)
                {
                    TheFundList[i].ResetIsreceived();
                }
                AvailableDay = 0;
            }
            else { }
        }
    }
}
