/*
 * Describes a dungeon stage: its ID, name, medal cost, boss ID, bonus soul stone ID, banned hero
 * type, collection bonus lists, level requirement and unlock flag. Only this class can set these
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonStageInfo
{
	public DungeonStageInfo()
	{
	}
	
	public int StageID 
	{
		get;
		private set;
	}
	
	public string StageName 
	{
		get;
		private set;
	}
	
	public int MedalCost 
	{
		get;
		private set;
	}
	
	public int StageBossID 
	{
		get;
		private set;
	}
	
	public int BonusSoulStoneID 
	{
		get;
		private set;
	}
	
	public HeroType BannedHeroType  
	{
		get;
		private set;
	}
	
	public List<int> CollectBonusDemandList 
	{
		get;
		private set;
	}
	
	public List<double> CollectBuffValueList
	{
		get;
		private set;
	}
	
	public int LevelDemandtoUnlockStage 
	{
		get;
		private set;
	}
	
	public bool IsUnlocked 
	{
		get;
		private set;
	}
}
