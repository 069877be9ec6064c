/*
 * Runs the draws for silver and gold treasure chests, each opened once or ten times. A clicked
 * GameObject's name selects the chest type. GetChestType or GetRetryType then either uses up a
 * free opening or charges gold or diamonds through costtype. GetChestRewardList fills
 * TheChestRewardList by rolling weighted ranges in ChestGetOnce, grants each item to the player as
 * it is drawn, and then saves the game. Free-opening state is restored from a save key, counted
 * down in Update and recomputed from server time by DetectIsfree; InitiaChestProbability and
 * InitializePrice must have loaded the range tables and prices before draws and charges behave as
 * configured.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using KiiCorp.Cloud.Storage;

using Debug = Debuger;

/// <summary>
/// Scene component reached through SharedInstance; free counts, timers, prices, range tables and
/// the last reward list live here and are shared by every caller.
/// </summary>
public class TreasureBoxManager:MonoBehaviour
{
    private static TreasureBoxManager instance;
    public static TreasureBoxManager SharedInstance
    {
        get
        {
            // The first access searches the scene for an object named exactly "TreasureBoxManager"
            // and caches its component; if no such object exists, Find returns null and the
            // GetComponent call throws.
            if (instance == null)
            {
                instance = GameObject.Find("TreasureBoxManager").GetComponent<TreasureBoxManager>();
            }
            return instance;
        }
    }

	// Use this for initialization
    void Awake()
    {
        // The three range tables start empty here and are only filled by InitiaChestProbability,
        // so Awake must run before that method.
        this.SilverOnceDic = new Dictionary<string, Vector2>();
        this.GoldOnceDic = new Dictionary<string, Vector2>();
        this.GoldFreeOnceDic = new Dictionary<string, Vector2>();
        this.IsServerDataDownLoaded = false;
        this.TheChestRewardList = new List<ChestReward>();
        // From here on DetectIsfree runs each time the server manager raises its time event, so
        // ServerManager.SharedInstance must already be reachable when Awake runs.
        ServerManager.SharedInstance.TimeRelatedEvent += DetectIsfree;
    }
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The countdown only runs while silver free openings remain and the flag is off. For
        // example, Silverleftfreetime of 600 runs out after about ten minutes of frames, and then
        // the flag flips back to free. Gold has no countdown here.
        if(this.SilverFreeTimes > 0 && !this.SilverisFree)
        {
            this.Silverleftfreetime -= Time.deltaTime;
            if(this.Silverleftfreetime <= 0)
            {
                this.SilverisFree = true;            
            }
        }
	}
    /// <summary>
    /// Seconds until the next free silver opening: set to 600 by a free silver draw and recomputed
    /// from server time by DetectIsfree.
    /// </summary>
    public float Silverleftfreetime { get; private set; }
    public float Goldleftfreetime { get; private set; }
    /// <summary>
    /// Rewards from the most recent opening; both entry methods clear it first, and drawing methods
    /// append to it.
    /// </summary>
    public List<ChestReward> TheChestRewardList { get; private set; }
    public bool SilverisFree { get; private set; }
    public bool GoldisFree { get; private set; }
    /// <summary>
    /// Free silver openings left today: 3 after InitializeChest or at a new day, minus one per free
    /// silver draw.
    /// </summary>
    public int SilverFreeTimes { get; private set; }
    public int GoldFreeTimes { get; private set; }
    /// <summary>
    /// Chest type taken from the last non-"retry" GameObject name; GetRetryType reuses it without
    /// reading its argument.
    /// </summary>
    public string ThisChestType_s { get; private set; }
    public DateTime SilverLastGetDate { get; private set; }
    public DateTime GoldLastGetDate { get; private set; }
    /// <summary>
    /// Written only by the InitializePrice callback, so it stays 0 until the download succeeds (see
    /// IsServerDataDownLoaded).
    /// </summary>
    private double silverPrice;
    private double goldPrice;
    public double SilverOncePrice { get { return this.silverPrice; } }
    public double GoldOncePrice { get { return this.goldPrice; } }
    /// <summary>
    /// A ten-opening costs nine single prices. For example, a single price of 100 gives 900 for
    /// ten.
    /// </summary>
    public double SilverTenPrice { get { return 9 * this.SilverOncePrice; } }
    public double GoldTenPrice { get { return 9 *this. GoldOncePrice; } }
    public bool IsServerDataDownLoaded { get; private set; }
    /// <summary>
    /// Each key is a reward category name such as "EquipmentD" or "HeroS"; Vector2 x and y are the
    /// inclusive low and high ends of that category's roll range.
    /// </summary>
    public Dictionary<string, Vector2> SilverOnceDic { get; private set; }
    public Dictionary<string, Vector2> GoldOnceDic { get; private set; }
    public Dictionary<string, Vector2> GoldFreeOnceDic { get; private set; }

    /// <summary>
    /// Becomes true once InitiaChestProbability has filled all three range tables.
    /// </summary>
    public bool IsChestDataComplete
    {
        get;
        private set;
    }

    /// <summary>
    /// Raised once per silver reward drawn, so a ten-silver opening raises it ten times.
    /// </summary>
    public event OpenChestEventHandler OpenSilverChestEvent;
    public delegate void OpenChestEventHandler();
       /// <summary>
       /// Entry point for a chest click. It clears the previous rewards, resolves the type, then
       /// takes one of three paths: a free opening, a paid opening when costtype succeeds, or a
       /// short message when payment fails.
       /// </summary>
       public void GetChestType(GameObject thisgame)
    {
        this.TheChestRewardList.Clear(); 
        // An object named "retry" keeps the stored type, so the same chest opens again. Any other
        // name becomes the new type, even one matching no chest; that name falls to the last
        // branch, where costtype returns false and no message is shown.
        if(thisgame.name!="retry")
        {
            this.ThisChestType_s = thisgame.name;
        }

        if(this.ThisChestType_s == "SilverOnce")
        {
            if(this.SilverisFree)
            {
                // This stamps the free silver opening with server time, uses one daily free
                // opening and starts a 600-second wait; DetectIsfree later measures its ten
                // minutes from this stamp.
                this.SilverLastGetDate = ServerManager.SharedInstance.CurrentServerTime;
                this.SilverFreeTimes--;
                this.SilverisFree = false;
                this.Silverleftfreetime = 600;
                this.GetChestRewardList(this.ThisChestType_s);
                RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                return;

            }
            else
            {
                if(!this.SilverisFree)
                {
                    // costtype deducts the gold price when the balance covers it. When it fails,
                    // nothing is drawn and only the short message appears.
                    if(this.costtype(this.ThisChestType_s))
                    {
                        this.GetChestRewardList(this.ThisChestType_s);
                        RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                        return;
                    }
                    else
                    {
                        if(!this.costtype(this.ThisChestType_s))
                        {
                            MessageBox.SharedInstance.ShowShortMessage("金币不足");
                            return;
                        }
                    }
                }
            }
            
        }
        else
        {
            if(this.ThisChestType_s == "GoldOnce")
            {
                if(this.GoldisFree)//检查是不是免费
                {
                    // No timer starts for gold. After this draw the flag returns only through
                    // DetectIsfree on a new day, through InitializeChest, or through ResolveKey.
                    this.GoldLastGetDate = ServerManager.SharedInstance.CurrentServerTime;
                    this.GoldFreeTimes--;
                    this.GetChestRewardList(this.ThisChestType_s);
                    this.GoldisFree = false;
                    RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                    return;
                }
                else
                {
                    if(!this.GoldisFree)
                    {//检查够不够钱
                       bool iscost = this.costtype(this.ThisChestType_s);
                     
                        if(iscost)
                        {
                            this.GetChestRewardList(this.ThisChestType_s);
                            RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                        }
                        else
                        {
                            if(!iscost)
                            {
                                MessageBox.SharedInstance.ShowShortMessage("钻石不足");
                                return;
                            }
                        }

                    }
                }
            }
            else
            {//检查够不够钱
                // Ten-opening types and unknown names land here; these are never free and always
                // go through costtype.
                bool iscost = this.costtype(this.ThisChestType_s);
                if(iscost)
                {
                    this.GetChestRewardList(this.ThisChestType_s);
                    RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                }
                else
                {
                    if(!iscost)
                    {
                        // The failure message depends on the currency: the gold ten-opening is
                        // paid in diamonds, the silver ten-opening in gold.
                        if(this.ThisChestType_s == "GoldTence")
                        {
                            MessageBox.SharedInstance.ShowShortMessage("钻石不足");
                            return;
                        }
                        else
                        {
                            if(this.ThisChestType_s == "SilverTence")
                            {
                                MessageBox.SharedInstance.ShowShortMessage("金币不足");
                                return;
                            }
                        }
                    }

                }

            }
        }
    }
    /// <summary>
    /// Repeats the current chest type. If the chest is still flagged free, the opening consumes
    /// the free state just as in GetChestType; otherwise the price is charged.
    /// </summary>
    public void GetRetryType(GameObject thisgame)
    {
        // The GameObject argument is not read; the stored ThisChestType_s decides everything, so
        // GetChestType must already have set a type.
        this.TheChestRewardList.Clear(); 

        if(this.ThisChestType_s == "SilverOnce")
        {
            if(this.SilverisFree)
            {
                this.SilverLastGetDate = ServerManager.SharedInstance.CurrentServerTime;
                this.SilverFreeTimes--;
                this.SilverisFree = false;
                this.Silverleftfreetime = 600;
                this.GetChestRewardList(this.ThisChestType_s);
                RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                return;

            }
            else
            {
                if(!this.SilverisFree)
                {
                    if(this.costtype(this.ThisChestType_s))
                    {
                        this.GetChestRewardList(this.ThisChestType_s);
                        RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                        return;
                    }
                    else
                    {
                        if(!this.costtype(this.ThisChestType_s))
                        {
                            MessageBox.SharedInstance.ShowShortMessage("金币不足");
                            return;
                        }
                    }
                }
            }

        }
        // Every path of the SilverOnce block above returns, so only the other types reach this
        // check.
        if(this.ThisChestType_s == "GoldOnce")
        {
            if(this.GoldisFree)//检查是不是免费
            {
                this.GoldLastGetDate = ServerManager.SharedInstance.CurrentServerTime;
                this.GoldFreeTimes--;
                this.GetChestRewardList(this.ThisChestType_s);
                this.GoldisFree = false;
                RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                return;
            }
            else
            {
                if(!this.GoldisFree)
                {//检查够不够钱
                    bool iscost = this.costtype(this.ThisChestType_s);

                    if(iscost)
                    {
                        this.GetChestRewardList(this.ThisChestType_s);
                        RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
                        return;
                    }
                    else
                    {
                        if(!iscost)
                        {
                            MessageBox.SharedInstance.ShowShortMessage("钻石不足");
                            return;
                        }
                    }

                }
            }
        }
        else
        {//检查够不够钱
            bool iscost = this.costtype(this.ThisChestType_s);
            if(iscost)
            {
                this.GetChestRewardList(this.ThisChestType_s);
                RewardManager.SharedInstance.PlayChestTween(this.ThisChestType_s);
            }
            else
            {
                if(!iscost)
                {
                    if(this.ThisChestType_s == "GoldTence")
                    {
                        MessageBox.SharedInstance.ShowShortMessage("钻石不足");
                        return;
                    }
                    else
                    {
                        if(this.ThisChestType_s == "SilverTence")
                        {
                            MessageBox.SharedInstance.ShowShortMessage("金币不足");
                            return;
                        }
                    }
                }

            }

        }
    }
    /// <summary>
    /// Fills TheChestRewardList for the given type, granting each item through the drawing methods,
    /// and ends with a save.
    /// </summary>
    private void GetChestRewardList(string Chesttype)//具体奖励
    {
       
        switch(Chesttype)
        {


            case "SilverOnce":
                this.TheChestRewardList.Add(this.SilverGetonce());
                if(OpenSilverChestEvent!=null)
                {
                    OpenSilverChestEvent();
                }
                break;
            case "SilverTence":
                GetSilverChestTenList();
                break;
            case "GoldOnce":
                // During the tutorial step tagged "Chest" (entry 1 of CurrentTutorial, so that
                // list needs at least two entries), a gold single opening skips the roll: it
                // unlocks the hero at index 3 and reports hero 3 with count 1.
                if(TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag=="Chest")
                {
                    HeroManager.SharedInstance.AllHeroInfo[3].UnlockHero();
                    ChestReward thereward = new ChestReward(ChestRewardType.Hero,3,1);
                    TheChestRewardList.Add(thereward);
                }
                else
                {
                    // When isFreeReward holds, the roll becomes a coin flip: Range(0,2) yields 0
                    // or 1, so 0 unlocks the hero at index 8 and 1 the hero at index 12.
                    if(this.isFreeReward())
                    {
                        int dd = UnityEngine.Random.Range(0,2);
                        int thenumber  = dd==0?8:12;
                        HeroManager.SharedInstance.AllHeroInfo[thenumber].UnlockHero();
                        ChestReward thereward = new ChestReward(ChestRewardType.Hero,thenumber,1);
                        this.TheChestRewardList.Add(thereward);
                        break;
                    }
                    else
                    {
                        
                        // A free gold opening clears GoldisFree only after its draw, so it uses
                        // GoldFreeOnceDic; paid openings use GoldOnceDic.
                        if(this.GoldisFree)
                        {
                            this.TheChestRewardList.Add(this.GoldGetOnceFree());
                        }
                        else
                        {
                            this.TheChestRewardList.Add(this.GoldGetOnce());
                        } 
                        break;
                    }
                       
                    
                }
                break;
            case "GoldTence":
                this.GetGoldChestTenList();
                break;
            default:
                break;
        }
        // Reached for every type, including names that hit default, so the items granted above are
        // saved right away.
        ServerDataManager.SharedInstance.SaveGameData();
    }

    #region 宝箱各种类型（有序列表）
    /// <summary>
    /// Ten independent rolls on SilverOnceDic, with the silver event raised after each one.
    /// </summary>
    private void GetSilverChestTenList()//非随机，十个分别都要有
    {
        for(int i=0;i< 10; i++)
        {
           ChestReward one = SilverGetonce();
           this.TheChestRewardList.Add(one); 
           if(OpenSilverChestEvent!=null)
           {
               OpenSilverChestEvent();
           }


        }
       
    }
    private void GetGoldChestTenList()
    {
        // The first reward comes from GetAHero, so it is always a grade B, A or S hero; nine
        // GoldOnceDic rolls follow, for ten rewards in all.
        this.TheChestRewardList.Add(this.GetAHero());//B级以上一个，其他的都是随机
        for (int i = 0; i < 9; i++)
        {
            ChestReward one = GoldGetOnce();
            this.TheChestRewardList.Add(one);
        }
    }

    #endregion

    #region 具体的宝箱内物品的奖励
    /// <summary>
    /// An owned hero turns into soul stones by grade (C 7, B 10, A 15, S 20), which are credited to
    /// the player immediately. A locked hero is unlocked and reported with count 1. Any other grade
    /// gives null.
    /// </summary>
    ChestReward GetHeroReward(HeroInfo thisheroinfo)
    {
        ChestReward thisreward;
        if (thisheroinfo.IsUnlocked)
        {
            switch (thisheroinfo.HeroGrade)
            {
                case Grade.C:
                   thisreward = new ChestReward(ChestRewardType.Hero, thisheroinfo.HeroID, 7);
                    User.Me.AddSoulStone(thisheroinfo.HeroID, 7);
                    return thisreward;
                case Grade.B:
                    thisreward = new ChestReward(ChestRewardType.Hero, thisheroinfo.HeroID, 10);
                    User.Me.AddSoulStone(thisheroinfo.HeroID, 10);
                    return thisreward;
                case Grade.A:
                    thisreward = new ChestReward(ChestRewardType.Hero, thisheroinfo.HeroID, 15);
                    User.Me.AddSoulStone(thisheroinfo.HeroID, 15);
                    return thisreward;
                case Grade.S:
                    thisreward = new ChestReward(ChestRewardType.Hero, thisheroinfo.HeroID, 20);
                    User.Me.AddSoulStone(thisheroinfo.HeroID, 20);
                    return thisreward;
                default:
                    break;
            }
        }
        else
        {
            if (!thisheroinfo.IsUnlocked)
            {
                // AllHeroInfo is indexed by HeroID here, so each hero's list position is expected
                // to equal its ID.
                HeroManager.SharedInstance.AllHeroInfo[thisheroinfo.HeroID].UnlockHero();
                thisreward = new ChestReward(ChestRewardType.Hero, thisheroinfo.HeroID, 1);
               return thisreward;
            }
        }
        return null;
      
    }
    /// <summary>
    /// Always reports one piece; ChestGetOnce adds the piece to the artifact before calling this.
    /// </summary>
    private ChestReward GetArtifactReward(ArtifactInfo thisartifactinfo)
    {
        ChestReward thisreward = new ChestReward(ChestRewardType.Artifact, thisartifactinfo.ArtifactID, 1);
        return thisreward;
    }
    #endregion

    /// <summary>
    /// Silver and both gold single draws differ only in the range table passed to ChestGetOnce.
    /// </summary>
    public ChestReward SilverGetonce()//获得银宝箱的一次奖励
    {
        return ChestGetOnce(this.SilverOnceDic);
    }
    private ChestReward GoldGetOnce()
    {
        return ChestGetOnce(this.GoldOnceDic);
    }
    private ChestReward GoldGetOnceFree()
    {
        return ChestGetOnce(this.GoldFreeOnceDic);
    }
    private ChestReward GetAHero()
    {
        List<HeroInfo> templist = new List<HeroInfo>();
        // r runs from 0 to 99: 0–34 picks grade B (35%), 35–94 grade A (60%) and 95–99 grade S
        // (5%). For example, r = 96 picks S.
        int r = UnityEngine.Random.Range(0, 100);
        if (r < 35)
        {
            templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.B);
        }
        if (r >= 35 && r < 95)
        {
            templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.A);
        }
        else
        {
            if (r >= 95)
            {
                templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.S);
            }
        }

        // The chosen grade list must be non-empty, or indexing at 0 throws.
        int i = UnityEngine.Random.Range(0, templist.Count);
       
        ChestReward thereward = GetHeroReward(templist[i]);
        return thereward;
    }
    /// <summary>
    /// Charges the price for a chest type and reports whether it was paid. Silver types check and
    /// spend gold and return SpendGold's result. Gold types check diamonds, spend them, report the
    /// spend and price for analytics, and return true. Unknown types charge nothing and return
    /// false.
    /// </summary>
    private bool costtype(string chesttype)
    {
        switch(chesttype)
        {
            case "SilverOnce":
                if (User.Me.CurrentGold >= this.SilverOncePrice)
                {
                    return User.Me.SpendGold(this.SilverOncePrice);
                }
                else
                {
                    return false;
                }
                 
            case "SilverTence":
                if(User.Me.CurrentGold >= this.SilverTenPrice)
                {
                 return User.Me.SpendGold(this.SilverTenPrice);
                }
                else
                {
                 return false;
                }
            case "GoldOnce":
                if(User.Me.CurrentDiamond >= this.GoldOncePrice)
                {
                    User.Me.SpendDiamond(this.GoldOncePrice);

                    DataAnalysisManager.SharedInstance.OnUseDiamond(SharedInstance.GoldOncePrice, "抽一次金宝箱");
                    return true;
                }
                else
                {
                    return false;
                }
               
            case "GoldTence":
                if(User.Me.CurrentDiamond >= this.GoldTenPrice)
                {
                 User.Me.SpendDiamond(this.GoldTenPrice);

                 DataAnalysisManager.SharedInstance.OnUseDiamond(SharedInstance.GoldTenPrice, "抽十次金宝箱");
                 return true;
                }
                else
                {
                 return false;
                }
            default:
                return false;

        }

    }
    /// <summary>
    /// True only when exactly one Priest-type hero is unlocked and the current stage is above 15.
    /// For example, stage 16 with one priest gives true, while stage 15 or two priests give false.
    /// </summary>
    private bool isFreeReward()
    {
        List<HeroInfo> templist = HeroManager.SharedInstance.GetUnlockedHeroListByHeroType(HeroType.Priest);
        if (templist.Count == 1 && StageManager.SharedInstance.CurrentStage > 15)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// The key has the form "SilverFreeTimes,SilverLastGetDate,GoldisFree", e.g. "2,&lt;date
    /// text&gt;,True". ResolveKey reads the fields back by position, so both methods must change
    /// together. Gold free count, gold date and the silver timer are not stored.
    /// </summary>
    public string BuildSaveKey()
    {
        string key = string.Empty;
        key = this.SilverFreeTimes.ToString() + "," + this.SilverLastGetDate.ToString() + "," + this.GoldisFree.ToString() ;
        return key;
    }
    public void ResolveKey(string key)
    {
        string[] array = key.Split(',');
        this.SilverFreeTimes = FileHelper.ParseInt(array[0]);
        // Both the ToString used when building and this Parse follow the current culture, so a key
        // is read back correctly under the same culture settings.
        this.SilverLastGetDate = DateTime.Parse(array[1]);
        this.GoldisFree = Boolean.Parse(array[2]);
        // With no free openings left, silver is forced to not-free. Otherwise SilverisFree keeps
        // its current value until DetectIsfree recomputes it from the restored date.
        if(this.SilverFreeTimes <= 0){
            this.SilverisFree = false;
        }
  
    }
    /// <summary>
    /// First-run defaults: three free silver openings, one free gold opening, no previous openings;
    /// then the price download starts.
    /// </summary>
    public void InitializeChest()
    {
        this.SilverFreeTimes = 3;
        this.SilverisFree = true;
        this.GoldFreeTimes = 1;
        this.GoldisFree = true;
        this.SilverLastGetDate = DateTime.MinValue  ;
        this.GoldLastGetDate = DateTime.MinValue;
        this.InitializePrice();
    }
    public void InitializePrice()
    {
      // Addresses the Kii object with ID "WishingWell" in bucket "gameGeneralData". Refresh
      // fetches its fields asynchronously, and the callback runs later, not before this method
      // returns.
      KiiObject theprice = Kii.Bucket("gameGeneralData").NewKiiObject("WishingWell");
      theprice.Refresh(delegate(KiiObject refreshedObj, Exception e)
        {
        // On error the message is logged and both prices and IsServerDataDownLoaded keep their
        // previous values.
        if ( e != null )
        {
            string showmessage = "loadinfo failed : " + e.ToString();
            Debug.Log( showmessage );
            return;
        }


        string thepricestring = refreshedObj.GetString("WishingWell");
        // The field holds two prices separated by '#', silver first and gold second. For example,
        // "100#20" gives silver 100 and gold 20.
        string[] theprices = thepricestring.Split('#');
        this.silverPrice = FileHelper.ParseDouble(theprices[0]);
        this.goldPrice = FileHelper.ParseDouble(theprices[1]);
        this.IsServerDataDownLoaded = true;

        }
        );
    }
    /// <summary>
    /// Recomputes the free flags from server time whenever the time event fires.
    /// </summary>
    private void DetectIsfree()
    {
        // Time since the last free silver opening. While the date is DateTime.MinValue the gap is
        // huge, so the ten-minute test passes.
        TimeSpan timepass = ServerManager.SharedInstance.CurrentServerTime - this.SilverLastGetDate;
        // A new day restores the InitializeChest defaults for both chests, but prices are not
        // reloaded.
        if (ServerManager.SharedInstance.IsAnotherDay)
        {
           
            this.SilverFreeTimes = 3;
            this.SilverisFree = true;
            this.GoldFreeTimes = 1;
            this.GoldisFree = true;
            this.SilverLastGetDate = DateTime.MinValue;
            this.GoldLastGetDate = DateTime.MinValue;
          
        }
        else
        {
            // On the same day the flag depends on elapsed time and openings left. If ten minutes
            // have passed and openings remain, silver is free now. If less time has passed, the
            // remainder goes to the timer for Update: 4 minutes elapsed gives 600 − 240 = 360
            // seconds. With no openings left, silver stays not-free whatever the time.
            if (timepass.TotalMinutes >= 10 && this.SilverFreeTimes > 0)
            {
                this.SilverisFree = true;
            }
            else
            {
                if (timepass.TotalMinutes < 10 && this.SilverFreeTimes > 0)
                {
                    this.Silverleftfreetime = 600 - (float)timepass.TotalSeconds;
                    this.SilverisFree = false;

                }
                else
                {
                    this.SilverisFree = false;
                }

            }

        }
    }
    /// <summary>
    /// One weighted draw. A roll from 1 to the largest high end in the table is matched against
    /// each category's inclusive range; the matching category picks a random item of its grade,
    /// grants it to the player, and the method returns it as a reward.
    /// </summary>
    public ChestReward ChestGetOnce(Dictionary<string,Vector2>RewardDic)//获得任意类型的宝箱的一次奖励
    {
        int totelnumber;
        int maxquyu = 0;
        foreach( KeyValuePair<string,Vector2>thepair in RewardDic)
        {
            if (thepair.Value.y > maxquyu)
            {
                 maxquyu = (int)thepair.Value.y;
            }          
        }
        // Integer Random.Range excludes its upper bound, so this rolls 1 through maxquyu
        // inclusive; a largest high end of 1000 gives 1..1000.
        totelnumber = UnityEngine.Random.Range(1, maxquyu + 1);
        ChestRewardType chestrewardtype;//获得的是个什么东西
      
        // Ranges are tested in a fixed order and the first match wins. Keys are looked up one by
        // one until a match, so every key before the matching one must exist or the lookup throws.
        // Example with EquipmentD (1,40) and EquipmentC (41,60): a roll of 45 fails D because 45 <
        // 41 is false, then matches C.
        if (totelnumber >= RewardDic["EquipmentD"].x && totelnumber < RewardDic["EquipmentD"].y + 1)//装备D
        {
                chestrewardtype = ChestRewardType.Equipment;
                List<EquipmentInfo> templist = EquipmentManager.SharedInstance.GetEquipmentListByGrade(Grade.D);
                int r = UnityEngine.Random.Range(0, templist.Count);
                EquipmentInfo tempinfo = templist[r];
                // The player receives a copy of the catalog entry, and the reward carries that
                // equipment's ID with count 1.
                User.Me.AddNewEquipment(tempinfo.Copy());
                ChestReward thereward = new ChestReward(ChestRewardType.Equipment,tempinfo.EquipmentID,1);
                return thereward;
           
        }
        if (totelnumber >= RewardDic["EquipmentC"].x && totelnumber < RewardDic["EquipmentC"].y + 1)//装备C
        {
                chestrewardtype = ChestRewardType.Equipment;
                List<EquipmentInfo> templist = EquipmentManager.SharedInstance.GetEquipmentListByGrade(Grade.C);
                int r = UnityEngine.Random.Range(0, templist.Count);
                EquipmentInfo tempinfo = templist[r];
                User.Me.AddNewEquipment(tempinfo.Copy());
                                ChestReward thereward = new ChestReward(ChestRewardType.Equipment,tempinfo.EquipmentID,1);
                return thereward;
        }

        if (totelnumber >= RewardDic["EquipmentB"].x && totelnumber < RewardDic["EquipmentB"].y + 1)//装备B
        {
                chestrewardtype = ChestRewardType.Equipment;
                List<EquipmentInfo> templist = EquipmentManager.SharedInstance.GetEquipmentListByGrade(Grade.B);
                int r = UnityEngine.Random.Range(0, templist.Count);
                EquipmentInfo tempinfo = templist[r];
                User.Me.AddNewEquipment(tempinfo.Copy());
                                ChestReward thereward = new ChestReward(ChestRewardType.Equipment,tempinfo.EquipmentID,1);
                return thereward;
        }
        if (totelnumber >= RewardDic["EquipmentA"].x && totelnumber < RewardDic["EquipmentA"].y + 1)//装备A
        {
                chestrewardtype = ChestRewardType.Equipment;
                List<EquipmentInfo> templist = EquipmentManager.SharedInstance.GetEquipmentListByGrade(Grade.A);
                int r = UnityEngine.Random.Range(0, templist.Count);
                EquipmentInfo tempinfo = templist[r];
                User.Me.AddNewEquipment(tempinfo.Copy());
                                ChestReward thereward = new ChestReward(ChestRewardType.Equipment,tempinfo.EquipmentID,1);
                return thereward;
        }
        if (totelnumber >= RewardDic["EquipmentS"].x && totelnumber < RewardDic["EquipmentS"].y + 1)//装备S
        {
                chestrewardtype = ChestRewardType.Equipment;
                List<EquipmentInfo> templist = EquipmentManager.SharedInstance.GetEquipmentListByGrade(Grade.S);
                int r = UnityEngine.Random.Range(0, templist.Count);
                EquipmentInfo tempinfo = templist[r];
                User.Me.AddNewEquipment(tempinfo.Copy());
                ChestReward thereward = new ChestReward(ChestRewardType.Equipment,tempinfo.EquipmentID,1);
                return thereward;
        }
        if (totelnumber >= RewardDic["SoulstoneC"].x && totelnumber < RewardDic["SoulstoneC"].y + 1)//将灵
        {
                chestrewardtype = ChestRewardType.SoulStone;
                List<SoulStoneInfo> templist = SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(Grade.C);
                int r = UnityEngine.Random.Range(0, templist.Count);
                SoulStoneInfo tempinfo = templist[r];
                // Soul stone categories grant one stone of the chosen grade, and the reward
                // reports count 1.
                User.Me.AddSoulStone(templist[r].SoulStoneID,1);
                                ChestReward thereward = new ChestReward(ChestRewardType.SoulStone,tempinfo.SoulStoneID,1);
                return thereward;
        }

        if (totelnumber >= RewardDic["SoulstoneB"].x && totelnumber < RewardDic["SoulstoneB"].y + 1)
        {

                chestrewardtype = ChestRewardType.SoulStone;
                List<SoulStoneInfo> templist = SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(Grade.B);
                int r = UnityEngine.Random.Range(0, templist.Count);
                SoulStoneInfo tempinfo = templist[r];
                User.Me.AddSoulStone(templist[r].SoulStoneID,1);
                                ChestReward thereward = new ChestReward(ChestRewardType.SoulStone,tempinfo.SoulStoneID,1);
                return thereward;
           
        }
        if (totelnumber >= RewardDic["SoulstoneA"].x && totelnumber < RewardDic["SoulstoneA"].y + 1)
        {
                chestrewardtype = ChestRewardType.SoulStone;
                List<SoulStoneInfo> templist = SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(Grade.A);
                int r = UnityEngine.Random.Range(0, templist.Count);
                SoulStoneInfo tempinfo = templist[r];
                User.Me.AddSoulStone(templist[r].SoulStoneID,1);
                                ChestReward thereward = new ChestReward(ChestRewardType.SoulStone,tempinfo.SoulStoneID,1);
                return thereward;
           
        }
        if (totelnumber >= RewardDic["SoulstoneS"].x && totelnumber < RewardDic["SoulstoneS"].y + 1)
        {

                chestrewardtype = ChestRewardType.SoulStone;
                List<SoulStoneInfo> templist = SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(Grade.S);
                int r = UnityEngine.Random.Range(0, templist.Count);
                SoulStoneInfo tempinfo = templist[r];
                User.Me.AddSoulStone(templist[r].SoulStoneID,1);
                ChestReward thereward = new ChestReward(ChestRewardType.SoulStone,tempinfo.SoulStoneID,1);
                return thereward;
        }
        if (totelnumber >= RewardDic["HeroC"].x && totelnumber < RewardDic["HeroC"].y + 1)
        {

                chestrewardtype = ChestRewardType.Hero;
                List<HeroInfo> templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.C);
                int r = UnityEngine.Random.Range(0, templist.Count);
                HeroInfo tempinfo = templist[r];
           
                // Hero categories go through GetHeroReward, which unlocks the hero or converts it
                // to soul stones.
                return this.GetHeroReward(tempinfo);
        }

        if (totelnumber >= RewardDic["HeroB"].x && totelnumber < RewardDic["HeroB"].y + 1)
        {

                chestrewardtype = ChestRewardType.Hero;
                List<HeroInfo> templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.B);
                int r = UnityEngine.Random.Range(0, templist.Count);
                HeroInfo tempinfo = templist[r];
                
                return this.GetHeroReward(tempinfo);
            
        }
        if (totelnumber >= RewardDic["HeroA"].x && totelnumber < RewardDic["HeroA"].y + 1)
        {

                chestrewardtype = ChestRewardType.Hero;
                List<HeroInfo> templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.A);
                int r = UnityEngine.Random.Range(0, templist.Count);
                HeroInfo tempinfo = templist[r];
               
                return this.GetHeroReward(tempinfo);
            
        }
        if (totelnumber >= RewardDic["HeroS"].x && totelnumber < RewardDic["HeroS"].y + 1)
        {
                // If the list already holds a hero reward with ID 17 or more, this roll gives an
                // A-grade hero instead. Such a reward can come from earlier draws of the same
                // ten-opening, including GetAHero's pick.
                bool haveSAlready = false;
                foreach(ChestReward onereward in this.TheChestRewardList)
                {
                    if(onereward.ThisChestRewardType == ChestRewardType.Hero && onereward.RewardID >= 17)
                    {
                        haveSAlready = true;
                    }
                }
                if (!haveSAlready)
                {
                    chestrewardtype = ChestRewardType.Hero;
                    List<HeroInfo> templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.S);
                    int r = UnityEngine.Random.Range(0, templist.Count);
                    HeroInfo tempinfo = templist[r];

                    return this.GetHeroReward(tempinfo);
                }
                else
                {
                    chestrewardtype = ChestRewardType.Hero;
                    List<HeroInfo> templist = HeroManager.SharedInstance.GetHeroListByGrade(Grade.A);
                    int r = UnityEngine.Random.Range(0, templist.Count);
                    HeroInfo tempinfo = templist[r];

                    return this.GetHeroReward(tempinfo);
                    
                }
           
          
        }
        if (totelnumber >= RewardDic["Artifact"].x && totelnumber < RewardDic["Artifact"].y + 1)//法宝
        {
                chestrewardtype = ChestRewardType.Artifact;
                List<ArtifactInfo> templist = ArtifactManager.SharedInstance.ArtifactList;
                int r = UnityEngine.Random.Range(0, templist.Count);
                ArtifactInfo tempinfo = ArtifactManager.SharedInstance.ArtifactList[r];
                // The piece is added directly to the shared ArtifactInfo held in ArtifactManager's
                // list.
                tempinfo.AddPieces(1);
                
                return this.GetArtifactReward(tempinfo);
                
        }
        // A roll that falls into no range, for example a gap between ranges, returns null, and
        // callers append it to the list as is.
        return null;
    }

    //下列为随机与设置概率相关代码
    public void InitiaChestProbability()
    {
        // Reads the chest probability text from the "text.data" bundle. Rows 1, 2 and 3 fill the
        // silver, gold and free-gold tables; row 0 is not read.
        AssetBundle dataAB = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset textAsset = dataAB.LoadAsset(DataPath.ChestProbability, typeof(TextAsset)) as TextAsset;
        string[] rowArray = FileHelper.ReadTextByRow(textAsset);

        string[] silverOnceArray = rowArray[1].Split('#');//银宝箱
        for(int i = 0;i < silverOnceArray.Length; i++)
        {
            // Each '#'-separated entry is "name,low,high"; for example, "EquipmentD,1,40" stores
            // key EquipmentD with (1,40). Dictionary.Add throws on a repeated key, so this method
            // can run only once per instance, and no row may repeat a name.
            string[] anArray =  silverOnceArray[i].Split(',');
             int x = FileHelper.ParseInt(anArray[1]);
            int y = FileHelper.ParseInt(anArray[2]);
             Vector2 vec2 = new Vector2(x * 1.0f,y * 1.0f);
            this.SilverOnceDic.Add(anArray[0],vec2);
        }

        string[] goldOnceArray = rowArray[2].Split('#');//金宝箱
        for (int i = 0; i < goldOnceArray.Length; i++)
        {
            string[] anArray = goldOnceArray[i].Split(',');
            int x = FileHelper.ParseInt(anArray[1]);
            int y = FileHelper.ParseInt(anArray[2]);
            Vector2 vec2 = new Vector2(x * 1.0f, y * 1.0f);
            this.GoldOnceDic.Add(anArray[0], vec2);
        }

        string[] goldFreeOnceArray = rowArray[3].Split('#');//金宝箱
        for (int i = 0; i < goldFreeOnceArray.Length; i++)
        {
            string[] anArray = goldFreeOnceArray[i].Split(',');
            int x = FileHelper.ParseInt(anArray[1]);
            int y = FileHelper.ParseInt(anArray[2]);
            Vector2 vec2 = new Vector2(x * 1.0f, y * 1.0f);
            this.GoldFreeOnceDic.Add(anArray[0], vec2);
        }
        // Set only after all three rows parse; an exception above leaves it false.
        this.IsChestDataComplete = true;
    }
}
