using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The road layouts that share one step index, in file order.
/// </summary>
public class EndlessRoadSequence{
	
	public EndlessRoadSequence(int stepID){
		RoadList = new List<EndlessRoadInfo>();
		StepID = stepID;
	}
	
	public int StepID{ get; private set; }
	public List<EndlessRoadInfo> RoadList{ get; private set; }
	
	/// <summary>
	/// Adds the road to the road list.
	/// </summary>
	/// <param name="roadInfo">new xml road info</param>
	public void AddRoadnfo(EndlessRoadInfo roadInfo){
		RoadList.Add(roadInfo);
	}
}
