/*
 * Owns the catalogue of all heroes, keyed by ID, and the current fight line-up.
 * InitializeAllHeroInfo builds the catalogue from a comma-separated text asset once
 * EquipmentManager is ready, then hands over to SoulStoneManager. ResolveCurrentKey and
 * BuildSaveKey load and store every hero's progress as comma-joined HeroInfo records. The
 * remaining methods filter and sort the catalogue for menus, sum team power and keep
 * CurrentFightList and CurrentFightIDArray in step, with hero 0 treated as the Princess.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroManager : MonoBehaviour 
{
    #region 单例
    private static HeroManager instance;

    public static HeroManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("HeroManager").GetComponent<HeroManager>();
            }
            return instance;
        }
    }
    #endregion

    void Awake()
    {
        AllHeroInfo = new Dictionary<int, HeroInfo>();
        CurrentFightList = new List<HeroInfo>();

        // The default line-up is heroes 0 and 1, the two heroes HeroInfo unlocks on creation;
        // SetFightList turns it into HeroInfo entries once the catalogue exists.
        CurrentFightIDArray = new int[]{0, 1};
    }
    void Start () 
    {

    }

    void Update () 
    {

    }

    #region 变量
    //保存所有英雄信息
    public Dictionary<int, HeroInfo> AllHeroInfo {get; private set;}
    //当前战斗中的英雄
    public List<HeroInfo> CurrentFightList {get; private set;}
    //当前战斗中英雄的id列表
    public int[] CurrentFightIDArray {get;private set;}

    public HeroInfo Princess
    {
        get
        {
            // The Princess is looked up by ID 0; lists that insert her receive null when she is
            // absent.
            if(AllHeroInfo.ContainsKey(0))
            {
                return AllHeroInfo[0];
            }
            else
            {
                Debuger.Log("princess missing");
                return null;
            }

        }
    }

    public bool IsSaveKeyChanged {get; private set;}

    public bool IsInitialized {get; private set;}

    public bool IsHeroDataLoaded {get; private set;}
    //已解锁英雄数量
    public int UnlockedHeroNumber
    {
        get
        {
            return GetUnlockedHeroNumber();
        }
    }
    #endregion

    #region 事件
    //选择初始英雄
    public delegate void ChooseNewHeroEventHandler();
    public event ChooseNewHeroEventHandler ChooseNewHeroEvent;

    public void OnNewStartHeroSelected()
    {
        if(ChooseNewHeroEvent!=null)
        {
            ChooseNewHeroEvent();   
        }
    }
    #endregion

    #region 方法
    //初始化英雄数据
    public void InitializeAllHeroInfo()
    {
        // Equipment must be ready first. Otherwise the method logs and returns without loading
        // anything, leaving IsInitialized false.
        if(!EquipmentManager.SharedInstance.IsInitialized)
        {
            Debuger.Log("EquipmentManager must be initialized before HeroManager");
            return;   
        }
        #region 创建英雄信息
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset textAsset = (TextAsset)assetBundle.LoadAsset(DataPath.HeroInfoPath, typeof(TextAsset));
        string[] table = FileHelper.ReadTextByRow(textAsset);

        // The first two rows are skipped. Each further row needs at least 20 comma-separated
        // columns in the order read below, so text fields such as the intro cannot contain commas.
        for(int i = 2; i<table.Length; i++)
        {
            string currentRow = table[i];
            string[] data = currentRow.Split(',');
            //ID
            int heroID 			= FileHelper.ParseInt(data[0]);
            //名称
            string heroName 	= data[1];
            //种类
            HeroType heroType 	= (HeroType)(int)System.Enum.Parse(typeof(HeroType), data[2]);
            //等阶
            Grade grade 		= (Grade)(int)System.Enum.Parse(typeof(Grade), data[3]);
            //英雄描述
            string heroIntro 	= data[4];
            //成长性：每一级成长数值
            double heroLevelHPdelta = FileHelper.ParseDouble(data[5]);
            double heroLevelDamageDelta = FileHelper.ParseDouble(data[6]);
            //初始属性
            double heroHPbase 	= FileHelper.ParseDouble(data[7]);
            double heroRankHPDelta 	= FileHelper.ParseDouble(data[8]);
            double heroDamageBase = FileHelper.ParseDouble(data[9]);
            double heroRankDamageDelta = FileHelper.ParseDouble(data[10]);
            //需要的魂石数量
            int heroSoulStoneNeeded     = FileHelper.ParseInt(data[11]);
            double heroLevelUpBasePrice = FileHelper.ParseDouble(data[12]);    
            double heroLevelUpDeltaPrice = FileHelper.ParseDouble(data[13]);     
            //攻击间隔
            double heroAtkInterval = FileHelper.ParseDouble(data[14]);
            //站位
            string heroShowPosition = data[15];
            //角度
            string heroShowRotation = data[16];
            //大小缩放
            float heroShowScale = FileHelper.ParseFloat(data[17]);

            // bool.Parse accepts only true or false text in any case; any other value throws.
            bool isStoneDiamondPurchase = bool.Parse(data[18]);

            double stoneStoreSellPrice = FileHelper.ParseDouble(data[19]);

            //构建对象
            HeroInfo hero = new HeroInfo(heroID, 
                                         heroName,
                                         heroType,
                                         grade,
                                         heroIntro,
                                         heroLevelHPdelta,
                                         heroLevelDamageDelta,
                                         heroHPbase,
                                         heroRankHPDelta,
                                         heroDamageBase,
                                         heroRankDamageDelta,
                                         heroSoulStoneNeeded,
                                         heroLevelUpBasePrice,
                                         heroLevelUpDeltaPrice,
                                         heroAtkInterval,
                                         heroShowPosition,
                                         heroShowRotation,
                                         heroShowScale,
                                         isStoneDiamondPurchase,
                                         stoneStoreSellPrice);
            // Add throws on a repeated hero ID, so each ID may appear only once in the table.
            AllHeroInfo.Add(heroID,hero);
        }
        #endregion
        //初始化完成
        IsInitialized = true;

        //魂石初始化
        SoulStoneManager.SharedInstance.InitializeAllSoulStone();
    }

    //获得排列后的英雄列表
    public List<HeroInfo> GetHeroListSortedByGrade()
    {
        // Result order is the Princess, then unlocked heroes in reverse HeroGradeComparer order,
        // then locked heroes in dictionary enumeration order. Hero 0 is kept out of the first pass
        // so the final Insert puts her at the front.
        List<HeroInfo> heroList = new List<HeroInfo>();
        //首先添加已解锁的英雄
        foreach(var item in AllHeroInfo)
        {
            //已解锁
            if(item.Value.IsUnlocked==true)
            {
                //公主不等级
                if(item.Value.HeroID!=0)
                {
                    heroList.Add(item.Value);       
                }
            }
        }
        //列表内按品质大小排序
        heroList.Sort(new HeroGradeComparer());
        heroList.Reverse();
        //最后添加未解锁的英雄
        foreach(var item in AllHeroInfo)
        {
            if(item.Value.IsUnlocked==false)
            {
                heroList.Add(item.Value);
            }
        }
        //最后添加公主
        heroList.Insert(0,Princess);
        return heroList;
    }
    //根据参数决定是否反转，主界面列表公主永远在第一个
    public List<HeroInfo> GetSortedHeroList(bool isReverse)
    {
        List<HeroInfo> heroList = new List<HeroInfo>();
        //首先添加已解锁的英雄
        foreach(var item in AllHeroInfo)
        {
            //已解锁
            if(item.Value.IsUnlocked==true)
            {
                //公主不参与排列
                if(item.Value.HeroID!=0)
                {
                    heroList.Add(item.Value);       
                }
            }
        }
        //列表内按战斗力排序
        heroList.Sort();
        if(isReverse)
        {
            heroList.Reverse();
        }
        //最后添加公主
        heroList.Insert(0,Princess);
        return heroList;
    }
    //获得战斗力最强的英雄信息
    public HeroInfo GetBestHeroInfo()
    {
        // The Princess is filtered by HeroType here rather than by ID 0. With no other unlocked
        // hero, heroList[0] throws ArgumentOutOfRangeException.
        List<HeroInfo> heroList = new List<HeroInfo>();
        //首先添加已解锁的英雄
        foreach(var item in AllHeroInfo)
        {
            //已解锁
            if(item.Value.IsUnlocked==true)
            {
                //主角不参与排序
                if(item.Value.HeroType!=HeroType.Princess)
                {
                    heroList.Add(item.Value);       
                }
            }
        }
        //列表内按战斗力排序
        heroList.Sort();
        heroList.Reverse();
        return heroList[0];
    }

    public HeroInfo GetHeroInfoByID(int id)
    {
        if(AllHeroInfo.ContainsKey(id))
        {
            return AllHeroInfo[id];
        }
        else
        {           
            return null;
        }
    }

    //筛选已解锁的同类型英雄
    public List<HeroInfo> GetUnlockedHeroListByHeroType(HeroType type)
    {
        List<HeroInfo> heroList = new List<HeroInfo>();
        foreach(var key in AllHeroInfo)
        {
            if(key.Value.HeroType==type && key.Value.IsUnlocked==true)
            {
                heroList.Add(key.Value);
            }
        }
        return heroList;
    }
    //获得已解锁战斗力总和
    public double GetCurrentTeamPower()
    {
        // The Princess counts along with every other unlocked hero; locked heroes add nothing.
        double totalPower = 0;
        foreach(var item in AllHeroInfo)
        {
            if(item.Value.IsUnlocked)
            {
                totalPower += item.Value.CurrentPower;    
            }
        }
        return totalPower;
    }

    //以id数组更新战斗队列
    public void SetFightList(int[] heroIDArray)
    {
        // The array is stored as given, not copied. An ID missing from AllHeroInfo throws
        // KeyNotFoundException with the list already cleared and partly refilled.
        CurrentFightIDArray = heroIDArray;

        CurrentFightList.Clear();
        for(int i=0;i<heroIDArray.Length;i++)
        {
            HeroInfo heroInfo = AllHeroInfo[heroIDArray[i]];
            CurrentFightList.Add(heroInfo);
        }
    }

    public int GetUnlockedHeroNumber()
    {
        int unlockNumber = 0;
        foreach(var item in AllHeroInfo)
        {
            // The Princess is counted too.
            if(item.Value.IsUnlocked)
            {
                unlockNumber++;
            }
        }
        return unlockNumber;
    }

    public List<HeroInfo> GetHeroListByGrade(Grade grade)
    {
        List<HeroInfo> heroList = new List<HeroInfo>();
        foreach(var item in AllHeroInfo)
        {
            HeroInfo heroInfo = item.Value;

            // Excludes hero 0 but includes locked heroes.
            if(heroInfo.HeroGrade==grade && heroInfo.HeroID!=0)
            {
                heroList.Add(heroInfo);
            }
        }
        return heroList;
    }


    //新英雄解锁，重新计算战斗力，并自动添加上阵
    public void OnNewHeroUnlocked(HeroInfo hero)
    {
        // Appends without a duplicate check, then rebuilds the ID array from the list so both keep
        // the same order. Outside the game scene, the main menu stand is reset before the save.
        CurrentFightList.Add(hero);
        CurrentFightIDArray = new int[CurrentFightList.Count];
        for(int i =0;i < CurrentFightIDArray.Length;i++)
        {
            CurrentFightIDArray[i]=CurrentFightList[i].HeroID;
        }

        //角色刷新，
        if(!GameStateManager.isGameScene)
        {
            MainMenuHeroShow.SharedInstance.ResetHeroStand();
        }
        //更新
        ServerDataManager.SharedInstance.SaveGameData();
    }

    //尝试获得可以进阶的英雄，没有的返回-1
    public int TryGetRankUpHeroID()
    {
        foreach(var key in AllHeroInfo)
        {
            //不判断是否解锁了
            if(key.Value.HeroID!=0 && key.Value.HeroRank!=5)
            {
                int soulStoneNeeded = key.Value.HeroSoulStoneNeeded;
                int currentStoneNumber = User.Me.GetSoulStoneNumberByHeroID(key.Value.HeroID);
                if(currentStoneNumber >= soulStoneNeeded)
                {
                    return key.Value.HeroID;
                }
            } 
        }
        return -1;
    }

    //生成保存数据
    public string BuildSaveKey()
    {
        // The trailing comma is cut with Substring, which throws when AllHeroInfo is empty because
        // the length would be -1.
        string key = string.Empty;
        foreach(var item in AllHeroInfo)
        {
            key += item.Value.BuildSaveKey() + ",";
        }
        //移除最后的,
        return key.Substring(0, key.Length-1);
    }
    //初始化数据
    public void InitializeDataInServer()
    {
        //初始化给服务器，至此该模块初始化完成
        ServerDataManager.SharedInstance.SaveGameData();
        // The save runs before CurrentFightList is rebuilt from CurrentFightIDArray, and the
        // rebuild needs every stored ID in the catalogue.
        SetFightList(CurrentFightIDArray);
    }
    //读取读档数据
    public void ResolveCurrentKey(string key)
    {
        // Each record is split on '#' and passed whole to the hero named by its first field. An ID
        // not in AllHeroInfo throws, and heroes without a record keep their current state.
        string[] heroData = key.Split(',');
        //这样的复杂逻辑就不写到数据处理了
        for(int i=0;i<heroData.Length;i++)
        {
            string[] keys = heroData[i].Split('#');
            //读取此个英雄的存储数据
            int currentHeroID = FileHelper.ParseInt(keys[0]);
            AllHeroInfo[currentHeroID].ResolveKeyData(keys);
        }
    }
    #endregion

}
