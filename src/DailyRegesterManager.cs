/*
 * Loads the daily login reward table, grants the reward for a claimed day and tracks progress
 * across days. InitializeReward fills TheDailyRegisterList from a text asset. GetTodayReward
 * grants one entry, advances GetRewardDay, raises GetRewardEvent and saves. BuildSaveKey and
 * ResolveKey turn GetRewardDay and isOneDayGet into a save string and back. DetectIsAnotherDay,
 * subscribed to the server's time event, reopens claiming on a new day.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRegesterManager : MonoBehaviour
{

    public delegate void GetRewardEventHandler();
    public event GetRewardEventHandler GetRewardEvent;

    static DailyRegesterManager instance;

    public static DailyRegesterManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("DailyRegisterManager").GetComponent<DailyRegesterManager>();
            }
            return instance;
        }
    }

    public bool isOneDayGet { get; private set; }

    public List<DailyRegesterInfo> TheDailyRegisterList { get; private set; }

    public int GetRewardDay { get; private set;}

    public bool IsDailyRegesterDataLoaded { get; private set; }
   
    // Use this for initialization
    void Awake()
    {
        TheDailyRegisterList = new List<DailyRegesterInfo>();
    }
    
    void Start()
    {
        ServerManager.SharedInstance.TimeRelatedEvent += DetectIsAnotherDay;
    }

    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// Must run before ResolveKey, because it resets GetRewardDay to 0 and isOneDayGet to false.
    /// Calling it again appends a second copy of every row.
    /// </summary>
    public void InitializeReward()
    {
        AssetBundle assetbundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset DailyRegisterInfoasset = (TextAsset)assetbundle.LoadAsset(DataPath.DailyRegisterInfoPath, typeof(TextAsset));

        string[] dailyregisterinfoByrow = FileHelper.ReadTextByRow(DailyRegisterInfoasset);
        // Starts at 1 to skip the header row. Each later row is "type,id,num", and Enum.Parse
        // throws if the type column does not match a RewardType name exactly.
        for (int i = 1; i < dailyregisterinfoByrow.Length; i++)
        {
            string theregistinfo = dailyregisterinfoByrow[i];
            string[] theregistinfoByColumn = theregistinfo.Split(',');

            RewardType rewardtype = (RewardType)System.Enum.Parse(typeof(RewardType), theregistinfoByColumn[0]);

            int rewardid = FileHelper.ParseInt(theregistinfoByColumn[1]);

            int rewardnum = FileHelper.ParseInt(theregistinfoByColumn[2]);

           
            
            DailyRegesterInfo thedailyreward = new DailyRegesterInfo(rewardtype, rewardid, rewardnum);
            TheDailyRegisterList.Add(thedailyreward);
        }
        GetRewardDay = 0;
        isOneDayGet = false;
        
    }

    public void GetTodayReward(DailyRegesterInfo thedailyreward)
    {
        // One claim per day: once isOneDayGet is set, further calls grant nothing, do not advance
        // the day and do not save.
        if (!isOneDayGet)
        {
            // Gold, diamond and life use only RewardNum, equipment uses only rewardID, and soul
            // stones and artifacts use both. Any other type grants nothing but still counts the
            // day.
            switch (thedailyreward.TheRewardType)
            {
                case RewardType.GOLD:
                    GiveGold(thedailyreward.RewardNum);
                    break;
                case RewardType.DIAMOND:
                    GiveDiamond(thedailyreward.RewardNum);
                    break;
                case RewardType.LIFE:
                    GiveLife(thedailyreward.RewardNum);
                    break;
                case RewardType.Equipment:
                    GiveEquip(thedailyreward.rewardID);
                    break;
                case RewardType.SoulStone:
                    GiveSoulStone(thedailyreward.rewardID, thedailyreward.RewardNum);
                    break;
                case RewardType.Artifact:
                    GiveArtifact(thedailyreward.rewardID, thedailyreward.RewardNum);
                    break;

            }
            GetRewardDay++;
            isOneDayGet = true;
            if (GetRewardEvent != null)
            {
                GetRewardEvent();
            }
            // Persists the advanced day and the claimed flag right after the claim.
            ServerDataManager.SharedInstance.SaveGameData();
        }
    }
    void GiveGold(int num)
    {
        User.Me.AddGold(num);
        DataAnalysisManager.SharedInstance.OnReward(num, "每日登陆奖励");
        string message = string.Empty;
        message = "获得金钱x" + num.ToString() + "!";
        MessageBox.SharedInstance.ShowShortMessage(message);
    }
    void GiveDiamond(int num)
    {
        User.Me.AddDiamond(num);
        string message = string.Empty;
        message = "获得钻石x" + num.ToString() + "!";
        DataAnalysisManager.SharedInstance.OnRewardDiamond(num, "每日登录奖励");
        MessageBox.SharedInstance.ShowShortMessage(message);
    }
    void GiveLife(int num)
    {
        User.Me.AddMedal(num, true);
        string message = string.Empty;
        message = "获得苹果x" + num.ToString() + "!";
        MessageBox.SharedInstance.ShowShortMessage(message);
    }
    void GiveEquip(int ID)
    {
        EquipmentInfo equip = EquipmentManager.SharedInstance.AllEquipmentInfo[ID];
        // The player gets equip.Copy() rather than the catalogue object looked up by rewardID.
        User.Me.AddNewEquipment(equip.Copy());
        string message = string.Empty;
        message = "获得了" + equip.EquipentName + "!";
        MessageBox.SharedInstance.ShowShortMessage(message);
    }
    void GiveSoulStone(int ID, int Num)
    {
        User.Me.AddSoulStone(ID, Num);
        string message = string.Empty;
        message = "获得了" + SoulStoneManager.SharedInstance.AllSoulStoneList[ID].SoulStoneName + "x" + Num.ToString() + "!";
        MessageBox.SharedInstance.ShowShortMessage(message);
    }
    void GiveArtifact(int ID, int Num)
    {
        ArtifactInfo artifact = ArtifactManager.SharedInstance.ArtifactList[ID];
        // Artifact pieces are added on the ArtifactManager record itself, not through User.Me like
        // the other rewards.
        artifact.AddPieces(Num);
        string message = string.Empty;
        message = "获得了" + artifact.ArtifactName + "x" + Num.ToString() + "!";
        MessageBox.SharedInstance.ShowShortMessage(message);
    }
    public string BuildSaveKey()
    {
        string thekey = string.Empty;
        // Produces, for example, "3,True" for day 3 claimed; ResolveKey parses the same two
        // comma-separated fields back.
        thekey = GetRewardDay.ToString() + "," + isOneDayGet.ToString();
        
        return thekey;
    }

    /// <summary>
    /// Expects at least two fields; bool.Parse throws unless the second field reads true or false,
    /// ignoring case.
    /// </summary>
    public void ResolveKey(string key)
    {
        string[] theinfobycolumn = key.Split(',');
        int rewardday = FileHelper.ParseInt(theinfobycolumn[0]);
        GetRewardDay = rewardday;
        isOneDayGet = bool.Parse(theinfobycolumn[1]);
    }

    /// <summary>
    /// Only a new day with today's reward already claimed changes anything. A count of 30 or more
    /// wraps to 0 first, then the claim flag is cleared, so day 30 claimed becomes day 0 unclaimed.
    /// An unclaimed day keeps its count.
    /// </summary>
    public void DetectIsAnotherDay()
    {
        if (ServerManager.SharedInstance.IsAnotherDay)
        {
            if (isOneDayGet)
            {
                if (GetRewardDay >= 30)
                {
                    GetRewardDay = 0;
                }
                isOneDayGet = false;
            }
        }
    }
}
