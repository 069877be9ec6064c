/*
 * Plain singleton for endless-mode bonus data. Three tables are read from the text.data asset
 * bundle: bonus items, random chest rewards, and borrowed-hero prices by use count. Each table
 * skips its first two rows and is added by ID, so duplicate IDs throw. Per-run state is the
 * borrowed friend hero, the chest reward drawn by GetRandomReward and the bonus items collected,
 * and ResetOneGameBonusInfo clears all of it. Selecting or cancelling a friend hero updates this
 * state before raising the matching event.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessModeManager {

	static EndlessModeManager instance;
	
	private EndlessModeManager()
	{
		AllEndlessModeItem = new Dictionary<int, EndlessModeBonusItem>();
		AllRandomChestItem = new Dictionary<int, RandomChestItem>();
		CurrentBonusItemList = new List<EndlessModeBonusItem>();
		LendHeroPriceTable = new Dictionary<int, double>();
	}
	
	/// <summary>
	/// Created on first access; unlike the scene managers it needs no GameObject.
	/// </summary>
	public static EndlessModeManager SharedInstance
	{
		get
		{
			if(instance==null)
			{
				instance = new EndlessModeManager();
			}
			return instance;
		}
	}
	
	public bool HasLendHero{get;private set;}
	public HeroInfo LendHeroInfo{get;private set;}
	public int CurrentRandomRewardID{get;private set;}
	/// <summary>
	/// Looks up by CurrentRandomRewardID, which is 0 after ResetOneGameBonusInfo until
	/// GetRandomReward picks an ID.
	/// </summary>
	public RandomChestItem CurrentRandomRewardInfo
	{
		get
		{
			return AllRandomChestItem[CurrentRandomRewardID];
		}
	}
	public List<EndlessModeBonusItem> CurrentBonusItemList{get;private set;}
	public Dictionary<int,EndlessModeBonusItem> AllEndlessModeItem{get;private set;}
	public Dictionary<int,RandomChestItem> AllRandomChestItem{get;private set;}
	public Dictionary<int,double> LendHeroPriceTable{get;private set;}
	/// <summary>
	/// Price of the next lend today. With 0 to 4 lends so far it reads key count+1, and with 5 or
	/// more it stays at key 5, so 2 lends read key 3. The table therefore needs keys 1 to 5.
	/// </summary>
	public double CurrentLendHeroPrice{
		get{
			if(User.Me.LendHeroTimeToday<5)
			{
				return LendHeroPriceTable[User.Me.LendHeroTimeToday+1];
			}
			else{
				return LendHeroPriceTable[5];
			}
		}
	}
	
	public void InitializeBonusItem()
	{
		AssetBundle textAb = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset ta = (TextAsset)textAb.LoadAsset(DataPath.EndlessModeBonusItem,typeof(TextAsset));
        string[] rowData = FileHelper.ReadTextByRow(ta);
		for(int i=2;i<rowData.Length;i++)
		{
			string s = rowData[i];
			string[] rowContent = s.Split(',');
			int id = FileHelper.ParseInt(rowContent[0]);
			string des = rowContent[1];
			// Column 2 must be an EndlessModeBonusItemType name, or Enum.Parse throws.
			EndlessModeBonusItemType t = (EndlessModeBonusItemType)System.Enum.Parse(typeof(EndlessModeBonusItemType),rowContent[2]);
			double val = FileHelper.ParseDouble(rowContent[3]);
			double pr = FileHelper.ParseDouble(rowContent[4]);
			
			EndlessModeBonusItem item = new EndlessModeBonusItem(id,des,t,val,pr);
			AllEndlessModeItem.Add(id,item);
		}
	}
	
	public void InitializeRandomChestItem()
	{
		AssetBundle textAb = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset ta = (TextAsset)textAb.LoadAsset(DataPath.RandomChestItem,typeof(TextAsset));
        string[] rowData = FileHelper.ReadTextByRow(ta);
		for(int i=2;i<rowData.Length;i++)
		{
			string s = rowData[i];
			string[] rowContent = s.Split(',');
			int id = FileHelper.ParseInt(rowContent[0]);
			string des = rowContent[1];
			double val = FileHelper.ParseDouble(rowContent[2]);
			double pr = FileHelper.ParseDouble(rowContent[3]);
			
			RandomChestItem item = new RandomChestItem(id,des,val,pr);
			AllRandomChestItem.Add(id,item);
		}
	}
	
	public void ImportLendHeroTable()
	{
		AssetBundle textAb = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset ta = (TextAsset)textAb.LoadAsset(DataPath.LendHeroPriceTablePath,typeof(TextAsset));
        string[] rowData = FileHelper.ReadTextByRow(ta);
		for(int i=2;i<rowData.Length;i++)
		{
			string s = rowData[i];
			string[] rowContent = s.Split(',');
			// Column 0 is the lend count today that the price applies to, and column 1 is its
			// cost.
			int time = FileHelper.ParseInt(rowContent[0]);
			double cost = FileHelper.ParseDouble(rowContent[1]);
			LendHeroPriceTable.Add(time,cost);
		}
	}
	
	public void ResetOneGameBonusInfo()
	{
		HasLendHero = false;
		LendHeroInfo = null;
		CurrentRandomRewardID = 0;
		CurrentBonusItemList.Clear();
	}
	
	/// <summary>
	/// Clears only the borrowed hero, keeping the drawn reward and the collected bonus items.
	/// </summary>
	public void ResetLendHeroInfo()
	{
		HasLendHero = false;
		LendHeroInfo = null;
	}
	
	public void GetRandomReward()
	{
		int index = 1;
		// Integer Random.Range excludes the upper bound, so rnd is 1 to 100. Each chest's chance,
		// as a whole percent, is subtracted in ID order until rnd is no longer positive; chances 0.3,
		// 0.5, 0.2 with rnd 30 end on ID 1. IDs must run from 1 without gaps and chances must add
		// up to at least 1, or the loop walks past the last ID and throws.
		int rnd = Random.Range(1,101);
		rnd-=(int)(AllRandomChestItem[index].GetChance*100);
		while(rnd>0)
		{
			index++;
			rnd-=(int)(AllRandomChestItem[index].GetChance*100);
		}
		CurrentRandomRewardID = index;
	}
	
	/// <summary>
	/// Items are appended as given, so the same item may appear more than once.
	/// </summary>
	public void AddBonusItem(EndlessModeBonusItem bonusItem)
	{
		CurrentBonusItemList.Add(bonusItem);
	}
	
	/// <summary>
	/// State is set before the event fires, so handlers already see HasLendHero as true. With no
	/// subscribers nothing is raised.
	/// </summary>
	public void OnFriendHeroSelected(HeroInfo hero)
	{
		HasLendHero = true;
		LendHeroInfo = hero;
		if(SelectFriendHeroEvent!=null)
		{
			SelectFriendHeroEvent(hero);
		}
	}
	
	public delegate void SelectFriendHeroEventDelegate(HeroInfo hero);
	public event SelectFriendHeroEventDelegate SelectFriendHeroEvent;
	
	/// <summary>
	/// The hero passed in goes only to the event; the stored hero is cleared either way.
	/// </summary>
	public void OnFriendHeroCancelSelect(HeroInfo hero)
	{
		HasLendHero = false;
		LendHeroInfo = null;
		if(CancelSelectFriendHeroEvent!=null)
		{
			CancelSelectFriendHeroEvent(hero);
		}
	}
	
	public delegate void CancelSelectFriendHeroEventDelegate(HeroInfo hero);
	public event CancelSelectFriendHeroEventDelegate CancelSelectFriendHeroEvent;
	
}
