/*
 * Holds one pet's table data together with its changing progress (level, availability, unlock
 * state and last gather time), and derives costs, score bonus and the gather countdown from them.
 * The constructor parses two grade-chance strings into dictionaries used later by
 * GetSearchedResultItem. TrySetAvailable opens a pet for purchase. UnlockPet and LevelUp then
 * spend diamonds or gold depending on IsDiamondUpgradePet and save through ServerDataManager.
 * BuildSaveKey and ResolveKey round-trip the progress as '#'-separated fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PetInfo{

	public PetInfo(int petID, string petname, Grade petgrade, int petmaxlevel, string petintro,string petunlockintro, PetUnlockType petunlocktype, double petunlockdemandvalue, int ispetcostdiamond, double petpurchasecost, double petlevelupbasecost, double petlevelupdeltacost,
	               float petextrascorebase, float petextrascoredelta, string petskillintro, double petgathertimeneeded, float petgathersoulstonechance, string petgatherinfointro, string petsoulstonegathergradekey, string petequipgathergradekey)
	{
		PetID = petID;
		PetName = petname;
		PetGrade = petgrade;
		PetMaxLevel = petmaxlevel;
		PetIntro = petintro;
        PetUnlockIntro = petunlockintro;
		PetUnlockType = petunlocktype;
		PetUnlockDemandValue = petunlockdemandvalue;
		// Only the value 1 selects diamonds; every other value means gold.
		if(ispetcostdiamond==1)
			IsDiamondUpgradePet = true;
		else
			IsDiamondUpgradePet = false;
		PetPurchaseCost = petpurchasecost;
		PetLevelUpBaseCost = petlevelupbasecost;
		PetLevelUpDeltaCost = petlevelupdeltacost;
		PetExtraScoreBase = petextrascorebase;
		PetExtraScoreDelta = petextrascoredelta;
		PetSkillIntro = petskillintro;
		PetGatherTimeNeeded = petgathertimeneeded;
		PetGatherSoulStoneChance = petgathersoulstonechance;
		PetGatherInfoIntro = petgatherinfointro;
		PetSoulStoneGatherGradeKey = petsoulstonegathergradekey;
		PetEquipGatherGradeKey = petequipgathergradekey;
		// With MinValue the elapsed time is huge, so a pet that was never unlocked reports its
		// gather as finished and 0 seconds left.
		LastGatherTime = DateTime.MinValue ;
		IsPetUnlocked = false;
        IsPetAvailable = false;
		PetGatherSoulStoneGrade = new Dictionary<Grade, double>();
		PetGatherEquipmentGrade = new Dictionary<Grade, double>();
		// Must run after both grade keys are assigned and both dictionaries are created, because
		// it reads the former and adds to the latter.
		InitializePetGatherDictionary(); 
	}

	public int PetID
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物名.
	/// </summary>
	public string PetName
	{
		get;
		private set;	
	}

	/// <summary>
	/// 宠物品阶.
	/// </summary>
	public Grade PetGrade
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物当前等级.
	/// </summary>
	public int PetLevel
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物的最大等级.
	/// </summary>
	public int PetMaxLevel
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物简介.
	/// </summary>
	public string PetIntro
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物技能简介.
	/// </summary>
	public string PetSkillIntro
	{
		get;
		private set;
	}

	/// <summary>
	/// 寻宝需要的时间.
	/// </summary>
	public double PetGatherTimeNeeded
	{
		get;
		private set;
	}


    /// <summary>
    /// 寻宝需要时间的秒数.
    /// </summary>
    public double PetGatherTimeSeconds{
		get{
			// PetGatherTimeNeeded is in hours, so 1.5 gives 5400 seconds.
			return PetGatherTimeNeeded * (double)(3600);
		}
	}

	/// <summary>
	/// 寻宝剩余时间(秒数).
	/// </summary>
	/// <value>The left gather time in seconds.</value>
	public double LeftGatherTimeInSeconds{
		get{
            // With 7200 seconds needed and 1800 elapsed, this returns 5400. Once 7200 or more have
            // elapsed it returns 0, never a negative value.
            if ((ServerManager.SharedInstance.CurrentServerTime - LastGatherTime).TotalSeconds >= PetGatherTimeSeconds)
            {

				return 0d;

			}
			return PetGatherTimeSeconds - (ServerManager.SharedInstance.CurrentServerTime - LastGatherTime).TotalSeconds;
		}
	}

	/// <summary>
	/// 对应的宠物是否已经收取寻宝结果.
	/// </summary>
	/// <value><c>true</c> if this instance is already gathered; otherwise, <c>false</c>.</value>
	public bool IsAlreadyGathered{
		get{
            // Uses the same test as LeftGatherTimeInSeconds, so this is true exactly when that
            // property returns 0.
            return ((ServerManager.SharedInstance.CurrentServerTime - LastGatherTime).TotalSeconds >= PetGatherTimeSeconds);
		}
    }

    /// <summary>
    /// 宠物购买价格.
    /// </summary>
    public double PetPurchaseCost
	{
		get;
		private set;
	}

    /// <summary>
    /// 宠物解锁方式说明.
    /// </summary>
    public string PetUnlockIntro
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物解锁方式类型.
	/// </summary>
	public PetUnlockType PetUnlockType
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 宠物解锁方式的固定要求值.
	/// </summary>
	public double PetUnlockDemandValue
	{
		get;
		private set;
	}

	/// <summary>
	/// 此宠物是否需要钻石升级.
	/// </summary>
	public bool IsDiamondUpgradePet
	{
		get;
		private set;
	}

	/// <summary>
	/// 此宠物的升级花费公式中的基础值.
	/// </summary>
	public double PetLevelUpBaseCost
	{
		get;
		private set;
	}

	/// <summary>
	/// 此宠物的升级花费公式中的增量值.
	/// </summary>
	public double PetLevelUpDeltaCost
	{
		get;
		private set;
	}


	/// <summary>
	/// 根据当前的等级，升级的价格.
	/// </summary>
	/// <value>The pet current level up cost.</value>
	public double PetCurrentLevelUpCost{
		get {
			// Linear in level: base 100, delta 20, level 3 gives 100 + 2 * 20 = 140. Level 1 costs
			// exactly the base.
			return PetLevelUpBaseCost + (PetLevel - 1) * PetLevelUpDeltaCost;		
		}
	}

	/// <summary>
	/// 此宠物的额外得分-初始值.
	/// </summary>
	public float PetExtraScoreBase
	{
		get;
		private set;
	}

	/// <summary>
	/// 此宠物的额外得分-增量.
	/// </summary>
	public float PetExtraScoreDelta
	{
		get;
		private set;
	}

	/// <summary>
	/// 根据当前的等级，此宠物的额外游戏得分.
	/// </summary>
	/// <value>The pet current extra score.</value>
	public float PetCurrentExtraScore{
		get{
			// Same linear form as the cost: base 5, delta 0.5, level 4 gives 6.5.
			return PetExtraScoreBase + (PetLevel - 1) * PetExtraScoreDelta;
		}
	}

	/// <summary>
	/// 此宠物寻宝爬塔产出的魂石的品阶key.
	/// </summary>
	public string PetSoulStoneGatherGradeKey
	{
		get;
		private set;
	}

	/// <summary>
	/// 此宠物寻宝爬塔产出的装备的品阶key.
	/// </summary>
	public string PetEquipGatherGradeKey
	{
		get;
		private set;

	}

	/// <summary>
	/// 此宠物的寻宝信息简介.
	/// </summary>
	public string  PetGatherInfoIntro
	{
		get;
		private set;

	}

	/// <summary>
	/// 此宠物爬塔产出的魂石的品阶及概率.
	/// </summary>
	public Dictionary<Grade,double> PetGatherSoulStoneGrade
	{
		get;
		private set;
	}

	/// <summary>
	/// 此宠物爬塔产出的装备的品阶及概率.
	/// </summary>
	public Dictionary<Grade,double> PetGatherEquipmentGrade
	{
		get;
		private set;	
	}

	/// <summary>
	/// 寻宝爬塔产出的是魂石概率.
	/// </summary>
	public float PetGatherSoulStoneChance
	{
		get;
		private set;
	}

	/// <summary>
	/// 宠物是否已经达到最大等级.
	/// </summary>
	public bool IsReachMaxLevel{
		get{
			return (PetLevel >= PetMaxLevel);
		}
	}

	/// <summary>
	/// 宠物是否已经解锁.
	/// </summary>
	public bool IsPetUnlocked
	{
		get;
		private set;
	}

	/// <summary>
	/// 上一次的寻宝时间.
	/// </summary>
	public DateTime LastGatherTime
	{
		get;
		private set;
	}
		
	/// <summary>
	/// 此宠物是否游戏中当前所选择的宠物
	/// </summary>
	/// <value><c>true</c> if this instance is selected in game; otherwise, <c>false</c>.</value>
	public bool IsSelectedInGame{
		get{
            return PetID == PetManager.SharedInstance.CurrentSelectPetID;
		}
	}

    /// <summary>
    /// 宠物是否已经达到解锁条件.
    /// </summary>
    public bool IsPetAvailable
    {
        get;
        private set;
    }
    #region soulstone

    /// <summary>
    /// Each key is split into '$' groups, and each group holds alternating grade name and chance
    /// separated by '#', such as "&lt;grade&gt;#0.7#&lt;grade&gt;#0.3". An odd token count, an
    /// unknown or empty grade name, or a repeated grade throws.
    /// </summary>
    public void InitializePetGatherDictionary()
    {
		
        string soulst = PetSoulStoneGatherGradeKey;
        string egf = PetEquipGatherGradeKey;
        string[] ss_key = soulst.Split('$');
        for (int i = 0; i < ss_key.Length; i++)
        {
            string[] sss_key = ss_key[i].Split('#');
            for (int j = 0; j < sss_key.Length; j += 2)
            {
                PetGatherSoulStoneGrade.Add((Grade)(int)Enum.Parse(typeof(Grade), sss_key[j]), FileHelper.ParseDouble(sss_key[j + 1]));
            }
        }
        string[] ee_key = egf.Split('$');
        for (int k = 0; k < ee_key.Length; k++)
        {
            string[] eee_key = ee_key[k].Split('#');
            for (int l = 0; l < eee_key.Length; l += 2)
            {
                PetGatherEquipmentGrade.Add((Grade)(int)Enum.Parse(typeof(Grade), eee_key[l]), FileHelper.ParseDouble(eee_key[l + 1]));
            }
        }
    }

	public string BuildSaveKey()
    {
        // Booleans are written as "True" or "False", which bool.Parse reads back in ResolveKey.
        // The time is written as a timestamp through TimeHelper.
        return PetID.ToString()+ "#"
			+PetLevel.ToString()+"#"
			+IsPetAvailable.ToString() + "#"
			+IsPetUnlocked.ToString() +"#"
			+TimeHelper.GetTimeStamp(LastGatherTime).ToString();
    }
    
    public void ResolveKey(string[] data)
	{
        // data[0] holds the id and is skipped here; PetManager uses it to pick which pet receives
        // the data.
        PetLevel = FileHelper.ParseInt(data[1]);
        IsPetAvailable = bool.Parse(data[2]);
        IsPetUnlocked = bool.Parse(data[3]);
        LastGatherTime = TimeHelper.GetDateTime(data[4]);
	}
    #endregion

    public void TrySetAvailable()
    {
        // Each case returns early when its condition is unmet, so this can set IsPetAvailable to
        // true but never back to false. SevenLogin always returns here. Tutorial and any unlisted
        // type fall through to available at once.
        switch (PetUnlockType)
        {
            case PetUnlockType.ArriveLevel:  //通过触发关卡解锁.
                // The current stage must be strictly above the demand value: a demand of 10 needs
                // stage 11.
                if (StageManager.SharedInstance.CurrentStage <= PetUnlockDemandValue)
                {
                    return;
                }
                break;
            case PetUnlockType.EndlessModeScore: //通过终局得分解锁.
                if (User.Me.EndlessModeHighScore < PetUnlockDemandValue)
                {
                    return;
                }
                break;
            case PetUnlockType.SevenLogin:  //通过连续登录解锁.
                return;
            case PetUnlockType.HeroNum: //通过英雄个数解锁.
                // The demand is compared plus one: a demand of 2 needs at least 3 unlocked heroes.
                if (HeroManager.SharedInstance.UnlockedHeroNumber < (PetUnlockDemandValue + 1))
                {
                    return;
                }
                break;
            case PetUnlockType.Tutorial:
                break;
        }
        IsPetAvailable = true;
    }

    /// <summary>
    /// 测试时可用.
    /// </summary>

    public void SetAvailableImmediately()
    {
        IsPetAvailable = true;
    }

	/// <summary>
	/// 解锁这个宠物
	/// </summary>
	public void UnlockPet()
	{
        // Purchase requires availability. Success sets level 1, marks the pet unlocked and starts
        // the gather timer at the current server time, so the first gather takes the full
        // duration. The save at the end runs in every branch, including failures.
        if(IsPetAvailable)
        {
            if(IsDiamondUpgradePet)
            {
                if(User.Me.CurrentDiamond>=PetPurchaseCost)
                {
                    User.Me.SpendDiamond(PetPurchaseCost);
                    PetLevel = 1;
                    IsPetUnlocked = true;
                    LastGatherTime = ServerManager.SharedInstance.CurrentServerTime;
                   
                    DataAnalysisManager.SharedInstance.OnUseDiamond(PetPurchaseCost, "宠物解锁");
                }
                else
                {
                    MessageBox.SharedInstance.ShowShortMessage("钻石不足");
                }
            }
            else
            {
                if(User.Me.CurrentGold>=PetPurchaseCost)
                {
                    User.Me.SpendGold(PetPurchaseCost);
                    PetLevel = 1;
                    IsPetUnlocked = true;
                    LastGatherTime = ServerManager.SharedInstance.CurrentServerTime;
                    DataAnalysisManager.SharedInstance.OnPurchase("宠物解锁", 1, PetPurchaseCost);
                }
                else
                {
                    MessageBox.SharedInstance.ShowShortMessage("金币不足");
                }
            }
        }
        else
        {
            Debuger.Log("A pet cannot be purchased before it is available");
        }
        ServerDataManager.SharedInstance.SaveGameData();
	}

	public void TestUnlock()
	{
		PetLevel = 1;
		IsPetAvailable = true;
		IsPetUnlocked = true;
		LastGatherTime = ServerManager.SharedInstance.CurrentServerTime;
	}

	public void UnlockFirstPet()
	{
		IsPetAvailable = true;
		IsPetUnlocked = true;
		PetLevel = 1;
		LastGatherTime = ServerManager.SharedInstance.CurrentServerTime;
        // Skips both the availability check and the cost, then selects the pet. SelectThisPet
        // needs IsPetUnlocked, which is already set.
        SelectThisPet();
    }

    /// <summary>
    /// 则此宠物为当前选择的宠物.
    /// </summary>
    public void SelectThisPet()
	{
        // Locked pets are ignored, so the selection and the save happen only for an unlocked pet.
        if (IsPetUnlocked)
        {
            PetManager.SharedInstance.SelectPet(PetID);
            ServerDataManager.SharedInstance.SaveGameData();
        }
	}

	/// <summary>
	/// 宠物升级.
	/// </summary>
	public void LevelUp()
	{
		// The cost is read at the current level before the increment. Going from level 3 to 4 with
		// base 100 and delta 20 costs 140. The save runs whether or not the level changed.
		if(PetLevel < PetMaxLevel)
		{
			if(IsDiamondUpgradePet)
			{
				if(User.Me.CurrentDiamond>=PetCurrentLevelUpCost)
				{
					User.Me.SpendDiamond(PetCurrentLevelUpCost);
					DataAnalysisManager.SharedInstance.OnUseDiamond(PetCurrentLevelUpCost, "宠物升级");
					PetLevel++;
				}
				else
				{
					MessageBox.SharedInstance.ShowShortMessage("钻石不足");
				}
			}
			else
			{
				if(User.Me.CurrentGold>=PetCurrentLevelUpCost)
				{
					User.Me.SpendGold(PetCurrentLevelUpCost);
					DataAnalysisManager.SharedInstance.OnPurchase("宠物升级", 1, PetCurrentLevelUpCost);
					PetLevel++;
				}
				else
				{
					MessageBox.SharedInstance.ShowShortMessage("金币不足");
				}
			}
		}
		else
		{
			MessageBox.SharedInstance.ShowShortMessage("已达到最大等级");
		}
		ServerDataManager.SharedInstance.SaveGameData();

	}

	/// <summary>
	/// 寻宝完成后重置寻宝时间信息.
	/// </summary>
	public void ResetGatherInfo()
	{
		// Restarting the timer at the current server time makes IsAlreadyGathered false again
		// until the full gather time has passed.
		LastGatherTime = ServerManager.SharedInstance.CurrentServerTime;
	}
	
	public object GetSearchedResultItem()
	{
		// Both arrays hold 5 slots, so each grade dictionary may contain at most five grades.
		Grade[] grade =new Grade[5];
		double[] chance =new double[5] ;
		int j =0;
		bool issoul =false;
		// The roll is an integer from 1 to 100 compared strictly against chance * 100. A chance of
		// 0.3 picks soul stones on rolls 1 to 29.
		int soulrand=UnityEngine.Random.Range(1, 101);
		if(soulrand <PetGatherSoulStoneChance*100)
		{
			issoul=true;
		}
		if (issoul)
		{
			foreach (var soul in PetGatherSoulStoneGrade)
			{
				grade[j] = soul.Key;
				chance[j] = soul.Value;
				j++;
			}

			int num = PetGatherSoulStoneGrade.Count;
			// Walks the grades in the dictionary's enumeration order, subtracting each chance *
			// 100 (truncated) from the roll until one fits. With chances 0.6 and 0.4, a roll of 45
			// takes the first grade, and a roll of 75 becomes 15 and takes the second. The last
			// grade takes whatever is left.
			int random = UnityEngine.Random.Range(1, 101);
			for (int i = 0; i < num; i++)
			{
				if (random < chance[i]*100)
				{
					
					// Draws one item uniformly from that grade's list. The list must not be empty,
					// because Range(0, 0) yields 0 and indexing would throw.
					int randomnum=UnityEngine.Random.Range(0, SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(grade[i]).Count) ;
					return SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(grade[i])[randomnum];
				}
				else {
					random -=(int)(chance[i]*100);
					if(i==num-1)
					{
						int randomnum=UnityEngine.Random.Range(0, SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(grade[i]).Count) ;
						return SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(grade[i])[randomnum];
					}
				}
			}
		}
		else {
			foreach (var equip in PetGatherEquipmentGrade)
			{
				grade[j] = equip.Key;
				chance[j] = equip.Value;
				j++;
			}		
			int num = PetGatherEquipmentGrade.Count;
			int random = UnityEngine.Random.Range(1, 101);
			for (int i = 0; i < num; i++)
			{
				if (random < chance[i]*100)
				{
					int randomnum=UnityEngine.Random.Range(0, EquipmentManager.SharedInstance.GetEquipmentListByGrade(grade[i]).Count) ;
					return EquipmentManager.SharedInstance.GetEquipmentListByGrade(grade[i])[randomnum];
				}
				else {
					random -=(int)(chance[i]*100);
					if(i==num-1)
					{
						int randomnum=UnityEngine.Random.Range(0, EquipmentManager.SharedInstance.GetEquipmentListByGrade(grade[i]).Count) ;
						return EquipmentManager.SharedInstance.GetEquipmentListByGrade(grade[i])[randomnum];
					}
				}
			}		
		}

        // Reached only when the chosen dictionary is empty.
        return null;
    }

}
