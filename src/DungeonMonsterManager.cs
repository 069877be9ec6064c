/*
 * Loads the monster table from the text.data asset bundle into a dictionary keyed by monster ID
 * and answers lookups by ID. The instance is found lazily by its GameObject name. Awake creates
 * the empty dictionary, so InitializeAllDungeonMonsterInfo has to run after Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DungeonMonsterManager : MonoBehaviour  
{
	private static DungeonMonsterManager instance = null;
	
	public static DungeonMonsterManager SharedInstance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.Find("DungeonMonsterManager").GetComponent<DungeonMonsterManager>();
			}
			
			return instance;
		}
	}
	
	public Dictionary<int ,DungeonMonsterInfo> AllDungeonMonsterInfo 
	{
		get;
		private set;
	}
	
	private void Awake()
	{
		AllDungeonMonsterInfo = new Dictionary<int, DungeonMonsterInfo>();
	}
	
	private void Start()
	{
	
	}
	
	private void Update()
	{
	
	}

	public DungeonMonsterInfo GetMonsterInfoByID(int monsterID)
	{
		// An unknown ID returns null instead of throwing.
		if(AllDungeonMonsterInfo.ContainsKey(monsterID))
		{
			return AllDungeonMonsterInfo[monsterID];
		}

		return null;
	}
	
	public void InitializeAllDungeonMonsterInfo()
	{
		AssetBundle ab = WwwDataManager.instance.GetDataAssetBundle("text.data"); 
		TextAsset ta = (TextAsset)ab.LoadAsset(DataPath.DungeonMonsterInfoPath, typeof(TextAsset));
		string[] rowText = FileHelper.ReadTextByRow(ta);
		// Rows 0 and 1 are skipped. Each later row holds ID, name, type name, HP, damage and
		// attack interval, separated by commas. A repeated ID makes Add throw.
		for (int i = 2; i < rowText.Length; i++)
		{
			string rowString = rowText[i];
			string[] step1 = rowString.Split(',');
			
			int MonsterID = FileHelper.ParseInt(step1[0]);
			string MonsterName = step1[1];

			// The type column must match a DungeonMonsterType member name exactly, or Enum.Parse
			// throws.
			DungeonMonsterType MonsterType = (DungeonMonsterType)System.Enum.Parse(typeof(DungeonMonsterType), step1[2]);
			double HPbase = FileHelper.ParseDouble(step1[3]);
			double damagebase = FileHelper.ParseDouble(step1[4]);
			double atkCD = FileHelper.ParseDouble(step1[5]);

			DungeonMonsterInfo monster = new DungeonMonsterInfo(MonsterID, MonsterName, MonsterType, HPbase, damagebase, atkCD);

			AllDungeonMonsterInfo.Add(MonsterID, monster);
		}
	}
}
