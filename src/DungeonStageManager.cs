/*
 * Gives scene-wide access to a dictionary of stage records keyed by int. The instance is found
 * lazily by its GameObject name, and the dictionary is created empty in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonStageManager : MonoBehaviour
{
	private static DungeonStageManager instance = null;
	
	public static DungeonStageManager SharedInstance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.Find("DungeonStageManager").GetComponent<DungeonStageManager>();
			}
			
			return instance;
		}
	}
	
	public Dictionary<int ,DungeonStageInfo> AllDungeonStages 
	{
		get;
		private set;	
	}
	
	private void Awake()
	{
		AllDungeonStages = new Dictionary<int, DungeonStageInfo>();
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void InitializeAllDungeonStageInfo()
	{
	}

}
