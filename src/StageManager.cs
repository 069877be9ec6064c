/*
 * Loads every stage from a comma-separated table in the "text.data" asset bundle, groups the
 * stages by theme, and tracks the player's frontier as CurrentStage. PassStage advances that
 * frontier and unlocks the next stage; drop rolls, star totals and the save string all work from
 * the same AllStages dictionary. The instance is found through the scene object named
 * "StageManager", and Awake subscribes the daily play reset to ServerManager's time event.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : MonoBehaviour {
	
	private static StageManager instance;
	public static StageManager SharedInstance{
		get{
			if(instance==null)
			{
				instance=GameObject.Find("StageManager").GetComponent<StageManager>();
			}
			return instance;
		}
	
	}

	public List<StageInfo> AllStageInLevel1{
		get;
		private set;
	}
	public List<StageInfo> AllStageInLevel2{
		get;
		private set;
	}
	public List<StageInfo> AllStageInLevel3{
		get;
		private set;
	}
	public List<StageInfo> AllStageInLevel4{
		get;
		private set;
	}

	public Dictionary<int,StageInfo> AllStages{
		get;
		private set;
	}
	public int TotalStars{
		get{
			return GetTotalStageStars();
		}

	}
	public int CurrentStage{
		get;
		private set;
	}

	public StageInfo CurrentStageInfo{
		get{
			if(AllStages.ContainsKey(CurrentStage))
			{
				return AllStages[CurrentStage];
			}
			return null;
		}

	}

	public bool IsStageDataLoaded{
		get;
		private set;
	}

	void Awake(){
		AllStageInLevel1=new List<StageInfo>();
		AllStageInLevel2=new  List<StageInfo>();
		AllStageInLevel3=new  List<StageInfo>();
		AllStageInLevel4=new  List<StageInfo>();
	
		AllStages=new Dictionary<int, StageInfo>();
		ServerManager.SharedInstance.TimeRelatedEvent+=ResetPlayTimeDetection;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

		public void InitializeAllStageInfo()
	{
	
		AssetBundle stagedata = WwwDataManager.instance.GetDataAssetBundle("text.data");

		TextAsset infoResource = stagedata.LoadAsset( DataPath.StageInfoPath, typeof(TextAsset))as TextAsset;

		//忽略第一行注释说明
		string[] rows =FileHelper.ReadTextByRow(infoResource);
		// Row 0 is a header; each later row must hold 16 comma-separated fields in the order read
		// below, so a comma inside a name or intro would shift every later column.
		for (int i=1;i<rows.Length;i++)
		{
			string rowString=rows[i];
			//一行按逗号划分为一个个数据
			string[] parts=rowString.Split(',');

			int stageid=FileHelper.ParseInt(parts[0]);
			int level=FileHelper.ParseInt(parts[1]);
			int medalCost=FileHelper.ParseInt(parts[2]);
			int expget=FileHelper.ParseInt(parts[3]);
			int goldget=FileHelper.ParseInt(parts[4]);
			
			string equipidkey=parts[5];
			string equipgetprobabilitykey=parts[6];
			string stoneidkey=parts[7];
			string stonegetprobabilitykey=parts[8];
			
			int scorentsg=FileHelper.ParseInt(parts[9]);
			int heronumnsg=FileHelper.ParseInt(parts[10]);
			double recomPower=FileHelper.ParseDouble(parts[11]);
			int maxplayedtime=FileHelper.ParseInt(parts[12]);

			string stagename=parts[13];
			string intro=parts[14];
			int monsterLevel=FileHelper.ParseInt(parts[15]);
			StageInfo stage=new StageInfo(stageid,level,medalCost,expget,goldget,
			                              equipidkey,equipgetprobabilitykey,
			                              stoneidkey,stonegetprobabilitykey,
			                              scorentsg,heronumnsg,recomPower,maxplayedtime,stagename,intro,monsterLevel);
			// Themes 1 to 4 also go into their own list; any other theme value is stored only in
			// AllStages, and a repeated stage ID throws on Add.
			switch(level)
			{
			case 1:
				AllStageInLevel1.Add(stage);
				break;
			case 2:
				AllStageInLevel2.Add(stage);
				break;
			case 3:
				AllStageInLevel3.Add(stage);
				break;
			case 4:
				AllStageInLevel4.Add(stage);
				break;
			}
			AllStages.Add(stageid,stage);
			// Stage 1 is open from the start, and the frontier begins there.
			if(stageid==1)
			{
				stage.UnlockStage();

				CurrentStage=1;
			}
		}
	}

	public void PassStage(int stageID,int star)
	{
		//注意！！地图中点击的id!=游戏中的id
		
		
		if(stageID>=CurrentStage)
		{
			// Only a pass at or beyond the frontier moves it, and only by one: with CurrentStage
			// 3, passing stage 3 makes it 4 and unlocks stage 4, while replaying stage 2 changes
			// only that stage's stars.
			CurrentStage++;
		}

		// Throws if stageID is not a loaded stage.
		AllStages[stageID].SetNewStar(star);
		if(AllStages.ContainsKey(CurrentStage))
			AllStages[CurrentStage].UnlockStage();

	}
	
	//获得stage中可能掉落的装备
	public List<EquipmentInfo> GetPossibleEquip(StageInfo stage){
		List<EquipmentInfo> list=new List<EquipmentInfo>();
		for(int i=0;i<stage.AllBonusEquipIDList.Count;i++)
		{
			EquipmentInfo equip=EquipmentManager.SharedInstance.GetEquipmentInfoByID(stage.AllBonusEquipIDList[i]).Copy();
			// Both sides share the offset EquipmentID*100, so this is a roll of 0..99 against
			// chance*100: a chance of 0.3 passes on rolls 0..29, about 30 percent. Each drop is a
			// copy of the catalogue entry.
			if(Random.Range(equip.EquipmentID*100,equip.EquipmentID*100+100)<equip.EquipmentID*100+stage.AllBonusEquipChanceList[i]*100)
			{
				list.Add(equip);
			}
			
		}
		return list;
	}
	

	//获得stage中可能掉落的魂石
	public List<SoulStoneInfo> GetPossibleSoulStone(StageInfo stage){
		List<SoulStoneInfo> list=new List<SoulStoneInfo>();
		for(int i=0;i<stage.AllSoulStoneIDList.Count;i++)
		{		
			// Unlike equipment, the stone added is the object SoulStoneManager holds, not a copy;
			// an ID missing there returns null and the next line throws.
			SoulStoneInfo soulstone=SoulStoneManager.SharedInstance.GetSoulStoneInfoByID(stage.AllSoulStoneIDList[i]);
			if(Random.Range(soulstone.SoulStoneID*100,soulstone.SoulStoneID*100+100)
			   <soulstone.SoulStoneID*100+stage.AllSoulStoneChanceList[i]*100)
			{
				list.Add(soulstone);
			}
			
		}
		return list;
	}
	//配合StoneDetailUI，找到掉落的stoneid
	public int GetStoneDropStageID(int stoneID){
		
		// Returns the first stage, in dictionary enumeration order, whose drop list contains the
		// stone, or 0 when none does.
		foreach(var stage in AllStages)
		{
			if(stage.Value.AllSoulStoneIDList.Contains(stoneID))
			{
				return stage.Value.StageID;
			}
		}
		return 0;
	
	}
	
	public string GetBelongedThemeName(int stageID){
		// Uses the same 20 stages per theme as StageIDInLevel; IDs outside 1..80 give an empty
		// string.
		if(stageID>=1&&stageID<=20)
			return "幽暗森林";
		else if(stageID>20&&stageID<=40)
			return "冰封高原";
		else if(stageID>40&&stageID<=60)
			return "藏宝沙漠";
		else if(stageID>60&&stageID<=80)
			return "潘多拉神殿";
		return string.Empty;
	
	}
	private int GetTotalStageStars(){
		int totalStars=0;
		foreach(var stage in AllStages)
		{
			StageInfo info=stage.Value;
			// Stages beyond the frontier are left out of the total.
			if(info.StageID<=CurrentStage)
			{
				totalStars+=info.CurrentStar;
			}
		}
		return totalStars;
	}
	
	public string BuildSaveString(){
		string str=string.Empty;
		foreach(var stage in AllStages)
		{
			str+=stage.Value.BuildSaveKey()+",";
		}
		// Removes the trailing comma, giving e.g. "3#0,2#1"; with no stages the string is empty
		// and Substring throws.
		return str.Substring(0,str.Length-1);
	}
	
	public void ResolveSaveKey(string key){
		string[] allStages=key.Split(',');
		for(int i=0;i<allStages.Length;i++)
		{
			// The i-th entry is restored into stage ID i+1, so it matches BuildSaveString only
			// when AllStages enumerates IDs 1, 2, 3 in order; SetCurrentStage should run first,
			// since StageInfo.ResolveKey unlocks the current stage.
			AllStages[i+1].ResolveKey(allStages[i]);
		}
	}
	public void ResetPlayTimeDetection(){
		foreach(var stage in AllStages)
		{

			stage.Value.ResetPlayTimeDetection();
		}
	}
	public void SetCurrentStage(int stageID){
		CurrentStage=stageID;
	}
	
	public void TestUnlockStage(int number){
		for(int i=1;i<=number;i++)
			AllStages[i].UnlockStage();
	}
	
}
