/*
 * Loads two endless-mode reward tables from CSV text in the "text.data" asset bundle and answers
 * lookups against them. InitializeInfo fills the score table and then calls InitializeRankupInfo
 * for the rank table, so it must run before any getter; until then both lists are null. Both
 * loaders skip the first two rows and keep the rest in file order. Score and rank lookups return
 * the first row whose limit is at or above the value, which gives the right row only when rows are
 * sorted by rising limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessBonusInfo : MonoBehaviour {
	//singleton
	private static EndlessBonusInfo instance;
	/// <summary>
	/// Finds the scene object named "EndlessBonusInfo" on first access and caches its component, so
	/// that object must be present in the loaded scenes.
	/// </summary>
	public static EndlessBonusInfo SharedInstance{
		get{
			if(instance == null)
				instance = GameObject.Find("EndlessBonusInfo").GetComponent<EndlessBonusInfo>();
			return instance;
		}
	}
	
	public struct BonusLevel {
		public int levelID;
		public int scoreLimit;
		public string equipmentRanks;
		public string equipmentBonusRates;
		public int artifactRate;
		public int exp;
	}
	
	public struct RankupBonusLevel {
		public int levelID;
		public int rankLimit;
		public float diamondPerRank;
	}
	
	private List<BonusLevel> bonusLevelList;
	private List<RankupBonusLevel> rankupBonusLevelList;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void InitializeInfo() {
		BonusLevel bonusLevel;
		bonusLevelList = new List<BonusLevel>();
		
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset xmlTextAsset = (TextAsset)xmlAssetBundle.LoadAsset(DataPath.EndlessBonusInfoPath, typeof(TextAsset));
		string[] lines = FileHelper.ReadTextByRow(xmlTextAsset);
		// Data starts at row index 2, and each row needs at least six comma-separated fields in
		// the order read below, or indexing throws.
		for(int i = 2; i < lines.Length; i++) {
			string[] components = lines[i].Split(',');
			int index = 0;
			int level = FileHelper.ParseInt(components[index++]);
			int limit = FileHelper.ParseInt(components[index++]);
			string ranks = components[index++];
			string rates = components[index++];
			int artifactRate = FileHelper.ParseInt(components[index++]);
			int exp = FileHelper.ParseInt(components[index++]);
			
			bonusLevel = new BonusLevel();
			bonusLevel.levelID = level;
			bonusLevel.scoreLimit = limit;
			bonusLevel.equipmentRanks = ranks;
			bonusLevel.equipmentBonusRates = rates;
			bonusLevel.artifactRate = artifactRate;
			bonusLevel.exp = exp;
			bonusLevelList.Add(bonusLevel);
		}
		
		//initialize rankup bouns info here
		InitializeRankupInfo();
	}
	
	private void InitializeRankupInfo(){
		RankupBonusLevel rankupBonusLevel;
		rankupBonusLevelList = new List<RankupBonusLevel>();
		
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset xmlTextAsset = (TextAsset)xmlAssetBundle.LoadAsset(DataPath.EndlessRankupBonusInfoPath, typeof(TextAsset));
		string[] lines = FileHelper.ReadTextByRow(xmlTextAsset);
		for(int i = 2; i < lines.Length; i++) {
			string[] components = lines[i].Split(',');
			int index = 0;
			int level = FileHelper.ParseInt(components[index++]);
			int limit = FileHelper.ParseInt(components[index++]);
			float diamond = FileHelper.ParseFloat(components[index++]);
			
			rankupBonusLevel = new RankupBonusLevel();
			rankupBonusLevel.levelID 	= level;
			rankupBonusLevel.rankLimit 	= limit;
			rankupBonusLevel.diamondPerRank 	= diamond;
			
			rankupBonusLevelList.Add(rankupBonusLevel);
		}
	}
	
	/// <summary>
	/// Example with limits 1000, 5000 and 20000: score 3000 returns the 5000 row, and score 25000
	/// falls through to the last row. An empty list throws on that fallback.
	/// </summary>
	public BonusLevel GetBonusLevelByScore( int score ) {
		foreach( BonusLevel info in bonusLevelList ) {
			if( score <= info.scoreLimit )
				return info;
		}
		return bonusLevelList[bonusLevelList.Count - 1];
	}
	
	public RankupBonusLevel GetRankupBonusLevelByRank( int rank ){
		foreach(RankupBonusLevel info in rankupBonusLevelList){
			if(rank <= info.rankLimit)
				return info;
		}
		
		return rankupBonusLevelList[rankupBonusLevelList.Count - 1];
	}
	
	/// <summary>
	/// Indexes by list position, not by the levelID field, so the two match only when IDs run 0, 1,
	/// 2 and so on in row order.
	/// </summary>
	public RankupBonusLevel GetRankupBonusLevelByLevelID(int levelID){
		return rankupBonusLevelList[levelID];
	}
}
