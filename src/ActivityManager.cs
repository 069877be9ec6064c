/*
 * Keeps activity state gathered from cloud storage and from a bundled text table: an announcement
 * string, a downloaded binary body, an activity key, and a seven-day login reward schedule.
 * InitializeActivity builds the seven-day schedule synchronously and then starts two
 * callback-based cloud reads. Each read reports success only by setting a flag in its callback, so
 * callers poll those flags. DailyloginDay is the state shared by every reward entry: it is pushed
 * into each entry through SetCurrenValue and advanced by DetectDay on each server time event. It
 * is also saved and restored as the first section of a '#'-joined key that carries other managers'
 * sections too.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class ActivityManager : MonoBehaviour {
	private static ActivityManager instance;
	
    MemoryStream MS1;
    Texture2D ThePic;

	/// <summary>
	/// Looks up the scene object named "ActivityManager" on first access and caches its component,
	/// so that object must exist before anything reads SharedInstance.
	/// </summary>
	public static ActivityManager SharedInstance
	{
		get
		{
			if(instance==null)
			{
				instance = GameObject.Find("ActivityManager").GetComponent<ActivityManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Download sets this false when it starts and true only after the body arrives without error,
	/// so a failed download leaves it false.
	/// </summary>
	public bool isActivityDownLoad {
		get;
		private set;
	}

    public bool IsActivityShowed { get; private set; }

	public delegate void GetRewardEventHandler();
	public event GetRewardEventHandler GetRewardEvent;
	

	public string ActivityKey { get; private set; }

    #region 公告



    #region 公告信息结构
    public string CurrentAnnouncement { get; private set; }
    public bool IsAnnouncementDownloaded { get; private set; }
    #endregion

    #endregion

	#region 活动属性
	
	public byte[] TheByte { get; private set; }

    #endregion




    #region 七天登陆
    public List<DailyloginRewardInfo> DailyloginActivity
    {
        get;
        private set;
    }

    public int DailyloginDay
    {
        get;
        private set;
    }

    public bool IsAvailable
    {
        get
        {
            return GetActivityAvailable();
        }
    }

    /// <summary>
    /// True when any seven-day reward is claimable or when SuperActivityManager or MonthCardManager
    /// reports something available.
    /// </summary>
    public bool IsActivityAvailable
    {
        get
        {
            return (IsAvailable ||
                     SuperActivityManager.SharedInstance.IsSuperAvailable ||
                     MonthCardManager.SharedInstance.IsMonthCardAvailable);
        }
    }

    public bool IsActivityKeyDownLoad
    {
        get;
        private set;
    }

    public bool IsSevendayDownloaded
    {
        get;
        private set;
    }

    public DateTime StartDate
    {
        get;
        private set;
    }

    public DateTime EndDate
    {
        get;
        private set;
    }

    public string ActivityDescribe
    {
        get;
        private set;
    }

    public string ActivityName
    {
        get;
        private set;
    }

    
    #endregion
    
    void Awake()
    {
       
        // Created in Awake so the list is non-null before Start or InitializeSevenLogin adds to
        // it.
        DailyloginActivity = new List<DailyloginRewardInfo>();
    }
    
	// Use this for initialization
    void Start()
    {

        DailyloginDay = 0;
        GetCurrentAnnouncement();
        // DetectDay runs on every server time event, not once, so the login day can advance while
        // the game keeps running.
        ServerManager.SharedInstance.TimeRelatedEvent += DetectDay;
       
    }

    void Update()
    {

    }

    public void Download()
    {
        
        isActivityDownLoad = false;

        // Refreshes a fixed object in the bulletin bucket and, only if that succeeds, streams its
        // body into MS1. Both failures just log and return, leaving isActivityDownLoad false.
        KiiCorp.Cloud.Storage.KiiObject topObject = KiiCorp.Cloud.Storage.KiiObject.CreateByUri(new System.Uri("kiicloud://buckets/bulletin/objects/bulletin1"));

        topObject.Refresh((KiiObject refreshedObj, Exception e) =>
        {
            if (e != null)
            {

                Debuger.Log(e.ToString());
                return;
            }

            MS1 = new MemoryStream();

            topObject.DownloadBody(MS1,
               (KiiObject downloadedObj, Stream s, Exception e2) =>
               {
                   if (e2 != null)
                   {
                       Debuger.Log(e2.ToString());
                       return;
                   }
                   // The stream passed to the callback is read from position 0 to its Length, so
                   // TheByte holds the whole body, not just the bytes after the current position.
                   TheByte = new byte[s.Length];
                   TheByte = StreamToBytes(s);
                  
                   isActivityDownLoad = true;
                   s.Close();

               },
               (KiiObject downloadingObj, float progress) =>
               {

               });
        });
    }


    /// <summary>
    /// Rewinds to 0, reads Length bytes into a new array and rewinds again, so the stream is left
    /// at its start for any later reader. The stream must be seekable and report Length.
    /// </summary>
    public byte[] StreamToBytes(Stream stream)
    {
        MemoryStream MS = new MemoryStream();

        byte[] bytes = new Byte[stream.Length];
        stream.Position = 0;
        stream.Read(bytes, 0, bytes.Length);

        stream.Seek(0, SeekOrigin.Begin);
        return bytes;
    }



    #region 公告
    /// <summary>
    /// Reads the "content" field into CurrentAnnouncement. On error it only logs, so
    /// IsAnnouncementDownloaded stays false and the previous text is kept.
    /// </summary>
    public void GetCurrentAnnouncement()
    {
        KiiCorp.Cloud.Storage.KiiObject topObject = KiiCorp.Cloud.Storage.Kii.Bucket("bulletin").NewKiiObject("bulletinText");
         topObject.Refresh((KiiObject refreshedObj, Exception e) =>
        {
            if (e != null)
            {
                string errorStr;
                errorStr = "loadinfo failed : " + e.ToString();


                Debuger.Log(errorStr);
                
                return;
            }
             CurrentAnnouncement = refreshedObj.GetString("content");     
            IsAnnouncementDownloaded = true;
          
        });
    }
    #endregion

    #region 活動
    /// <summary>
    /// 初始化活动.
    /// </summary>
    public void InitializeActivity()
	{
        // The seven-day table is loaded synchronously before the cloud calls. The body download
        // and the activity key read then complete independently and in no fixed order.
        InitializeSevenLogin();

        Download();
		
		KiiCorp.Cloud.Storage.KiiObject topObject = KiiCorp.Cloud.Storage.Kii.Bucket("gameGeneralData").NewKiiObject("PurchaseDiamond");
		topObject.Refresh((KiiObject refreshedObj, Exception e) =>
        {
            if (e != null)
            {
                string errorStr;
                errorStr = "loadinfo failed : " + e.ToString();
                Debuger.Log(errorStr);

                return;
            }

            // ActivityKey comes from the "ActivityKey" field of the PurchaseDiamond object in the
            // gameGeneralData bucket. IsActivityKeyDownLoad becomes true only on success.
            ActivityKey = refreshedObj.GetString("ActivityKey");

            IsActivityKeyDownLoad = true;
        });
    }

    public void SetActivityShow()
    {
        IsActivityShowed = true;
    }
    #endregion
    #region 每日登陆
    public void InitializeSevenLogin()
    {
        TextAsset sevendayInfo = (TextAsset)WwwDataManager.instance.GetDataAssetBundle("text.data").LoadAsset(DataPath.SevenDayInfoPath, typeof(TextAsset));
        // Row 0 of the table is not read. Row 1 holds '#'-separated start date, end date,
        // description and name. Each later row holds comma-separated day, picture URL, reward type
        // name, amount, stage, weight and privilege.
        string[] info = FileHelper.ReadTextByRow(sevendayInfo);
        string[] basedaydate = info[1].Split('#');
        StartDate = DateTime.Parse(basedaydate[0]);
        EndDate = DateTime.Parse(basedaydate[1]);
        ActivityDescribe = basedaydate[2];
        ActivityName = basedaydate[3];
        for (int i = 2; i < info.Length; i++)
        {
            string line = info[i];
            string[] lineInfo = line.Split(',');

            int dayNum = FileHelper.ParseInt(lineInfo[0]);
            string itemPicUrl = lineInfo[1];
            // Enum.Parse accepts the member name or its numeric text and throws on anything else,
            // so one bad row stops the whole load.
            RewardType rewardType = (RewardType)(int)Enum.Parse(typeof(RewardType), lineInfo[2]);
            int rewardNumber = FileHelper.ParseInt(lineInfo[3]);
            int rewardstage = FileHelper.ParseInt(lineInfo[4]);
            double weight = FileHelper.ParseDouble(lineInfo[5]);
            string privilege = lineInfo[6];
            RewardInfo rewardReward = new RewardInfo(rewardType, rewardNumber, rewardstage);

            // A row whose day already has an entry adds its reward to that entry. Otherwise it
            // creates a new entry. Rows for days 1, 1, 2 give entry 1 with two rewards, then entry
            // 2. Because dayNum - 1 is used as the index, days must start at 1 and rise without
            // gaps.
            if (dayNum <= DailyloginActivity.Count)
            {
                DailyloginActivity[dayNum - 1].TheRewardList.Add(rewardReward);
            }
            else
            {
                List<RewardInfo> TheRewardList = new List<RewardInfo>();
                TheRewardList.Add(rewardReward);
                DailyloginRewardInfo dailyloginreward = new DailyloginRewardInfo(dayNum, itemPicUrl, TheRewardList, weight, privilege);
                DailyloginActivity.Add(dailyloginreward);
            }
        }
        Setdailylogreward();
        // Once server time is past EndDate, the day becomes -1 and every entry's received state is
        // cleared. IsSevenDayIsOn treats -1 as off.
        if (!IsSevenDayInDate())
        {
            DailyloginDay = -1;
            for (int i = 0; i < DailyloginActivity.Count; i++)
            {
                DailyloginActivity[i].ResetReceived();
            }
        }
        IsSevendayDownloaded = true;
    }
    public void Setdailylogreward()
    {
        for (int i = 0; i < DailyloginActivity.Count; i++)
        {
            DailyloginActivity[i].SetCurrenValue(DailyloginDay);
        }
    }
    /// <summary>
    /// Takes a zero-based index, while GetDailyReward takes a one-based day. GetDailyReward(1)
    /// marks entry 0 and then raises GetRewardEvent if anyone subscribed.
    /// </summary>
    public void SevenReward(int i)
    {
        DailyloginActivity[i].ReceivedTask();
    }

    public void GetDailyReward(int i)
    {
        DailyloginActivity[i - 1].ReceivedTask();
        if (GetRewardEvent != null)
        {
            GetRewardEvent();
        }
    }

    /// <summary>
    /// True if any entry is complete but not yet received. An empty list gives false.
    /// </summary>
    public bool GetActivityAvailable()
    {
        bool isAvailable = false;
        foreach (var item in DailyloginActivity)
        {
            if (item.IsComplete && !item.IsReceived)
            {
                isAvailable = true;
            }
        }
        return isAvailable;
    }
    public bool IsSevenDayInDate()
    {
        // Compares only against EndDate, inclusive. StartDate is not consulted here.
        return ServerManager.SharedInstance.CurrentServerTime <= EndDate;
    }
    public bool IsSevenDayAllReceived()
    {
        // Starts true, so an empty list counts as all received.
        bool isReceive = true;
        foreach (var item in DailyloginActivity)
        {
            if (!item.IsReceived)
            {
                isReceive = false;
            }
        }
        return isReceive;
    }
    public bool IsSevenDayInHandler()
    {
        bool ishandeler = false;
        // The seven-day activity is listed when SuperActivityManager's ActivityHandler contains
        // the literal entry "SevendayInfo".
        string[] strArray = SuperActivityManager.SharedInstance.ActivityHandler.ToArray();
        foreach (var item in strArray)
        {
            if (item == "SevendayInfo")
            {
                return true;
            }

        }
        return ishandeler;
    }
    public bool IsSevenDayIsOn()
    {

        // All three must hold: within the end date, the day not reset to -1, and the handler
        // listed.
        return IsSevenDayInDate() && DailyloginDay != -1 && IsSevenDayInHandler();
    }
    #endregion

    #region SaveKey
    /// <summary>
    /// Sections are joined by '#' in a fixed order: seven-day, fund, sumup, diamond, month card.
    /// ResolveKey splits on '#', so no section may itself contain '#'.
    /// </summary>
    public string BuildSaveKey()
    {
        string keystr = string.Empty;

        keystr += BuildSevenDaySaveKey();
		keystr += "#" + SuperActivityManager.SharedInstance.BuildFundSaveKey();
        keystr += "#" + SuperActivityManager.SharedInstance.BuildSumupSaveKey();
        keystr += "#" + SuperActivityManager.SharedInstance.BuildDiamondSaveKey();
        keystr += "#" + MonthCardManager.SharedInstance.MonthCardBuildSaveKey();
        return keystr;
    }
 
    public void ResolveKey(string key)
    {
        // Section 0 is always passed on, even when empty. Later sections are applied only if the
        // string has that many parts, so a key with three parts restores seven-day, fund and sumup
        // only.
        string[] dataKeys = key.Split('#');
        ResolveSevenDaySaveKey(dataKeys[0]);
        if (dataKeys.Length > 1)
        {
            SuperActivityManager.SharedInstance.ResolveFundSaveKey(dataKeys[1]);
        }
        if (dataKeys.Length > 2)
        {
            SuperActivityManager.SharedInstance.ResolveSumupSaveKey(dataKeys[2]);
        }
        if (dataKeys.Length > 3)
        {
            SuperActivityManager.SharedInstance.ResolveLifeSaveKey(dataKeys[3]);
        }
        if (dataKeys.Length > 4)
        {

            MonthCardManager.SharedInstance.MonthCardResolveSaveKey(dataKeys[4]);
        }

    }



    /// <summary>
    /// Produces the day followed by each entry's key, all comma-separated. Day 2 with three entries
    /// gives "2,k1,k2,k3". Past EndDate it returns an empty string.
    /// </summary>
    public string BuildSevenDaySaveKey()
    {
        if (IsSevenDayInDate())
        {

            string keystr = string.Empty;

            keystr += DailyloginDay.ToString();
			for (int i = 0; i < DailyloginActivity.Count; i++)
			{
				keystr += ",";
				keystr += DailyloginActivity[i].BuildSaveKey();
			}
            return keystr;
        }
        else
        {
            return string.Empty;
        }

    }

    public void ResolveSevenDaySaveKey(string key)
    {
        // An empty key or a date past EndDate restores nothing. Otherwise keys[i] goes to entry i
        // - 1, so the key must not carry more entries than the list holds.
        if (IsSevenDayInDate()&&key!=string.Empty)
        {
            string[] keys = key.Split(',');
            DailyloginDay = FileHelper.ParseInt(keys[0]);
            // The restored day is pushed to every entry before each entry applies its own saved
            // state.
            Setdailylogreward();
            for (int i = 1; i < keys.Length; i++)
            {
                DailyloginActivity[i - 1].ResolveKey(keys[i]);
            }
        }
        else
        { 
        }
    }
    #endregion

    #region Day Check
    public void DetectDay()
    {
        if (ServerManager.SharedInstance.IsAnotherDay)
        {

            // With 7 entries, day 6 advances to 7 and day 7 resets to -1 with received flags
            // cleared. A day already at -1 stays -1 and is cleared again on each new day.
            if (DailyloginDay >= 0 && DailyloginDay < DailyloginActivity.Count)
            {
                DailyloginDay++;
                for(int i = 0; i < DailyloginActivity.Count; i++)
                {
                    DailyloginActivity[i].SetCurrenValue(DailyloginDay);
                }
            }
            else
            {
                DailyloginDay = -1;
                for (int i = 0; i < DailyloginActivity.Count; i++)
                {
                    DailyloginActivity[i].SetCurrenValue(DailyloginDay);
                    DailyloginActivity[i].ResetReceived();
                }
            }
        }
    }
    #endregion
}
