/*
 * Describes one stage: fixed data from a table row, its drop lists, and the player's progress
 * (best star count, plays used today, unlock flag). The constructor parses the four '&'-separated
 * drop keys into lists, where equipment IDs pair with equipment chances by index and soul stone
 * IDs with soul stone chances; a length mismatch is only logged. Progress is saved through
 * BuildSaveKey and ResolveKey, and the daily play count is zeroed by ResetPlayTimeDetection when
 * ServerManager reports a new day.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageInfo {
	public StageInfo( int stageID,int belongedThemeID,int medalcost, int expGet,int goldGet,
	                 string bonusEquipIDKey, string equipGetChanceKey,
	                 string bonusSoulStoneIDKey, string soulStoneGetChanceKey,
	                 int scoreNeededToGetStar, int heroNumNeededToGetStar,double recommendedpower , int maxplayedtimeeachday,
	                 string stagename,string stageintro, int monsterLevel){
		
		StageID=stageID;
		// New stages start locked with zero stars; StageManager or ResolveKey unlocks them.
		IsUnlocked=false;
		CurrentStar=0;
		BelongedThemeID=belongedThemeID;
		MedalCost=medalcost;
		ExpGet=expGet;
		GoldGet=goldGet;

		BonusEquipIDKey=bonusEquipIDKey;
		EquipGetChanceKey=equipGetChanceKey;
		
		BonusSoulStoneIDKey=bonusSoulStoneIDKey;
		SoulStoneGetChanceKey=soulStoneGetChanceKey;
		
		ScoreNeededToGetStar=scoreNeededToGetStar;
		HeroNumNeededToGetStar=heroNumNeededToGetStar;
		RecomPower=recommendedpower;
		MaxPlayedTimeEachDay=maxplayedtimeeachday;

	
		StageName=stagename;
		StageIntro=stageintro;

		StageMonsterLevel=monsterLevel;
		
		AllBonusEquipIDList=new List<int>();
		AllSoulStoneIDList=new List<int>();
		AllBonusEquipChanceList=new List<float>();
		AllSoulStoneChanceList=new List<float>();
		
		InitializeBonusEquipList();
		InitializeBonusSoulStoneList();
		InitializeBonusEquipChanceList();
		InitializeBonusSoulStoneChanceList();
		
		if(AllBonusEquipIDList.Count!=AllBonusEquipChanceList.Count)
			Debuger.Log("关卡装备掉落信息有误！");
		if(AllSoulStoneIDList.Count!=AllSoulStoneChanceList.Count)
			Debuger.Log("关卡魂石掉落信息有误！");

	}


	public int StageID{
		get;
		private set;
	}
	public int MedalCost{
		get;
		private set;
	}
	public double RecomPower{
		get; 
		private set;
	}
	public int ExpGet{
		get;
		private set;
	}
	public int GoldGet{
		get;
		private set;
	}
	public string BonusEquipIDKey{
		get;
		private set;
	}
	public string EquipGetChanceKey{
		get;
		private set;
	}
	public string BonusSoulStoneIDKey{
		get;
		private set;
	}
	public string SoulStoneGetChanceKey{
		get;
		private set;
	}
	public int ScoreNeededToGetStar{
		get;
		private set;
	}
	public int HeroNumNeededToGetStar{
		get;
		private set;
	}

	/// <summary>
	/// Each theme holds 20 stages, so stage 25 in theme 2 gives 25 - 20 = 5.
	/// </summary>
	public int StageIDInLevel{
		get{
			return StageID-(BelongedThemeID-1)*20;
		}
	}


	public int CurrentStar{
		get;
		private set;
	}
	public int MaxPlayedTimeEachDay{
		get;
		private set;
	}
	public int PlayedTimeToday{
		get;
		private set;
	}

	/// <summary>
	/// E.g. a limit of 5 with 3 plays used leaves 2.
	/// </summary>
	public int LeftPlayTimesToday{
		get{return MaxPlayedTimeEachDay-PlayedTimeToday;}
	}

	public bool IsUnlocked{
		get;
		private set;
	}
	public int BelongedThemeID{
		get;
		private set;
	}

	public List<int> AllBonusEquipIDList{
		get;
		private set;
	}
	public List<float> AllBonusEquipChanceList{
		get;
		private set;
	}

	//生成可能掉落的魂石
	public List<int> AllSoulStoneIDList{
		get;
		private set;
	}

	public List<float> AllSoulStoneChanceList{
		get;
		private set;
	}
	
	
	public string StageName{
		get;
		private set;
	}


	public string StageIntro{
		get;
		private set;
	}

	public int StageMonsterLevel{
		get;
		private set;
	
	}


	
	private void InitializeBonusEquipList(){
		string str=BonusEquipIDKey;

		// As in the other three parsers, an empty key leaves the list empty.
		if(str==string.Empty)
			return;
		// A key such as "101&102" becomes the entries 101 and 102.
		string[] allStr=str.Split('&');

		for(int i=0;i<allStr.Length;i++)
		{
			AllBonusEquipIDList.Add(FileHelper.ParseInt(allStr[i]));
		}
	}
	private void InitializeBonusSoulStoneList(){
		string str=BonusSoulStoneIDKey;
		if(str==string.Empty)
			return;
		string[] allStr=str.Split('&');
		
		for(int i=0;i<allStr.Length;i++)
		{
			AllSoulStoneIDList.Add(FileHelper.ParseInt(allStr[i]));
		}
	}

	private void InitializeBonusEquipChanceList(){
		string str=EquipGetChanceKey;
		if(str==string.Empty)
			return;
		string[] allStr=str.Split('&');
		
		for(int i=0;i<allStr.Length;i++)
		{
			AllBonusEquipChanceList.Add(FileHelper.ParseFloat(allStr[i]));
		}
	}
	private void  InitializeBonusSoulStoneChanceList(){
		string str=SoulStoneGetChanceKey;
		if(str==string.Empty)
			return;
		string[] allStr=str.Split('&');
		
		for(int i=0;i<allStr.Length;i++)
		{
			AllSoulStoneChanceList.Add(FileHelper.ParseFloat(allStr[i]));
		}
	}

	//重玩以后更新star的数值
	public void SetNewStar(int newStar){
		// Keeps only the best result, so a replay with fewer stars leaves CurrentStar unchanged.
		if(newStar>CurrentStar)
		{
			CurrentStar=newStar;
		}
	}
	public void UnlockStage(){
		IsUnlocked=true;
	}

	/// <summary>
	/// Marks this stage unlocked with three stars, then reports stage 80 to StageManager as passed
	/// with three stars.
	/// </summary>
	public void TestUnlock(){
		IsUnlocked=true;
		CurrentStar=3;
		StageManager.SharedInstance.PassStage(80,3);
	}

	/// <summary>
	/// Uses one play and charges MedalCost medals; the five-times version uses five plays and
	/// charges five times the cost.
	/// </summary>
	public void OnRushOnce(){
		ConsumePlayTimes(1);
		User.Me.CostMedal(MedalCost,true);
	}
	public void OnRush5Times(){
		ConsumePlayTimes(5);
		
		User.Me.CostMedal(MedalCost*5,true);
	}
	/// <summary>
	/// Records nothing when fewer plays remain than requested: with 5 allowed and 3 used, a request
	/// for 5 leaves PlayedTimeToday at 3.
	/// </summary>
	public void ConsumePlayTimes(int number){
		if(LeftPlayTimesToday>=number)
		{
			PlayedTimeToday+=number ;
		}
	}
	
	/// <summary>
	/// Produces "CurrentStar#PlayedTimeToday", e.g. "2#1"; the unlock flag is not saved and is
	/// rebuilt in ResolveKey.
	/// </summary>
	public string BuildSaveKey(){
		return 
		CurrentStar.ToString()+"#"+
		PlayedTimeToday.ToString();
		
	}
	public void ResolveKey(string key){
		string[] allData=key.Split('#');
		
		CurrentStar=FileHelper.ParseInt(allData[0]);
		PlayedTimeToday=FileHelper.ParseInt(allData[1]);
		// A stage is unlocked if it has any star or is StageManager's current stage, so
		// CurrentStage has to be restored before this runs.
		if(CurrentStar!=0||StageID==StageManager.SharedInstance.CurrentStage)
		UnlockStage();
	}

	/// <summary>
	/// Only zeroes the count; deciding whether the day has changed is left to ServerManager.
	/// </summary>
	public void ResetPlayTimeDetection(){
		if(ServerManager.SharedInstance.IsAnotherDay)
		{
			PlayedTimeToday=0;
		}
	}
}
