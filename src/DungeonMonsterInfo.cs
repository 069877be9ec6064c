/*
 * Holds one row of the monster table, read-only after construction; for boss-type monsters it also
 * looks up the two skills while being constructed.
 */
using UnityEngine;

public class DungeonMonsterInfo  
{
	public DungeonMonsterInfo(int monsterID , string monsterName , DungeonMonsterType monsterType , double HPbase , 
	                   double Damagebase , double atkInterval)
	{
		this.MonsterID = monsterID;
		this.MonsterName = monsterName;
		this.MonsterType = monsterType;
		this.HPBase = HPbase;
		this.DamageBase = Damagebase;
		this.AtkInterval = atkInterval;

		if(monsterType == DungeonMonsterType.Boss)
		{
			GetBossSkill();
		}
	}

	public int MonsterID 
	{
		get;
		private set;
	}
	
	public string MonsterName 
	{
		get;
		private set;
	}
	
	public DungeonMonsterType MonsterType  
	{
		get;
		private set;
	}
	
	public double HPBase 
	{
		get;
		private set;
	}
	
	public double DamageBase 
	{
		get;
		private set;
	}

	public double AtkInterval
	{
		get;
		private set;
	}

	// 技能信息
	public DungeonSkillInfo MainSkill
	{
		get;
		private set;
	}
	
	public DungeonSkillInfo SecondSkill
	{
		get;
		private set;
	}

	private void GetBossSkill()
	{
		// Each boss owns two consecutive skill entries, so ID 3 gives skills 5 and 6. The lookup
		// depends on MonsterID, which the constructor assigns before calling this.
		MainSkill = DungeonSkillManager.SharedInstance.AllDungeonSkillInfo[MonsterID * 2 - 1];
		SecondSkill = DungeonSkillManager.SharedInstance.AllDungeonSkillInfo[MonsterID * 2];
	}
}
