/*
 * Keeps one soul stone entry per hero, built from HeroManager's hero table, and answers lookups by
 * ID, by grade, by price and at random. The instance is found through the scene object named
 * "SoulStoneManager"; Awake must create the dictionary before InitializeAllSoulStone fills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulStoneManager : MonoBehaviour {

	private static SoulStoneManager instance;
	 
	public static SoulStoneManager SharedInstance
	{
		get{
			if(instance==null)
			{
				instance=GameObject.Find("SoulStoneManager").GetComponent<SoulStoneManager>();
			}
			return instance;
		}	
	}

	//所有魂石的信息
	public Dictionary<int,SoulStoneInfo> AllSoulStoneList{
		get;
		private set;
	}
	
	
	void Awake()
	{
		AllSoulStoneList=new Dictionary<int, SoulStoneInfo>();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//初始化魂石的信息，来源于英雄的信息数据库
	public void InitializeAllSoulStone(){
		// Keys reuse the hero table's keys, and heroes with HeroID 0 are skipped; a second call
		// throws, since Dictionary.Add rejects a key already present.
		foreach(var info in HeroManager.SharedInstance.AllHeroInfo)
		{
			if(info.Value.HeroID!=0)
			{
				int ID=info.Key;
				HeroInfo hero=info.Value;
				SoulStoneInfo soul=new SoulStoneInfo(hero.HeroID,hero.HeroName,hero.HeroGrade);
				AllSoulStoneList.Add(ID,soul);
			}
		}
	}

	public SoulStoneInfo GetSoulStoneInfoByID(int id)
	{
		// An unknown ID gives null rather than an exception, so callers must check the result.
		if(AllSoulStoneList.ContainsKey(id))
		{
			return AllSoulStoneList[id];
		}
		return null;
	}
	//通过rank获得魂石列表
	public List<SoulStoneInfo> GetSoulStoneListByGrade(Grade grade)
	{
		List<SoulStoneInfo> list=new List<SoulStoneInfo>();
		foreach(var soul in AllSoulStoneList)
		{
			SoulStoneInfo soulinfo=soul.Value;
			if(soulinfo.SoulStoneGrade==grade)
			{
				list.Add(soulinfo);
			}
		}
		return list;
	}
	//获得多等级的魂石列表
	public List<SoulStoneInfo> GetSoulStoneListByGrade(List<Grade> possibleGrades)
	{
		List<SoulStoneInfo> list=new List<SoulStoneInfo>();
		foreach(var soul in AllSoulStoneList)
		{
			SoulStoneInfo stoneinfo=soul.Value;
			if(possibleGrades.Contains(stoneinfo.SoulStoneGrade))
			{
				list.Add(stoneinfo);
			}
		}
		return list;
	}

	//通过等级获得魂石价格
	public double GetSoulStonePrice(Grade grade){
		// Grade D, like any grade not listed, yields a price of 0.
		double price=0;
		switch(grade)
		{
		case Grade.A:
			price=8000;
			break;
		case Grade.B:
			price=6000;
			break;
		case Grade.C:
			price=2000;
			break;
		case Grade.S:
			price=12000;
			break;
		case Grade.D:
			break;
		}
		return price;
	}




	//随机获得一个魂石
	public SoulStoneInfo GetRandomSoulStone()
	{
		// Integer Random.Range excludes its maximum, so the index lies in 1..Count-1 and is used
		// directly as a key; that key must exist or the lookup throws.
		int randomindex=Random.Range(1,AllSoulStoneList.Count);
		return AllSoulStoneList[randomindex];
	}

	//随机刷新魂石，主要用于关卡
	public int[] CreateRandomSoulStone()
	{
		// Returns {stone index, roll}: the index is 0..Count-1 and the roll 1..9, both from
		// integer Random.Range with an exclusive maximum.
		int[] soulstonedata=new int[2];
		//元素的id范围
		int stoneid = Random.Range(0,AllSoulStoneList.Count);

		//出现的概率范围
		int perP = Random.Range(1,10);
		
		soulstonedata[0]=stoneid;
		soulstonedata[1]=perP;
		return soulstonedata;
	}


}
