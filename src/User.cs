/*
 * Holds one player's profile: currencies, a medal stock that refills over time up to a level-based
 * cap, experience, equipment, soul stones and endless-mode records. The lazily created Me instance
 * is the local player. InitializeMyUser sets defaults for Me and hooks medal recovery and the
 * daily reset to the server's time event, so it must run after HeroManager is initialized. Other
 * players are built with InitializeOther, from a '#'-separated hero string or a KiiObject.
 * ResolveBasicGameData loads saved fields and parses the comma-separated strings that
 * BuildEquipmentString and BuildSoulStoneString produce.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using KiiCorp.Cloud.Storage;

public class User : IComparable<User>
{
	#region User.Properties

	/// <summary>
	/// Backing field for Me, created by the getter on first read; InitializeMyUser still has to be
	/// called on it.
	/// </summary>
	private static User me;

	public static User Me
	{
		get
		{
			if (me == null)
			{
				me = new User();
			}
			return me;
		}
	}

	public int UserID { get; set; }

	public int HeadIconID { get; private set; }

	public int ZodiacID { get; private set; }

	public string UserName { get; set; }

	public Uri UserUri { get; private set; }

	public bool IsArenaEnabled { get; private set; }

	/// <summary>
	/// 竞技场获胜的次数
	/// </summary>
	public int ArenaWinCount { get; private set; }

	/// <summary>
	/// 历史最高排名
	/// </summary>
	public int ArenaBestRank { get; private set; }

	public bool IsReceiveMadalOn { get; private set; }

	public double TeamPower { get; private set; }

	public double LastScoreInEndlessMode { get; private set; }

	public DateTime LastTimeInEndlessMode { get; private set; }

	public DateTime LastLoginTime { get; private set; }

    public List<HeroData> HeroDataList { get; private set; }

	/// <summary>
	/// Not stored: each read asks HeroManager, so it always reflects the current roster of the
	/// local hero set.
	/// </summary>
	public HeroInfo BestHero
	{
		get 
		{
			return HeroManager.SharedInstance.GetBestHeroInfo();
		}
	}

    /// <summary>
    /// Filled only by the InitializeOther overloads; stays null for a user set up through
    /// InitializeMyUser.
    /// </summary>
    public HeroInfo FriendBestHero { get; private set; }

	public double CurrentGold { get; private set; }
	public double CurrentDiamond { get; private set; }

	public int LendHeroTimeToday { get; private set; }
	public int ArtifactGetInEndlessMode { get; private set; }
	public int EndlessModeHighScore { get; private set; }
	public int TotalMonsterKill { get; private set; }
	public int EndlessModeHighRank { get; private set; }

	/// <summary>
	/// 剩余的勋章量
	/// </summary>
	public int CurrentMedal { get; private set; }

	/// <summary>
	/// Grows by one medal per level above 1, e.g. if IniMedal were 20, level 5 would give a cap of
	/// 24. It depends on TotalExp, so gaining a level raises the cap at once.
	/// </summary>
	public int MaxMedal
	{
		get
		{
			return GeneralSettings.IniMedal + CurrentLevel - 1;
		}
	}

	/// <summary>
	/// Reference point from which RecoverMedal counts whole recovery intervals; AddMedal, CostMedal
	/// and RecoverMedal move it.
	/// </summary>
	public DateTime LastMedalRecoverTime { get; private set; }

    /// <summary>
    /// 距离下半次恢复勋章的剩余时间
    /// </summary>
    public double LeftTimeToNextMedalRecover { get; set; }

	public bool IsMedalSendToday;

	#region Equipment
	public List<EquipmentInfo> AllEquipmentList { get; private set; }
	#endregion

	#region SoulStone
	public Dictionary<int, int> SoulStoneList { get; private set; }
	#endregion

	#region StageProgress

	public int CurrentStageID { get; private set; }

	#endregion

	#region Experience
	/// <summary>
	/// Derived from TotalExp on every read, like CurrentLevel, so AddExp only has to change
	/// TotalExp.
	/// </summary>
	public int CurrentExp
	{
		get
		{
			return LevelUpData.GetRestExp(TotalExp);
		}
	}

	public int CurrentLevel
	{
		get
		{
			return LevelUpData.GetLevelByTotalExp(TotalExp);
		}
	}

	public int TotalExp { get; private set; }
	#endregion
	#endregion

	#region User.Methods

	/// <summary>
	/// The three collections are created here and never replaced, so the other methods can use them
	/// without null checks.
	/// </summary>
	public User()
	{
		this.HeroDataList = new List<HeroData>();
		this.SoulStoneList = new Dictionary<int, int>();
		this.AllEquipmentList = new List<EquipmentInfo>();
	}

	/// <summary>
	/// Orders users by TeamPower ascending; a null other sorts before any user.
	/// </summary>
	public int CompareTo(User other)
	{
		if (other == null)
		{
			return 1;
		}

		return this.TeamPower.CompareTo(other.TeamPower);
	}
	
	/// <summary>
	/// Returns without touching any field if HeroManager is not ready, because TeamPower is read
	/// from it below. Each call adds another pair of handlers to TimeRelatedEvent with +=.
	/// </summary>
	public void InitializeMyUser()
	{
		if (!HeroManager.SharedInstance.IsInitialized)
		{
			Debuger.Log("HeroManager must be initialized before user");
			return;
		}

		this.CurrentGold = 0d;
		this.CurrentDiamond = 0d;
		this.TotalExp = 0;
		this.UserName = "UnNamedPlayer";
		this.CurrentMedal = GeneralSettings.IniMedal;
		this.LastLoginTime = DateTime.MinValue;
		this.LastMedalRecoverTime = DateTime.MinValue;

		this.TeamPower = HeroManager.SharedInstance.GetCurrentTeamPower();

		ServerManager.SharedInstance.TimeRelatedEvent += new ServerManager.TimeRelatedEventHandler(this.RecoverMedal);
		ServerManager.SharedInstance.TimeRelatedEvent += new ServerManager.TimeRelatedEventHandler(this.ResetDailyData);
	}

	/// <summary>
	/// The first '#'-separated token of friendsBestHeroData is the hero ID used to fetch the
	/// template; the whole token array, ID included, goes to ResolveKeyData. The hero is then
	/// refreshed and given this user as owner before being stored.
	/// </summary>
	public void InitializeOther(int userID, int userExp, string userName, double teamPower, bool isReceiveMedalOn, int highScore,string lastLoginTime,string friendsBestHeroData,int headIconID)
	{
		this.UserID = userID;
		this.TotalExp = userExp;
		this.UserName = userName;
		this.TeamPower = teamPower;
		this.IsReceiveMadalOn = isReceiveMedalOn;
		this.EndlessModeHighScore = highScore;
		this.LastLoginTime = TimeHelper.GetDateTime(lastLoginTime);
		this.HeadIconID = headIconID;

		string[] heroStringList = friendsBestHeroData.Split('#');

		int heroID = FileHelper.ParseInt(heroStringList[0]);

		HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(heroID).BaseCopy();

		heroInfo.ResolveKeyData(heroStringList);
		heroInfo.RefreshCurrentState();
		heroInfo.SetOwner(this);

        this.FriendBestHero = heroInfo;
	}

    /// <summary>
    /// Same hero setup as the string overload, but reading named fields from a KiiObject. This one
    /// also reads CurrentStage and does not read IsReceiveMadalOn.
    /// </summary>
    public void InitializeOther(KiiObject userGameData)
    {
        this.UserID = userGameData.GetInt("UserID");
        this.TotalExp = userGameData.GetInt("UserTotalExp");
        this.UserName = userGameData.GetString("UserName");
        this.TeamPower = userGameData.GetDouble("TeamPower");
        this.EndlessModeHighScore = userGameData.GetInt("EndlessModeHighScore");
        this.LastLoginTime = TimeHelper.GetDateTime(userGameData.GetString("LastLoginTime"));
        this.HeadIconID = userGameData.GetInt("HeadIconID");

        this.CurrentStageID = userGameData.GetInt("CurrentStage");

        string[] heroStringList = userGameData.GetString("BestHero").Split('#');

        int heroID = FileHelper.ParseInt(heroStringList[0]);

        HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(heroID).BaseCopy();

        heroInfo.ResolveKeyData(heroStringList);
        heroInfo.RefreshCurrentState();
        heroInfo.SetOwner(this);

        this.FriendBestHero = heroInfo;
    }

	#region User.Action
	
	#region Hero

	public void OnLendHero()
	{
		this.LendHeroTimeToday ++;
	}

	/// <summary>
	/// Runs on every time event but clears the daily counters only when the server reports a new
	/// day.
	/// </summary>
	public void ResetDailyData()
	{
		if (ServerManager.SharedInstance.IsAnotherDay)
		{
			LendHeroTimeToday = 0;
			ArtifactGetInEndlessMode = 0;
		}
	}

	#endregion

	#region InGameData

	public void RefreshTeamPower()
	{
		this.TeamPower = HeroManager.SharedInstance.GetCurrentTeamPower();
	}
	
	#endregion

	#region Equipment
	/// <summary>
	/// Keeps every item except exceptEquip and leaves the list in GradeComparer order, unlike the
	/// type-filtered lists below, which are reversed.
	/// </summary>
	public List<EquipmentInfo> GetAllEquipmentListWithException(EquipmentInfo exceptEquip)
	{
		List<EquipmentInfo> selectedEquips =
			this.AllEquipmentList.Where(t => t != exceptEquip).ToList();

		selectedEquips.Sort(new GradeComparer());
		return selectedEquips;
	}

	public void SetHeadID(int id)
	{
		this.HeadIconID = id;
	}

	public void SetZodiac(int zodiacID)
	{
		this.ZodiacID = zodiacID;
	}

	public void AddArtifactGetTime()
	{
		this.ArtifactGetInEndlessMode ++;
	}

	/// <summary>
	/// Lower scores are ignored; an equal score just rewrites the same value.
	/// </summary>
	public void SetEndlessModeHighScore(int score)
	{
		if (score >= EndlessModeHighScore)
		{
			this.EndlessModeHighScore = score;
		}
	}

	/// <summary>
	/// Zero means no rank recorded yet, and a smaller rank is better. E.g. starting at 0, rank 15
	/// is stored; 20 is then ignored; 7 replaces 15.
	/// </summary>
	public void SetEndlessModeHighRank(int newRank)
	{
		if (this.EndlessModeHighRank == 0)
		{
			this.EndlessModeHighRank = newRank;
		}
		else
		{
			if (newRank < this.EndlessModeHighRank)
			{
				this.EndlessModeHighRank = newRank;
			}
		}
	}

	public void AddMonsterKillNumber(int number)
	{
		this.TotalMonsterKill += number;
	}

	/// <summary>
	/// 以等级降序给出
	/// </summary>
	/// <param name="type">Type.</param>
	public List<EquipmentInfo> GetEquipmentListByEquipType(EquipmentType type)
	{
		List<EquipmentInfo> selectedEquips =
			this.AllEquipmentList.Where(t => t.EquipType == type).ToList();
		selectedEquips.Sort(new GradeComparer());
		selectedEquips.Reverse();
		return selectedEquips;
	}

	/// <summary>
	/// Collects every weapon-type item through an as cast, filters by WeaponType, then sorts and
	/// reverses so the result is in descending WeaponGradeComparer order.
	/// </summary>
	public List<WeaponInfo> GetWeaponListByWeaponType(WeaponType type)
	{
		List<WeaponInfo> tmp = new List<WeaponInfo> ();
		foreach (EquipmentInfo item in AllEquipmentList)
		{
			if (item.EquipType == EquipmentType.Weapon)
			{
				tmp.Add (item as WeaponInfo);
			}
		}
		List<WeaponInfo> selectedWeapon =
			tmp.Where(t => t.WeaponType == type).ToList();
		selectedWeapon.Sort(new WeaponGradeComparer());
		selectedWeapon.Reverse();
		return selectedWeapon;
	}

	/// <summary>
	/// The Contains check keeps the same item from being listed twice; a duplicate add does
	/// nothing.
	/// </summary>
	public void AddNewEquipment(EquipmentInfo equip)
	{
		if (!this.AllEquipmentList.Contains(equip))
		{
			this.AllEquipmentList.Add(equip);
		}

	}

	public void RemoveEquipment(EquipmentInfo equip)
	{
		if (this.AllEquipmentList.Contains(equip))
		{
			this.AllEquipmentList.Remove(equip);
		}
		else
		{
			Debuger.Log("该装备不存在!");
		}
	}
	#endregion

	#region SoulStone
	/// <summary>
	/// Missing IDs count as zero rather than throwing.
	/// </summary>
	public int GetSoulStoneNumberByHeroID(int stoneID)
	{
		if (this.SoulStoneList.ContainsKey(stoneID))
		{
			return this.SoulStoneList[stoneID];
		}
		return 0;
	}

	/// <summary>
	/// A count that reaches zero removes the key, so the dictionary never holds zero entries. E.g.
	/// holding 5: removing 5 deletes the key; removing 6 only logs and leaves 5.
	/// </summary>
	public void RemoveSoulStone(int stoneID,int number)
	{
		if (this.SoulStoneList.ContainsKey(stoneID))
		{
			int tmpNum = this.SoulStoneList[stoneID];

			if (tmpNum >= number)
			{
				tmpNum -= number;
				if (tmpNum == 0)
				{
					this.SoulStoneList.Remove(stoneID);
				}
				else
				{
					SoulStoneList[stoneID] = tmpNum;
				}
			}
			else
			{
				Debuger.Log("移除的魂石数大于拥有数");
			}
		}
		else
		{
			Debuger.Log("玩家没有这类魂石，无法移除");
		}
	}
	#endregion

	#region Heroes

	/// <summary>
	/// Wraps the hero in a fresh HeroData on every call; no check for a hero already in the list.
	/// </summary>
	public void AddNewHeroData(HeroInfo hero)
	{
		HeroData heroData = new HeroData();
		heroData.SetHeroData(hero);

		this.HeroDataList.Add(heroData);
	}
	#endregion

	#region Gold and Diamond

	/// <summary>
	/// Returns false and leaves the gold unchanged when the balance is short, so callers can abort
	/// the purchase.
	/// </summary>
	public bool SpendGold(double value)
	{
		if (this.CurrentGold >= value)
		{
			this.CurrentGold -= value;
			return true;
		}
		else
		{
			Debuger.Log("金币不足!");
			return false;
		}
	}

	public void AddGold(double value)
	{
		this.CurrentGold += value;
	}

	/// <summary>
	/// On a short balance the amount is left unchanged and nothing is reported to the caller.
	/// </summary>
	public void SpendDiamond(double value)
	{
		if (this.CurrentDiamond >= value)
		{
			this.CurrentDiamond -= value;
		}
	}
	
	public void AddDiamond(double value)
	{
		this.CurrentDiamond += value;
	}

	#endregion

	#region SoulStone

	/// <summary>
	/// Same effect as RemoveSoulStone, but a missing ID and too few stones both end in one log line
	/// with no change.
	/// </summary>
	public void ConsumeSoulStone(int heroID, int number)
	{
		if (this.SoulStoneList.ContainsKey(heroID) && this.SoulStoneList[heroID] >= number)
		{
			this.SoulStoneList[heroID] = this.SoulStoneList[heroID] - number;
			if (this.SoulStoneList[heroID] == 0)
			{
				this.SoulStoneList.Remove(heroID);
			}
		}
		else
		{
			Debuger.Log(heroID + "号英雄的魂石数量存在异常");
		}
	}

	/// <summary>
	/// Creates the entry on first use; later calls add to the existing count.
	/// </summary>
	public void AddSoulStone(int heroID, int number)
	{
		if (this.SoulStoneList.ContainsKey(heroID))
		{
			this.SoulStoneList[heroID] = this.SoulStoneList[heroID] + number;
		}
		else
		{
			this.SoulStoneList.Add(heroID, number);
		}
	}
	#endregion

	#region Experience

	/// <summary>
	/// Raising TotalExp can raise CurrentLevel and therefore MaxMedal in the same step.
	/// </summary>
	public void AddExp(int exp)
	{
		this.TotalExp += exp;
		HeroManager.SharedInstance.Princess.RefreshCurrentState();
	}

	#endregion

	#region Medal

	/// <summary>
	/// isRush only skips reporting the used count to SuperActivityManager; the medals are spent
	/// either way.
	/// </summary>
	public void CostMedal(int value ,bool isRush)
	{
		if (this.CurrentMedal >= value)
		{
			this.CurrentMedal -= value;

            if (!isRush)
            {
                SuperActivityManager.SharedInstance.GetUsedLifeNum(value);
            }
			
			// If the stock was at or above the cap before spending, no refill was running, so
			// the recover clock restarts from now.
			if (this.CurrentMedal + value >= this.MaxMedal)
			{
				this.LastMedalRecoverTime = ServerManager.SharedInstance.CurrentServerTime;
			}
		}
		else
		{
			Debuger.Log("体力不足");
		}
	}

	/// <summary>
	/// With allowOverFlow the stock may exceed MaxMedal. E.g. cap 24, holding 20, adding 10:
	/// without overflow it becomes 24; with overflow it becomes 30. At or above the cap, or below
	/// it without overflow, the recover clock restarts a full interval. Below the cap with overflow
	/// it is left alone, so partial refill progress is kept.
	/// </summary>
	public void AddMedal(int value, bool allowOverFlow)
	{
		this.CurrentMedal += value;

        if (this.CurrentMedal >= this.MaxMedal && !allowOverFlow)
		{
			this.CurrentMedal = this.MaxMedal;
		}

		if (this.CurrentMedal >= this.MaxMedal)
		{
			this.LastMedalRecoverTime = ServerManager.SharedInstance.CurrentServerTime;
            this.LeftTimeToNextMedalRecover = GeneralSettings.MedalRecoverInterval;
		}
		else
        {
			if (!allowOverFlow)
			{
				this.LastMedalRecoverTime = ServerManager.SharedInstance.CurrentServerTime;
                this.LeftTimeToNextMedalRecover = GeneralSettings.MedalRecoverInterval;
			}
		}
	}

	/// <summary>
	/// A stock above the cap, which only AddMedal with overflow produces, is left as is rather than
	/// clamped. At the cap exactly it carries on and clamps.
	/// </summary>
	public void RecoverMedal()
	{
		if (this.CurrentMedal > this.MaxMedal)
		{
			return;
		}

        double totalSeconds = (ServerManager.SharedInstance.CurrentServerTime - this.LastMedalRecoverTime).TotalSeconds;
		// Whole intervals only. E.g. with a 300-second interval and 750 seconds elapsed, two
		// medals are added.
		int newMedal = (int)(totalSeconds / GeneralSettings.MedalRecoverInterval);

		this.CurrentMedal += newMedal;
		
		if (this.CurrentMedal >= this.MaxMedal)
		{
			this.CurrentMedal = this.MaxMedal;
			this.LastMedalRecoverTime = ServerManager.SharedInstance.CurrentServerTime;
            this.LeftTimeToNextMedalRecover = GeneralSettings.MedalRecoverInterval ;
		}
		else
		{
			// Advances the clock only by the intervals paid out, so the remainder carries over. In
			// the example, 600 seconds are added, 150 of the 750 remain, and
			// LeftTimeToNextMedalRecover becomes 300 - 150 = 150.
			int durationThisTimeInSecond = newMedal * (int)GeneralSettings.MedalRecoverInterval;

			// Splits the seconds into a TimeSpan, e.g. 3900 becomes 1 hour, 5 minutes, 0 seconds.
			int hour = durationThisTimeInSecond / 3600;
			int min = (durationThisTimeInSecond - hour * 3600) / 60;
			int sec = (durationThisTimeInSecond) - hour * 3600 - min * 60;

			this.LastMedalRecoverTime += new TimeSpan(hour, min, sec);
            this.LeftTimeToNextMedalRecover = GeneralSettings.MedalRecoverInterval
                - (ServerManager.SharedInstance.CurrentServerTime - this.LastMedalRecoverTime).TotalSeconds; 
		}
	}

	#endregion

	public void UpdateLastLoginTime()
	{
		this.LastLoginTime = ServerManager.SharedInstance.CurrentServerTime;
	}

	#endregion

    #region Kii
	/// <summary>
	/// Joins each item's save key with ',' and trims the last comma. An empty list gives an empty
	/// string, which ResolveBasicGameData skips. On load the string is split on ',' and each piece
	/// goes to GetEquipmentInfoByUserString.
	/// </summary>
	public string BuildEquipmentString()
	{
		string keyString = string.Empty;

		if (this.AllEquipmentList.Count > 0)
		{
			foreach (EquipmentInfo equip in this.AllEquipmentList)
			{
				keyString += equip.BuildSaveKey()+",";
			}

			keyString = keyString.Substring(0, keyString.Length - 1);
		}

		return keyString;
	}
	
	/// <summary>
	/// Writes "id#count" pairs joined by ',' in dictionary enumeration order, e.g. {3:5, 7:2} gives
	/// "3#5,7#2". This is the format ResolveBasicGameData splits apart.
	/// </summary>
	public string BuildSoulStoneString()
	{
		string keyString = string.Empty;

		if (this.SoulStoneList.Count > 0)
		{
			foreach (KeyValuePair<int,int> pair in this.SoulStoneList)
			{
				keyString += pair.Key.ToString() + "#" + pair.Value.ToString() + ",";
			}

			keyString = keyString.Substring(0, keyString.Length - 1);
		}

		return keyString;
	}

    /// <summary>
    /// UserName comes from KiiUser.CurrentUser rather than the object, so this loader fills in the
    /// signed-in local player.
    /// </summary>
    public void ResolveBasicGameData(KiiObject refreshedObj)
    {
        this.UserName = KiiUser.CurrentUser.Displayname;
        this.CurrentGold = refreshedObj.GetDouble("User_CurrentGold");
        this.CurrentDiamond = refreshedObj.GetDouble("User_CurrentDiamond");
        this.CurrentMedal = refreshedObj.GetInt("User_CurrentMedal"); 
        this.UserID = refreshedObj.GetInt("UserID");
        this.TotalExp = refreshedObj.GetInt("UserTotalExp");
        this.IsReceiveMadalOn = refreshedObj.GetBoolean("IsReceiveMadalOn");
        this.LastLoginTime = TimeHelper.GetDateTime(refreshedObj.GetString("LastLoginTime"));
        this.HeadIconID = refreshedObj.GetInt("HeadIconID");
        this.LastMedalRecoverTime = TimeHelper.GetDateTime(refreshedObj.GetString("LastMedalRecoverTime"));
        this.TotalMonsterKill = refreshedObj.GetInt("TotalMonsterKill");
        this.ZodiacID = refreshedObj.GetInt("ZodiacID");
        this.EndlessModeHighScore = refreshedObj.GetInt("EndlessModeHighScore");
        this.TeamPower = refreshedObj.GetDouble("TeamPower");
        this.EndlessModeHighRank = refreshedObj.GetInt("EndlessModeHighRank");

        // An absent lend counter resets to zero, but an absent ArtifactGetInEndlessMode below
        // keeps the current value.
        if (refreshedObj.Has("LendHeroTime"))
        {
            this.LendHeroTimeToday = refreshedObj.GetInt("LendHeroTime");
        }
        else
        {
            this.LendHeroTimeToday = 0;
        }

        if (refreshedObj.Has("ArtifactGetInEndlessMode"))
        {
            this.ArtifactGetInEndlessMode = refreshedObj.GetInt("ArtifactGetInEndlessMode");
        }

        
        if (refreshedObj.Has("EquipmentData"))
        {
            string equipDataString = refreshedObj.GetString("EquipmentData");

            // The list is cleared only when the field is present and non-empty; an empty string
            // leaves the existing items in place.
            if (equipDataString != string.Empty)
            {
                string[] tmpStrList = equipDataString.Split(',');

                this.AllEquipmentList.Clear();

                for (int i = 0; i < tmpStrList.Length; i++)
                {
                    EquipmentInfo tmpequip = EquipmentManager.SharedInstance.GetEquipmentInfoByUserString(tmpStrList[i]);
                    this.AllEquipmentList.Add(tmpequip);
                }
            }
        }

        if (refreshedObj.Has("SoulStoneData"))
        {
            string soulStoneDataString = refreshedObj.GetString("SoulStoneData");

            if (soulStoneDataString != string.Empty)
            {
                string[] tmpStrList = soulStoneDataString.Split(',');

                this.SoulStoneList.Clear();

                for (int i = 0; i < tmpStrList.Length; i++)
                {
                    string[] tmpString = tmpStrList[i].Split('#');

                    int key = FileHelper.ParseInt(tmpString[0]);

                    int number = FileHelper.ParseInt(tmpString[1]);

                    // Goes through AddSoulStone, so an ID repeated in the string has its counts
                    // summed.
                    this.AddSoulStone(key, number);
                }
            }
        }
    }
    #endregion
    #region Debug

    /// <summary>
    /// Debug helper that appends ten random armours, rings and weapons straight to the list,
    /// without AddNewEquipment's duplicate check.
    /// </summary>
    public void AddEquipment()
	{
		for (int i = 0; i < 10; i++)
		{
			EquipmentInfo equip = EquipmentManager.SharedInstance.GetRandomEquipment(EquipmentType.Armour);
			this.AllEquipmentList.Add(equip);
		}
		
		for (int i = 0; i < 10; i++)
		{
			EquipmentInfo equip = EquipmentManager.SharedInstance.GetRandomEquipment(EquipmentType.Ring);
			this.AllEquipmentList.Add(equip);
		}

		for (int i = 0; i < 10; i++)
		{
			EquipmentInfo equip = EquipmentManager.SharedInstance.GetRandomEquipment(EquipmentType.Weapon);
			this.AllEquipmentList.Add(equip);
		}
	}

	/// <summary>
	/// Adds ten random [id, count] pairs; a repeated ID adds to the same entry.
	/// </summary>
	public void AddSoulStoneTest()
	{
		for (int i = 0; i < 10; i++)
		{
			int[] idAndNumber = SoulStoneManager.SharedInstance.CreateRandomSoulStone();
			this.AddSoulStone(idAndNumber[0], idAndNumber[1]);
		}
	}
	#endregion
	
	#endregion
}
