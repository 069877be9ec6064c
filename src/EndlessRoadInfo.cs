/*
 * Read-only record of one road row: step index, road tag and total road count, fixed at
 * construction.
 */
using UnityEngine;

public class EndlessRoadInfo{

	public EndlessRoadInfo( int stepID, string tag, int totalNum){
		StepID = stepID;
		RoadTag = tag;
		TotalNum = totalNum;
	}
	public int StepID{ get; private set; }
	public string RoadTag{ get; private set; }
	public int TotalNum{ get; private set; }
}
