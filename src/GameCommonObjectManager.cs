/*
 * Holds a name-to-asset registry that the endless loader fills with the objects from
 * other.gamescene, for later lookup by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCommonObjectManager : MonoBehaviour 
{
	private Dictionary<string, Object> GameCommonObjectList = new Dictionary<string, Object>();
	
	private static GameCommonObjectManager instance = new GameCommonObjectManager();
		
	public static GameCommonObjectManager SharedInstance
    {
        get 
        {
            if (instance == null)
            {
                // If Awake has not set the instance, it is found through the scene object named
                // GameCommonObjectManager.
                instance = GameObject.Find("GameCommonObjectManager").GetComponent<GameCommonObjectManager>();
            }
            return instance;
        }
    }
	
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void AddObject(string name, Object asset)
	{
		// When a name is added twice, the first asset is kept and the later one is ignored.
		if (!GameCommonObjectList.ContainsKey(name))
        {
            GameCommonObjectList.Add(name, asset);
        }
	}
	
	public Object GetObject(string name)
    {
        if (GameCommonObjectList.ContainsKey(name))
        {
			return GameCommonObjectList[name];
        }
        // A name that was never registered returns null.
        return null;
    }
}
