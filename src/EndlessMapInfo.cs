/*
 * Reads the endless road table from the "endlesspart.data" bundle and groups its rows into one
 * sequence per step index, keeping row order inside each step. LoadAllRoadSequences must run
 * before the count or the lookup is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessMapInfo : MonoBehaviour {
	//singleton
	private static EndlessMapInfo instance;
	public static EndlessMapInfo SharedInstance
	{
		get{
			if(instance == null)
			{
				instance = GameObject.Find("EndlessMapInfo").GetComponent<EndlessMapInfo>();
			}
			return instance;
		}
	}
	
	public Dictionary<int,EndlessRoadSequence> AllRoadSeqences{get; private set;}
	
	/// <summary>
	/// Counts distinct step indexes, not rows.
	/// </summary>
	public int totalSequenceNum{get{
		return AllRoadSeqences.Keys.Count;
	}}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void LoadAllRoadSequences(){
		AllRoadSeqences = new Dictionary<int, EndlessRoadSequence>();
		
		AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("endlesspart.data");
		TextAsset xmlTextAsset = (TextAsset)xmlAssetBundle.LoadAsset(DataPath.EndlessMapInfoPath, typeof(TextAsset));
		string[] lines = FileHelper.ReadTextByRow(xmlTextAsset);
		// Example: rows (1,A,3), (1,B,2) and (2,C,1) give two sequences, with step 1 holding A
		// then B and step 2 holding C.
		for(int i = 2; i < lines.Length; i++) {
			string[] components = lines[i].Split(',');
			int index = 0;
			
			int stepIndex = FileHelper.ParseInt(components[index++]);
			string roadTag = components[index++];
			int totalRoadNum = FileHelper.ParseInt(components[index++]);
			
			EndlessRoadInfo roadInfo = new EndlessRoadInfo(stepIndex, roadTag, totalRoadNum);
			
			// The first row for a step creates its sequence, and later rows with that step append
			// to it.
			if( ! AllRoadSeqences.ContainsKey(stepIndex) ){
				EndlessRoadSequence roadSequence = new EndlessRoadSequence(stepIndex);
				roadSequence.AddRoadnfo(roadInfo);
				AllRoadSeqences.Add(stepIndex, roadSequence);
			} else {
				AllRoadSeqences[stepIndex].AddRoadnfo(roadInfo);
			}
		}
	}
	
	
	/// <summary>
	/// Gets the road sequence by step ID.
	/// </summary>
	/// <returns>The road sequence.</returns>
	public EndlessRoadSequence GetRoadSequenceByID(int stepID){
		// Throws KeyNotFoundException for a step index that no row used.
		return AllRoadSeqences[stepID];
	}
}
