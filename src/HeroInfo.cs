/*
 * Holds one hero's fixed table data and its changing progress (rank, level, unlock state, equipped
 * items), and derives HP, damage, regeneration and power from them. Every change to level, rank or
 * equipment ends in RefreshCurrentState, which recomputes the derived stats that CompareTo and the
 * team power sum read. Unlocking, levelling and ranking up also spend soul stones, save through
 * ServerDataManager and notify HeroManager. BuildSaveKey and ResolveKeyData turn the progress into
 * a '#'-separated record and back. Caps come from the player's main progress in User.Me: rank
 * stops at 5 and level at MaxLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Comparison order is CurrentPower ascending, so a plain List.Sort() puts the weakest hero first.
/// </summary>
public class HeroInfo :IComparable<HeroInfo>
{

    

    /// <summary>
    /// Table constructor used when loading hero data. Progress starts at rank 1 and level 1 with no
    /// equipment, and the show position and rotation strings are parsed into vectors. Heroes with
    /// ID 0 or 1 start unlocked and get their stats computed at once. Every other hero stays locked
    /// with derived stats at 0 until UnlockHero or ResolveKeyData runs.
    /// </summary>
    public HeroInfo (int heroID, 
                     string heroName, 
                     HeroType heroType, 
                     Grade grade, 
                     string heroIntro, 
                     double heroLevelHPdelta, 
                     double heroLevelDamageDelta, 
                     double heroHPbase, 
                     double heroRankHPdelta,
                     double heroDamageBase, 
                     double heroRankDamageDelta, 
                     int heroSoulStoneNeeded, 
                     double heroLevelUpBasePrice, 
                     double heroLevelUpDeltaPrice, 
                     double heroAtkInterval,
                     string heroShowPosition,
                     string heroShowRotation,
                     float heroShowScale,
                     bool isStoneDiamond,
                     double stoneStorePrice)
    {
        HeroID 				= heroID;
        HeroName 			= heroName;
        HeroType 			= heroType;
        HeroGrade 			= grade;
        HeroIntro 			= heroIntro;
        HeroLevelHPDelta 	= heroLevelHPdelta;
        HeroLevelDamageDelta = heroLevelDamageDelta;
        HeroHPBase 			= heroHPbase;
        HeroRankHPDelta 	= heroRankHPdelta;
        HeroDamageBase 		= heroDamageBase;
        HeroRankDamageDelta = heroRankDamageDelta;
        HeroSoulStoneNeeded = heroSoulStoneNeeded;
        HeroLevelUpBasePrice = heroLevelUpBasePrice;
        HeroLevelUpDeltaPrice = heroLevelUpDeltaPrice;
        HeroAtkInterval 	= heroAtkInterval;
        //新增英雄数据
        HeroRank = 1;
        HeroLevel = 1;
        HeroCurrentEquipment = new Dictionary<EquipmentType, EquipmentInfo>();

        // Parsed once here; HeroInfoHeroShow later uses the rotation vector as Euler angles for
        // the display model.
        HeroShowPosition 	= FileHelper.GetVectorFromString(heroShowPosition);
        HeroShowRotation 	= FileHelper.GetVectorFromString(heroShowRotation);
        HeroShowScale 		= heroShowScale;

        IsStoneDiamondPurchase = isStoneDiamond;
        StoneStoreSellPrice = stoneStorePrice;

        //英雄0为公主，默认解锁
        if(HeroID<=1)
        {
            IsUnlocked = true;
            HeroRank = 1;
            // Computing stats reads User.Me, so the player data must exist before an unlocked hero
            // is built; for the Princess this also sets her level to User.Me.CurrentLevel.
            RefreshCurrentState();
        
        }
        else
        {
            IsUnlocked = false;

        }

        //根据英雄类型匹配武器类型
        switch (heroType)
        {
            // Princess has no case, so her MatchedWeaponType stays at the enum's default value.
            case HeroType.Arch:
            MatchedWeaponType = WeaponType.Bow;
            break;

            case HeroType.Warrior:
            MatchedWeaponType = WeaponType.Sword;
            break;

            case HeroType.Mage:
            MatchedWeaponType = WeaponType.Wand;
            break;

            case HeroType.Priest:
            MatchedWeaponType = WeaponType.Staff;
            break;
        }
    }
    //重载构造函数，作为随机英雄用
    public HeroInfo (int heroID, 
                     string heroName, 
                     HeroType heroType, 
                     Grade grade, 
                     string heroIntro, 
                     double heroLevelHPdelta, 
                     double heroLevelDamageDelta, 
                     double heroHPbase, 
                     double heroRankHPdelta,
                     double heroDamageBase, 
                     double heroRankDamageDelta, 
                     int heroSoulStoneNeeded, 
                     double heroLevelUpBasePrice, 
                     double heroLevelUpDeltaPrice, 
                     double heroAtkInterval)
    {
        // Unlike the table constructor, this one leaves HeroRank, HeroLevel and the show transform
        // at their defaults (rank 0, level 0, zero vectors and scale). It also computes no stats,
        // so CurrentPower stays 0 until RefreshCurrentState is called, and the hero counts as
        // unlocked from the start.
        HeroID 				= heroID;
        HeroName 			= heroName;
        HeroType 			= heroType;
        HeroGrade 			= grade;
        HeroIntro 			= heroIntro;
        HeroLevelHPDelta 	= heroLevelHPdelta;
        HeroLevelDamageDelta = heroLevelDamageDelta;
        HeroHPBase 			= heroHPbase;
        HeroRankHPDelta 	= heroRankHPdelta;
        HeroDamageBase 		= heroDamageBase;
        HeroRankDamageDelta = heroRankDamageDelta;
        HeroSoulStoneNeeded = heroSoulStoneNeeded;
        HeroLevelUpBasePrice = heroLevelUpBasePrice;
        HeroLevelUpDeltaPrice = heroLevelUpDeltaPrice;
        HeroAtkInterval 	= heroAtkInterval;
        //新增英雄数据
        IsUnlocked = true;
        HeroCurrentEquipment = new Dictionary<EquipmentType, EquipmentInfo>();
        //根据英雄类型匹配武器类型
        switch (heroType)
        {
            case HeroType.Arch:
            MatchedWeaponType = WeaponType.Bow;
            break;

            case HeroType.Warrior:
            MatchedWeaponType = WeaponType.Sword;
            break;

            case HeroType.Mage:
            MatchedWeaponType = WeaponType.Wand;
            break;

            case HeroType.Priest:
            MatchedWeaponType = WeaponType.Staff;
            break;
        }
    }
    #region 静态属性
    public int HeroID {get; private set;}
    public HeroType HeroType {get; private set;}
    public Grade HeroGrade {get;private set;}
    public string HeroName {get; private set;}
    public string HeroIntro {get;private set;}
    public float HeroShowScale {get;private set;}
    public Vector3 HeroShowPosition {get;private set;}
    public Vector3 HeroShowRotation {get;private set;}

    public double HeroHPBase {get; private set;}
    public double HeroLevelHPDelta {get; private set;}
    public double HeroRankHPDelta {get; private set;}
    public double HeroDamageBase {get; private set;}
    public double HeroLevelDamageDelta {get; private set;}
    public double HeroRankDamageDelta {get; private set;}
    //每阶段需求的魂石数量
    public int HeroSoulStoneNeeded {get; private set;}
    //升级价格
    public double HeroLevelUpBasePrice {get; private set;}
    public double HeroLevelUpDeltaPrice {get; private set;}
    //攻击间隔
    public double HeroAtkInterval {get; private set;}

    //是否足够魂石可以解锁或者升阶
    public bool CanUnlockOrRankUp
    {
        get
        {
            // Needs at least HeroSoulStoneNeeded stones for this ID and a rank below the cap of 5,
            // the same cap RankUp uses. It also reads true for locked heroes, so one check serves
            // both unlocking and ranking up.
            if(User.Me.GetSoulStoneNumberByHeroID(HeroID)>=HeroSoulStoneNeeded&&HeroRank!=5)
            {
                return true;   
            }
            else
            {
                return false;
            }
        } 
    }
    //英雄匹配的武器类型
    public WeaponType MatchedWeaponType {get; private set;}
    //当前英雄最大等级，根据阶级有关
    public int MaxLevel
    {
        get
        {
            //未解锁的最大等级，和当前主线进度相同
            if(IsUnlocked==false)
            {
                // A locked hero's cap follows the player's main progress, as the Princess's does
                // below.
                return User.Me.CurrentLevel;
            }
            //主角的等级和主进度相同
            if(HeroType==HeroType.Princess)
            {
                return User.Me.CurrentLevel;
                
            }
            // Each rank allows 20 levels, capped by the main progress. For example, rank 2 with
            // CurrentLevel 55 gives min(40, 55) = 40, and rank 3 with CurrentLevel 35 gives 35.
            int retValue = Math.Min(HeroRank*20,User.Me.CurrentLevel);
            // A zero result is raised to 1, so the cap is never below level 1. This happens with
            // rank 0 from the short constructor, or with CurrentLevel 0.
            if(retValue==0)
            {
                return 1;   
            }
            else
            {
                return retValue;   
            }
        }
    }
    #endregion
    #region 动态属性
    //阶数
    public int HeroRank {get; private set;}
    //等级
    public int HeroLevel {get; private set;}
    //是否解锁
    public bool IsUnlocked {get; private set;}
    //当前装备字典
    public Dictionary<EquipmentType, EquipmentInfo> HeroCurrentEquipment {get; private set;}
    //根据当前装备、阶数和等级得到的英雄属性
    public double HeroCurrentMaxHP {get; private set;}
    public double HeroCurrentDamage {get; private set;}
    public double HeroCurrentRege {get; private set;}
    //当前升级所需的金币
    public double CurrentLevelUpPrice {get{return LevelUpData.LevelUpTable[HeroLevel]*GeneralSettings.HeroLevelUpPriceMagnitude;}}
    //当前等级价格//战斗力
    public double CurrentPower {get; private set;}
    //武器
    public WeaponInfo CurrentWeapon
    {
        get
        {
            // The cast expects the Weapon slot to hold a WeaponInfo; a missing slot yields null
            // rather than an exception.
            if(HeroCurrentEquipment.ContainsKey(EquipmentType.Weapon))
            {

                return (WeaponInfo)HeroCurrentEquipment[EquipmentType.Weapon];   
            }
            else
            {
                return null;
            }
        }
    }
    //铠甲
    public ArmourInfo CurrentArmour
    {
        get
        {
            if(HeroCurrentEquipment.ContainsKey(EquipmentType.Armour))
            {
                return (ArmourInfo)HeroCurrentEquipment[EquipmentType.Armour];   
            }
            else
            {
                return null;
            }
        }
    }
    //戒指
    public RingInfo CurrentRing
    {
        get
        {
            if(HeroCurrentEquipment.ContainsKey(EquipmentType.Ring))
            {
                return (RingInfo)HeroCurrentEquipment[EquipmentType.Ring];   
            }
            else
            {
                return null;
            }
        }
    }
    //备选武器？
    public bool HaveAvailableWeapon
    {
        get
        {
            // True only when the slot is empty and the player owns at least one weapon of the
            // matching type. An equipped hero never asks for a quick equip, even if other items
            // exist.
            return (User.Me.GetWeaponListByWeaponType(MatchedWeaponType).Count>0)
                &&(CurrentWeapon==null);
        }
    }
    public bool HaveAvailableArmour
    {
        get
        {
            // Armour and rings have no class restriction, so any owned piece of that equipment
            // type counts.
            return (User.Me.GetEquipmentListByEquipType(EquipmentType.Armour).Count>0)&&(CurrentArmour==null);
        }
    }
    public bool HaveAvailableRing
    {
        get
        {
            return (User.Me.GetEquipmentListByEquipType(EquipmentType.Ring).Count>0)&&(CurrentRing==null);
        }
    }
    public bool NeedQuickEquip
    {
        get
        {
            // True if any of the three slots is empty while a fitting spare item is owned.
            return HaveAvailableWeapon||HaveAvailableArmour||HaveAvailableRing;
        }
    }
    //技能
    public SkillInfo HeroNormalSkill {get; private set;}

    public ArtifactInfo Artifact {get; private set;}
    //用于区分陌生人英雄
    public bool IsFrinedHero{get; private set;}

    public bool IsStrangerHero {get; private set;}

    public User Owner {get; private set;}
    //是否钻石购买
    public bool IsStoneDiamondPurchase{get;private set;}
    //石头商店出售价格
    public double StoneStoreSellPrice{get;private set;}


    #endregion
    #region 方法

    /// <summary>
    /// Orders by CurrentPower ascending. A null other counts as smaller, so nulls sort before every
    /// hero.
    /// </summary>
    public int CompareTo(HeroInfo other)
    {
        if(other==null)
        {
            return 1;
        }
        else
        {
            return this.CurrentPower.CompareTo(other.CurrentPower);
        }
    }
    //使用静态属性，重新生成一个HeroInfo，不会复制任何动态属性
    public HeroInfo BaseCopy()
    {
        // Uses the short constructor, so the copy is unlocked at rank 0 and level 0, with empty
        // equipment and zero stats, and is marked as a friend hero. Only the normal skill is
        // carried over; artifact, owner and equipment are not.
        HeroInfo newHero = new HeroInfo(HeroID, HeroName, HeroType, HeroGrade, HeroIntro, HeroLevelHPDelta,
                                               HeroLevelDamageDelta, HeroHPBase,HeroRankHPDelta, HeroDamageBase,HeroRankDamageDelta,
                                               HeroSoulStoneNeeded, HeroLevelUpBasePrice, HeroLevelUpDeltaPrice, 
                                               HeroAtkInterval);
        //新英雄默认解锁
        newHero.IsFrinedHero = true;
        newHero.SetNormalSkill(HeroNormalSkill);
        return newHero;
    }

    public EquipmentInfo GetCurrentEquipment(EquipmentType equipType)
    {
        if(HeroCurrentEquipment.ContainsKey(equipType))
        {

            return HeroCurrentEquipment[equipType];
        }
        else
        {
            return null;   
        }
    }
    //获取身上装备的属性，没有就返回0
    public double GetCurrentEquipmentBonus(EquipmentType equipType)
    {
        // An empty slot adds 0, so an unequipped hero's HP and damage come from base and growth
        // alone.
        if(GetCurrentEquipment(equipType)!=null)
        {
            EquipmentInfo equip = GetCurrentEquipment(equipType);
            return equip.CurrentValue;
        }
        else
        {
            return 0;  
        }
    }

    #endregion
    #region 数据管理

    /// <summary>
    /// Does nothing for an already unlocked hero. The hero is marked unlocked at rank 1 and
    /// registered with User.Me before its stats are computed. Then HeroSoulStoneNeeded stones are
    /// spent, and HeroManager appends it to the fight list and saves. HeroLevel is kept as it was.
    /// </summary>
    public void UnlockHero()
    {
        if(IsUnlocked==false)
        {
            HeroRank = 1;
            IsUnlocked = true;

            User.Me.AddNewHeroData(this);
            RefreshCurrentState();
            //清除魂石
            User.Me.ConsumeSoulStone(HeroID,HeroSoulStoneNeeded);

            //重新计算队伍战斗力
            HeroManager.SharedInstance.OnNewHeroUnlocked(this);
        }
    }

    /// <summary>
    /// Each level above 1 adds the per-level delta, raised 15% for each rank above 1, and the
    /// matching equipment adds a flat bonus. Example: HPBase 100, HP delta 10, rank 3, level 5, no
    /// armour gives 100 + 4 × 10 × 1.3 = 152. Power is (HP + 3 × regen) × damage / attack interval
    /// / 10. So HP 152, regen 0, damage 30 and interval 1.5 give 304.
    /// </summary>
    public void RefreshCurrentState()
    {
        //主角默认为最高等级
        if(HeroType==HeroType.Princess)
        {
            // The Princess has no separate level progress; her level always follows the player's
            // main progress.
            HeroLevel = User.Me.CurrentLevel;
        }

        HeroCurrentMaxHP = HeroHPBase + (HeroLevel-1)*(HeroLevelHPDelta*(1+(HeroRank-1)*0.15f))+GetCurrentEquipmentBonus(EquipmentType.Armour);
            HeroCurrentDamage = HeroDamageBase +(HeroLevel-1)*(HeroLevelDamageDelta*(1+(HeroRank-1)*0.15f))+GetCurrentEquipmentBonus(EquipmentType.Weapon);
        HeroCurrentRege = GetCurrentEquipmentBonus(EquipmentType.Ring);
        CurrentPower = (HeroCurrentMaxHP+HeroCurrentRege*3)*(HeroCurrentDamage)/HeroAtkInterval/10;
    }

    public void LevelUp()
    {
        // Level ups stop at MaxLevel. No gold is taken in this method.
        if(HeroLevel<MaxLevel)
        {
            HeroLevel++;
            RefreshCurrentState();

            // Every fifth level (5, 10, 15, …) shows a short message about the skill level.
            if(HeroLevel%5==0)
            {
                MessageBox.SharedInstance.ShowShortMessage("技能等级提升！");  
            }
            
            //升级后重新计算日常任务
            TaskManager.SharedInstance.SetHeroDailyTask();
            
            ServerDataManager.SharedInstance.SaveGameData();
            GameSoundManager.SharedInstance.GetSound("HeroLevelUp").Play();
            DataAnalysisManager.SharedInstance.OnPurchase("英雄升级", 1, CurrentLevelUpPrice);
        }
    }

    /// <summary>
    /// Caps rank at 5. The stone count is tested by CanUnlockOrRankUp, not here. Stats are
    /// refreshed with the new rank before the stones are spent and the game is saved.
    /// </summary>
    public void RankUp()
    {
        if(HeroRank<5)
        {
            HeroRank++;
            RefreshCurrentState();

            //消耗魂石
            User.Me.ConsumeSoulStone(HeroID, HeroSoulStoneNeeded);
            ServerDataManager.SharedInstance.SaveGameData();
            GameSoundManager.SharedInstance.GetSound("HeroRankUp").Play();
        }
    }
    //装备武器，或者装备的值发生改变
    public bool LoadNewEquipment(EquipmentInfo equip)
    {
        // A weapon must match the hero's class weapon type; otherwise false is returned and
        // nothing changes. Any other item goes to the slot named by its EquipType. An item already
        // in the slot is unloaded before the new one is loaded and overwrites it, then stats are
        // recomputed. Passing the item already worn unloads and reloads it, which refreshes stats
        // after its value changed.
        if(equip is WeaponInfo)
        {
            //检查是否匹配
            WeaponInfo weapon = equip as WeaponInfo;
            if(weapon.WeaponType==MatchedWeaponType)
            {
                //时候已经有武器
                EquipmentInfo previousWeapon = GetCurrentEquipment(EquipmentType.Weapon);
                if(previousWeapon!=null)
                {
                    //卸除之前的武器
                    previousWeapon.Unload();
                    weapon.Load(this);
                    HeroCurrentEquipment[EquipmentType.Weapon] = weapon;
                }
                else
                {
                    weapon.Load(this);
                    HeroCurrentEquipment[EquipmentType.Weapon] = weapon;   
                }
                
                RefreshCurrentState();
                return true;
            }
            else
            {
                Debuger.Log("unmatched weapontype");
                return false;
            }
            
        }
        else
        {
            //时候已经有武器
            EquipmentInfo previousEquip = GetCurrentEquipment(equip.EquipType);
            if(previousEquip!=null)
            {
                //卸除之前的装备
                previousEquip.Unload();
                equip.Load(this);
                HeroCurrentEquipment[equip.EquipType] = equip;
            }
            else
            {
                equip.Load(this);
                HeroCurrentEquipment[equip.EquipType] = equip;   
            }

            RefreshCurrentState();
            return true;
        }
    }
    //卸除当前装备
    public bool UnloadEquipment(EquipmentType type)
    {
        // Returns false for an empty slot. The entry is removed before Unload runs, so the item is
        // already off this hero during that call; stats are then recomputed without it.
        EquipmentInfo curEquip = GetCurrentEquipment(type);
        if(curEquip==null)
        {
            Debuger.Log("there is no equipment in this position");
            return false;
        }
        else
        {
            HeroCurrentEquipment.Remove(type);
            curEquip.Unload();
            RefreshCurrentState();
            return true;
        }
    }

    public void SetNormalSkill(SkillInfo skill)
    {
        HeroNormalSkill = skill;
    }

    public void SetArtifactInfo(ArtifactInfo artifact)
    {
        Artifact = artifact;
    }

    /// <summary>
    /// Record layout is ID#level#rank#unlocked#weapon#armour#ring, with each slot written as
    /// equipmentID_totalExp or 0_0 when empty; for example 3#12#2#True#105_40#0_0#0_0.
    /// ResolveKeyData reads the fields by these positions, so the order here and there must stay in
    /// step.
    /// </summary>
    public string BuildSaveKey()
    {
        string key;
        key = HeroID.ToString() + "#"
            + HeroLevel.ToString() + "#"
            + HeroRank.ToString() + "#"
            + IsUnlocked;

        //根据情况添加信息,使用_分隔装备id和
        if(CurrentWeapon!=null)
        {
            key += "#" + CurrentWeapon.EquipmentID.ToString() + "_" + CurrentWeapon.TotalExp.ToString();
        }
        else
        {
            key += "#0_0";   
        }

        if(CurrentArmour!=null)
        {
            key += "#" + CurrentArmour.EquipmentID.ToString() + "_" + CurrentArmour.TotalExp.ToString();
        }
        else
        {
            key += "#0_0";   
        }

        if(CurrentRing!=null)
        {
            key += "#" + CurrentRing.EquipmentID.ToString() + "_" + CurrentRing.TotalExp.ToString();
        }
        else
        {
            key += "#0_0";
        }
        return key;
    }

    /// <summary>
    /// data[0], the ID, is read by HeroManager to pick this hero. Equipment is copied from the
    /// EquipmentManager catalogue by ID, given its saved exp and attached through LoadFromData
    /// instead of LoadNewEquipment. An ID of 0 leaves that slot as it was rather than clearing it.
    /// Stats are recomputed once all three slots are handled.
    /// </summary>
    public void ResolveKeyData(string[] data)
    {
        HeroLevel = FileHelper.ParseInt(data[1]);
        HeroRank = FileHelper.ParseInt(data[2]);
        IsUnlocked = bool.Parse(data[3]);

        //存读武器
        string[] weaponData = data[4].Split('_');
        int weaponID = FileHelper.ParseInt(weaponData[0]);
        double weaponExp = FileHelper.ParseDouble(weaponData[1]);
        if(weaponID!=0)
        {
            // The cast throws if the catalogue entry for this ID is not a weapon; the armour and
            // ring casts below behave the same way.
            WeaponInfo weapon = (WeaponInfo)EquipmentManager.SharedInstance.AllEquipmentInfo[weaponID].Copy();
            weapon.SetExp(weaponExp);
            weapon.LoadFromData(this);
            HeroCurrentEquipment[EquipmentType.Weapon] = weapon; 
        }
        string[] armourData = data[5].Split('_');
        int armourID = FileHelper.ParseInt(armourData[0]);
        double armourExp = FileHelper.ParseDouble(armourData[1]);
        if(armourID!=0)
        {
            ArmourInfo armour = (ArmourInfo)EquipmentManager.SharedInstance.AllEquipmentInfo[armourID].Copy();
            armour.SetExp(armourExp);
            armour.LoadFromData(this);
            HeroCurrentEquipment[EquipmentType.Armour] = armour; 
        }
        string[] ringData = data[6].Split('_');
        int ringID = FileHelper.ParseInt(ringData[0]);
        double ringExp = FileHelper.ParseDouble(ringData[1]);
        if(ringID!=0)
        {
            RingInfo ring = (RingInfo)EquipmentManager.SharedInstance.AllEquipmentInfo[ringID].Copy();
            ring.SetExp(ringExp);
            ring.LoadFromData(this);
            HeroCurrentEquipment[EquipmentType.Ring] = ring; 
        }

        RefreshCurrentState();
    }
    //设置拥有人
    public void SetOwner(User owner)
    {
        Owner = owner;
    }
    //设置是否为陌生人
    public void SetStranger(bool isStranger)
    {
        IsStrangerHero = isStranger;
    }
    #endregion

}
