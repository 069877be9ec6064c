/*
 * Holds a name-to-effect registry, where the first registration of a name wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFxManager : MonoBehaviour 
{
	public static readonly GameFxManager SharedInstance = new GameFxManager();
	
	private Dictionary<string, Object> GameFxList = new Dictionary<string, Object>();
	
	public void AddGameFx(string fxName, Object gameFx)
	{
		if (!GameFxList.ContainsKey(fxName))
        {
            Debuger.Log("Add Fx " + fxName);
            GameFxList.Add(fxName, gameFx);
        }
	}
	
	public Object GetGameFx(string fxName)
	{
		if(!GameFxList.ContainsKey(fxName))
		{
			// A name that is missing is logged and gives null, so callers that instantiate the
			// result must handle it.
			Debuger.Log("Get GameFx failed " + fxName);
			return null;
		}
		return GameFxList[fxName];
	}
	
	public void Clear()
	{
		// This empties the whole registry.
		GameFxList.Clear();
	}
}
