/*
 * Lays out an endless side-scrolling map ahead of the hero. It instantiates a road part every
 * roadLength units and spawns pooled background pieces every backLength units, with both timed in
 * Update from the hero's x offset modulo the segment length. Road choices come from EndlessMapInfo
 * sequences: each RoadList entry is repeated TotalNum times, and finishing an "End" entry makes
 * the next road event run SwitchScene instead of placing road. SwitchScene masks the screen, swaps
 * cameras, despawns the backgrounds, fires SwitchSceneEvent, picks a new scene type and calls
 * InitializeRoad again. Update does nothing until InitializeRoad has set the hero and
 * isInitialized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GameMapManager : MonoBehaviour 
{
	private static GameMapManager instance = null;

	public static event System.Action SwitchSceneEvent;

	[SerializeField]
	private GameObject sceneMask;

	public static GameMapManager SharedInstance 
	{
		get 
		{
			// Awake normally fills instance, so the lookup by object name is only a fallback.
			if (instance == null) 
			{
				instance = GameObject.Find("GameMapManager").GetComponent<GameMapManager>();
			}
			
			return instance;
		}
	}

	[SerializeField]
	private TweenAlpha _maskTw;
	
	[SerializeField]
	private Camera _mainCa;
	
	[SerializeField]
	private Camera _tempMainCa;
	
	[SerializeField]
	private Camera _tempBackCa;
	


	/// <summary>
	/// Road and background positions are integer world x values; the initial ones are the reference
	/// points for the modulo timing in Update.
	/// </summary>
	private int roadInitialPosition;		
	private int curRoadPostion;				
	private int curBackPosition;							
	private int curBackCount;				
	private int backInitialPosition;		// 背景起始位置

	private int roadLength = 72;			// 路径长度
	private int backLength = 180;			// 背景长度

	private Transform mainHero;				
	/// <summary>
	/// Each trigger arms below half a segment and fires past half, so each segment adds at most one
	/// piece.
	/// </summary>
	private bool addRoadTrigger;		
	private bool addBackTrigger;			
	private bool isSwitchingScene;			
	private bool isInitialized;				
	private bool switchSceneTrigger;		// 转场景标识

	private GameObject switchSceneLabel;	// "前往其他场景"标签

	private List<string> assetBundleNameList = new List<string>();		// 需要下载的AssetBundle的名称的集合

	#region flagLevel

	public int curMonsterLevel = 1;			// 当前怪物等级

	// flag测试变量
	private int curRoadSequenceID;			// 当前道路布局ID
	private int curRoadStep;				// 当前道路步数
	private int curRoadCount;				// 当前段数
	private int curPartID = 1;				// 道路配件ID

	private string curRoadTag = string.Empty;				// 当前道路标签
	private string hintRoadName;							// 下一条道路的名称(debug模式用来打印道路的名称来查找路道)

	public int deltaMonsterLevel = 10;				// 下一个场景的怪物等级起始值
	public int monsterLevelAddAmount = 2;			// 怪物等级增加量

	#endregion



	/// <summary>
	/// 此变量用来判断在不可以完成任务的情况下是否可以进行小队，宝箱等操作
	/// bussiness:
	/// 当任务进行中，刚好接近下一个场景路面时，角色不能跳到下一个场景，故小队等相关按钮置灰
	/// </summary>
	public static bool canDoTask;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		{
			// Start raises the level by deltaMonsterLevel without growing the delta, so with
			// defaults the first scene adds 10 and the first "End" adds 10 again.
			GameStateManager.monsterLevel += deltaMonsterLevel;

			// Unity's integer Random.Range excludes the upper bound, giving 1 to 4.
			int sceneNum = Random.Range(1, 5);
			GameStateManager.curSceneType = GetSceneType(sceneNum);	
		}
	}

	#region set road

	// 初始化道路
	public void InitializeRoad()
	{
		if(mainHero == null)
		{
			isInitialized = true;
			
			mainHero = Princess.SharedInstance.gameObject.transform;
		}	
		
		if(switchSceneLabel == null)
		{
			switchSceneLabel = GameObject.Find("switchSceneLabel");
			NGUITools.SetActive(switchSceneLabel, false);
		}
		
		// 路和背景的起始位置=英雄的起始位置
		curRoadPostion = (int)mainHero.position.x;
		curBackPosition = (int)mainHero.position.x;
		
		roadInitialPosition = curRoadPostion;
		backInitialPosition = curBackPosition;
		
		// 背景起始段长度(长度越短，地平面和背景的衔接就越自然)
		switch(GameStateManager.curSceneType)
		{
		case SceneType.Forest:
			backLength = 90;
			roadLength = 120;
			break;
		case SceneType.Castle:
			backLength = 90;
			roadLength = 120;
			break;
		case SceneType.SeaSide:
			backLength = 180;
			roadLength = 120;
			break;
		case SceneType.Desert:
			backLength = 120;
			roadLength = 120;
			break;
		}

		// 创建背景
		AddBack(true);
		AddBack(false);
		
		// Places the first road part immediately; later parts come from Update.
		AddRoadEvent();
	}
	
	void Update () 
	{
		if(isInitialized && !isSwitchingScene)
		{
			#region add road
			// 如果已经旋转到地平面，则需要铺加新的道路
			if(addRoadTrigger)
			{
				// 加载地面的节点与世界的主角紧密相关起来
				if(((int)mainHero.position.x - roadInitialPosition) % roadLength > roadLength / 2)
				{
					if(((int)mainHero.position.x - roadInitialPosition) % roadLength < roadLength / 2 + 4)
					{
						addRoadTrigger = false;
						
						AddRoadEvent();					
					}
				}
			}

			// 如果追踪主角已经旋转到背景 （此事件先于上个事件 确保背景正确加载)
			if(!addRoadTrigger)
			{
				if(((int)mainHero.position.x - roadInitialPosition) % roadLength < roadLength / 2)
				{
					addRoadTrigger = true;
					
					GameMenuManager.SharedInstance.ShowDebugInfo(hintRoadName);
				}
			}

			#endregion


			#region add back


			// 如果已经旋转到地平面，则需要铺加新的背景
			if(addBackTrigger)
			{
				// Unlike the road, the background has no upper bound, so any offset past half a
				// segment adds the next piece.
				if(((int)mainHero.position.x - backInitialPosition) % backLength > backLength / 2)
				{
					addBackTrigger = false;

					AddBack(false);
				}
			}
			
			// 如果追踪主角已经旋转到背景
			if(!addBackTrigger)
			{
				if(((int)mainHero.position.x - backInitialPosition) % backLength < backLength / 2)
				{
					addBackTrigger = true;
				}
			}
			#endregion
		}
	}
	private void AddRoadEvent()
	{
		// The switch flag is set by ProcessNextRoad after the last "End" part, so the switch
		// happens one road interval after that part was placed.
		if(switchSceneTrigger)
		{
			switchSceneTrigger = false;
			StartCoroutine(SwitchScene());

			return;
		}

		EndlessRoadSequence roadSequence = EndlessMapInfo.SharedInstance.GetRoadSequenceByID(curRoadSequenceID);
		EndlessRoadInfo roadInfo = roadSequence.RoadList[curRoadStep];
		
		AddRoad(roadInfo);
		
		// ProcessNextRoad must run after AddRoad because it advances the counters that pick the
		// next entry.
		ProcessNextRoad();
	}

	private void ProcessNextRoad()
	{
		curRoadCount++;

		EndlessRoadSequence roadSequence = EndlessMapInfo.SharedInstance.GetRoadSequenceByID(curRoadSequenceID);
		EndlessRoadInfo roadInfo = roadSequence.RoadList[curRoadStep];

		// For an entry with TotalNum 3, counts 1 and 2 keep the same entry and count 3 moves on.
		if(curRoadCount == roadInfo.TotalNum)
		{
			if(roadInfo.RoadTag.Equals("End"))		// 到达这个位置最后一段道路后，需要转场景
			{
				switchSceneTrigger = true;

				// 增加布局的序号
				if(curRoadSequenceID < EndlessMapInfo.SharedInstance.totalSequenceNum - 1)
				{
					curRoadSequenceID++;
				}

				curRoadStep = 0;
				curRoadCount = 0;

				// With the defaults, successive "End" entries add 10, 12, 14 and so on to the
				// monster level.
				GameStateManager.monsterLevel += deltaMonsterLevel;

				deltaMonsterLevel += monsterLevelAddAmount;
			}
			else
			{
				curRoadStep++;
				curRoadCount = 0;
			}
		}
	}
	
	// 增加道路
	private void AddRoad(EndlessRoadInfo _roadInfo)
	{
		Debuger.Log("Add road, current scene = " + GameStateManager.curSceneType);
		
		// 计算当前道路配件ID
		curPartID += Random.Range(1, 5);
		
		if(curPartID > 5)
		{
			curPartID %= 5;
		}

		this.curRoadTag = _roadInfo.RoadTag;


		// 此变量用来判断在不可以完成任务的情况下是否可以进行小队，宝箱等操作

		// bussiness:当任务进行中，刚好接近下一个场景路面时，角色不能跳到下一个场景，故小队等相关按钮置灰
		if(this.curRoadTag.Equals("End"))
		{
			canDoTask = false;
		}
		else
		{
			canDoTask = true;
		}

		// 生成道路节点并且记录位置
		GameObject partGo = (GameObject) Instantiate(
			GameCommonObjectManager.SharedInstance.GetObject("endlessRoadPart"),
			new Vector3(curRoadPostion, 0, 0),
			Quaternion.identity);


		switch(GameStateManager.curSceneType)
		{
		case SceneType.Forest:
			// The name sent to SetRoad is scene prefix, road tag and part ID, and the same string
			// is kept for the debug display in Update.
			partGo.SendMessage("SetRoad", "Forest_" + _roadInfo.RoadTag + "_" + curPartID);

			hintRoadName = "Forest_" + _roadInfo.RoadTag + "_" + curPartID;
			
			break;
		case SceneType.Castle:
			partGo.SendMessage("SetRoad", "Castle_" + _roadInfo.RoadTag + "_" + curPartID);

			hintRoadName = "Castle_" + _roadInfo.RoadTag + "_" + curPartID;

			break;
		case SceneType.SeaSide:
			partGo.SendMessage("SetRoad", "SeaSide_" + _roadInfo.RoadTag + "_" + curPartID);

			hintRoadName = "SeaSide_" + _roadInfo.RoadTag + "_" + curPartID;

			break;
		case SceneType.Desert:
			partGo.SendMessage("SetRoad", "Desert_" + _roadInfo.RoadTag + "_" + curPartID);

			hintRoadName = "Desert_" + _roadInfo.RoadTag + "_" + curPartID;
			
			break;
		}


		// Advancing by roadLength makes parts adjoin when each part is roadLength wide.
		curRoadPostion += roadLength;
	}
	// 增加背景
	private void AddBack(bool isFirst)
	{
		SpawnPool pool = GetPoolByScene(GameStateManager.curSceneType);

		switch(GameStateManager.curSceneType)
		{
		case SceneType.Forest:
			Transform forestBack;

			if(!isFirst)
			{
				// curBackCount cycles 0 to 3, so the numbered pieces go 1, 2, 3, 4 and then
				// repeat.
				forestBack = pool.Spawn("Forest_Back" + (curBackCount + 1), new Vector3(curBackPosition, 0, 0), Quaternion.identity);
			}
			else
			{
				forestBack = pool.Spawn("Forest_Back4", new Vector3(curBackPosition, 0, 0), Quaternion.identity);
			}

			// 添加刷新
			WwwDataManager.LinkShader(forestBack.gameObject);

			curBackPosition += backLength;

			break;
		case SceneType.Castle:
			// Castle spawns nothing and does not advance curBackPosition, but curBackCount still
			// cycles below.
			break;
		case SceneType.SeaSide:
			Transform seaSideBack;

			seaSideBack = pool.Spawn("SeaSide_Back" + (curBackCount + 1), new Vector3(curBackPosition, 0, 0), Quaternion.identity);

			// 添加刷新
			WwwDataManager.LinkShader(seaSideBack.gameObject);

			curBackPosition += backLength;

			break;
		case SceneType.Desert:
			Transform desertBack = pool.Spawn("Desert_Back" + (curBackCount + 1), new Vector3(curBackPosition, 0, 0), Quaternion.identity);

			WwwDataManager.LinkShader(desertBack.gameObject);

			curBackPosition += backLength;

			break;
		}
		
		curBackCount++;
		curBackCount %= 4;
	}
	#endregion

	#region switch scene

	private IEnumerator SwitchScene()
	{
		Debuger.Log("Start Switch Scene ");
	
		GameMenuManager.SharedInstance.DisableControlButtons();

		// 小队回队列
		Princess.SharedInstance.CallNormalFomation();
		
		// Setting isSwitchingScene stops Update from placing road or background while the scene is
		// rebuilt.
		isSwitchingScene = true;
		_tempMainCa.enabled = true;
		_tempBackCa.enabled = true;
		_mainCa.enabled = false;
		
		NGUITools.SetActive(sceneMask, true);
		_maskTw.Play(true);
		
		yield return new WaitForSeconds(0.5f);
		
		NGUITools.SetActive(switchSceneLabel, true);
		switchSceneLabel.transform.localPosition = new Vector3(-1500, 0, 0);
		iTween.MoveTo(switchSceneLabel, iTween.Hash(
			"position", new Vector3(0, 0, 0),
			"islocal", true,
			"time", 0.3f));
		
		// 生成假地面
		GameObject tempGround = (GameObject)Instantiate(
			GameCommonObjectManager.SharedInstance.GetObject("tempGround"),
			new Vector3(mainHero.position.x - 4, Princess.curY, 0),
			Quaternion.identity);
		
		// despawn back
		GameObject[] backs = GameObject.FindGameObjectsWithTag("world");

		// 去除并回收背景
		foreach(GameObject back in backs)
		{
			// Despawning has to use the pool of the old scene, so it must come before curSceneType
			// changes below.
			GetPoolByScene(GameStateManager.curSceneType).Despawn(back.transform);
		}

		// 去除并回收车队
		if(SwitchSceneEvent != null)
		{
			SwitchSceneEvent();		
		}

		yield return new WaitForSeconds(0.5f);

		// 载入场景
		int curSceneNum = (int)GameStateManager.curSceneType;
		// Adds 1 to 3 and wraps into 1 to 4; for example, a value of 3 plus 2 gives 5 % 4 = 1,
		// which GetSceneType maps to Forest.
		curSceneNum += Random.Range(1, 4);
		curSceneNum %= 4;
		if(curSceneNum == 0)
		{
			curSceneNum = 4;
		}
		GameStateManager.curSceneType = GetSceneType(curSceneNum);

		// InitializeRoad resets the start positions and lengths for the new scene type and places
		// its first road and backgrounds at the hero's x.
		InitializeRoad();
		
		yield return new WaitForSeconds(0.5f);
		
		Destroy(tempGround);
		
		iTween.MoveTo(switchSceneLabel, iTween.Hash(
			"position", new Vector3(1500, 0, 0), 
			"islocal", true,
			"time", 0.3f));
		
		yield return new WaitForSeconds(0.3f);
		
		// The mask fades out only after the label has left, about 1.4 seconds after the switch
		// began.
		_maskTw.Play(false);
		
		yield return new WaitForSeconds(0.1f);
		
		NGUITools.SetActive(switchSceneLabel, false);
		NGUITools.SetActive(sceneMask, false);
		
		_tempMainCa.enabled = false;
		_tempBackCa.enabled = false;
		_mainCa.enabled = true;
		
		isSwitchingScene = false;
		
		GameMenuManager.SharedInstance.EnableControlButtons();
	}

	#endregion

	#region tool

	/// <summary>
	/// 通过数值获取场景类型
	/// </summary>
	/// <returns>The scene type.</returns>
	/// <param name="num">Scene number.</param>
	private SceneType GetSceneType(int num)
	{
		// Any number outside 1 to 4 falls back to Forest.
		SceneType resultSceneType = SceneType.Forest;
		
		switch(num)
		{
		case 1:
			resultSceneType = SceneType.Forest;
			break;
		case 2:
			resultSceneType = SceneType.Castle;
			break;
		case 3:
			resultSceneType = SceneType.SeaSide;
			break;
		case 4:
			resultSceneType = SceneType.Desert;
			break;
		}
		
		return resultSceneType;
	}

	/// <summary>
	/// 通过场景类型获取PathologicalGames.SpawnPool对象
	/// </summary>
	/// <returns>The spawn pool.</returns>
	/// <param name="_sceneType">Scene type.</param>
	private SpawnPool GetPoolByScene(SceneType _sceneType)
	{
		// An unmatched scene type falls back to the forest pool.
		SpawnPool pool = PoolManager.Pools["forest.gamescene"];
		
		switch(_sceneType)
		{
		case SceneType.Forest:
			pool = PoolManager.Pools["forest.gamescene"];
			break;
		case SceneType.Castle:
			pool = PoolManager.Pools["castle.gamescene"];
			break;
		case SceneType.SeaSide:
			pool = PoolManager.Pools["seaside.gamescene"];
			break;
		case SceneType.Desert:
			pool = PoolManager.Pools["desert.gamescene"];
			break;
		}
		
		return pool;
	}

	#endregion
}
