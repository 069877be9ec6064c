/*
 * Manages the follower heroes around the princess: the backup queue of heroes still to join, the
 * current team's IDs and melee/ranged counts, and the hero GameObjects found by ID or position.
 * After GameStateManager.resourceReady is set, Update spawns the first follower, and the lent hero
 * in endless mode, then sets heroReady. When a hero joins or leaves, delayed ReorderHeroEvent and
 * ReorderHeadEvent notifications go out. GetHeroPosition orders the team with melee heroes ahead
 * of ranged ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHeroManager : MonoBehaviour 
{
	private static GameHeroManager instance;
	
	public BetterList<int> curHeroIDList = new BetterList<int>();
	
	private Dictionary<int, GameObject> AllHeroList = new Dictionary<int, GameObject>();
	
	private Dictionary<int, GameObject> AllHeroListSortByPostion = new Dictionary<int, GameObject>();
	
	public static event System.Action ReorderHeroEvent;
	
	public static event System.Action ReorderHeadEvent;
	
	/// <summary>
	/// These counts are static, so InitializeData sets them back to zero for each new scene.
	/// </summary>
	public static int meleeCount = 2;
	public static int rangedCount = 0;
	
	private List<int> heroBackupList = new List<int>();
	public List<int> heroBackupListObject
	{
		get{return heroBackupList;}
	}
	
	public static GameHeroManager SharedInstance
    {
        get 
        {
            if (instance == null)
            {
                instance = GameObject.Find("GameHeroManager").GetComponent<GameHeroManager>();
            }
            return instance;
        }
    }
	
	public int curHeroCount
	{
		get
		{
			return curHeroIDList.size;
		}
	}
	
	private void Awake()
	{
		instance = this;
		
		LoadResource();
		// The backup queue is filled in Awake, before Update can spawn any follower.
		InitializeData();
	}
	// Use this for initialization
	void Start () 
	{
		
	}
	
	private void LoadResource()
	{
		
	}
	
	private int curNextHeroID = 0;
	
	private void InitializeData()
	{
		meleeCount = 0;
		rangedCount = 0;
		
		if(GameStateManager.isTest)
		{
#region Debug 调试代码
			if (GameStateManager.curGameMode == GameMode.LevelMode && LevelModeResourceManager.levelID < 1)
			{
				heroBackupList.Add(0);
				heroBackupList.Add(1);
				heroBackupList.Add(2);
			}
			else
			{
				heroBackupList.Add(0);
			    heroBackupList.Add(3);

			    heroBackupList.Add(17);
				
			    heroBackupList.Add(14);
			    heroBackupList.Add(19);
			    heroBackupList.Add(20);
			}
#endregion
		}
		else
		{
			// Outside test mode, the queue follows the order of CurrentFightList.
			List<HeroInfo> unlockedHeroList = HeroManager.SharedInstance.CurrentFightList;
			Debuger.Log("unlockedhero num = " + unlockedHeroList.Count);
			foreach(HeroInfo heroInfo in unlockedHeroList)
			{
				heroBackupList.Add(heroInfo.HeroID);
			}
		}
	}
	
	private bool isIni = false;
	
	private bool friendHeroAlive;
	
	private int friendHeroID;
	
	void InitializeHeroes()
	{
		// isIni is set first so that Update cannot start this sequence twice.
		isIni = true;
		
		// ID 0 is the princess, who is already spawned, so it cannot be offered as a follower.
		heroBackupList.Remove(0);
		Instantiate(GameFxManager.SharedInstance.GetGameFx("heroShowFx"), new Vector3(0, 0, 0), Quaternion.identity);
		// The follower spawns at 0.15 s, and heroReady is set at 0.3 s, after the follower exists.
		this.Invoke("InitializeHeroes2", 0.15f);
		this.Invoke("InitializeHeroesFinish", 0.3f);
	}
	
	void InitializeHeroes2()
	{
		int nextEggID = GetNextEggID();
		string assetName;
		
		if(GameStateManager.isTest == false)
		{
			HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(nextEggID);
			if(heroInfo.Artifact == null || heroInfo.Artifact.IsUnlocked == false)
			{
				assetName = "Hero_" + nextEggID; 
			}
			else
			{
				assetName = "SuperHero_" + nextEggID;
			}
		}
		else
		{
			assetName = "Hero_" + nextEggID; 
		}
		
		if(GameStateManager.isTest == true)
		{
			// Test mode spawns from the heros.common pool and always uses the normal model.
			GameObject followHero = PathologicalGames.PoolManager.Pools["heros.common"].Spawn(assetName, new Vector3(-0.8f, 0, -0f), Quaternion.identity).gameObject;
			followHero.GetComponent<FollowHero>().enabled = true;
			followHero.GetComponent<FollowHero>().Born(false);
		}
		else
		{
			bool isSuper = false;
			HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(nextEggID);
			if (heroInfo.Artifact != null)
			{
				if (heroInfo.Artifact.IsUnlocked == true)
				{
					isSuper = true;
				}
			}
			
			GameObject followHero = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetHeroObject(nextEggID, isSuper), new Vector3(-0.8f, 0, -0f), Quaternion.identity);
			followHero.GetComponent<FollowHero>().enabled = true;
			followHero.GetComponent<FollowHero>().Born(false);
		}
		Instantiate(GameFxManager.SharedInstance.GetGameFx("heroShowFx"), new Vector3(-0.8f, 0, 0), Quaternion.identity);
		
		// The lent hero stands one slot further back, at x = -1.6, and Born(true) marks it as
		// lent.
		if(GameStateManager.curGameMode == GameMode.EndlessMode && EndlessModeManager.SharedInstance.HasLendHero == true)
		{
			HeroInfo heroInfo = EndlessModeManager.SharedInstance.LendHeroInfo;
			int heroID = EndlessModeManager.SharedInstance.LendHeroInfo.HeroID;
			bool isSuper = false;
			if (heroInfo.Artifact != null)
			{
				if (heroInfo.Artifact.IsUnlocked == true)
				{
					isSuper = true;
				}
			}
			
			GameObject followHero = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetHeroObject(heroID, isSuper), new Vector3(-1.6f, 0, 0), Quaternion.identity);
			followHero.GetComponent<FollowHero>().enabled = true;
			followHero.GetComponent<FollowHero>().Born(true);
			Instantiate(GameFxManager.SharedInstance.GetGameFx("heroShowFx"), new Vector3(-1.6f, 0, 0), Quaternion.identity);
		}
	}
	
	void InitializeHeroesFinish()
	{
		GameStateManager.heroReady = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!isIni)
		{
			if(GameStateManager.resourceReady)
			{
				// The princess reference is taken only after resources are ready.
				princess = GameRefrenceManager.SharedInstance.GetRefrence("Princess").gameObject;
				
				InitializeHeroes();
			}
		}
	}
	
	private GameObject princess;
	
	public void Reborn()
	{
		List<HeroInfo> unlockedHeroList = HeroManager.SharedInstance.CurrentFightList;
		List<int> unlockedHeroIDList = new List<int>();
		
		foreach(HeroInfo heroInfo in unlockedHeroList)
		{
			// Only fight-list heroes that are neither on the team nor already queued are
			// collected.
			if(!curHeroIDList.Contains(heroInfo.HeroID) && !heroBackupList.Contains(heroInfo.HeroID))
			{
				unlockedHeroIDList.Add(heroInfo.HeroID);
			}
		}
		
		// The list is reversed and each ID is inserted at the front, so the original order is
		// kept: [5, 9] becomes 9 and then 5 at index 0, which puts [5, 9] at the head of the
		// queue.
		unlockedHeroIDList.Reverse();
		
		foreach(int unlockHeroID in unlockedHeroIDList)
		{
			heroBackupList.Insert(0, unlockHeroID);
		}
	}
	
	public void AddHeroToList(int id, GameObject h)
	{
		// Dictionary.Add throws if the ID is already registered.
		AllHeroList.Add(id, h);
	}
	
	public void RemoveHeroFromList(int id)
	{
		AllHeroList.Remove(id);
	}
	
	public GameObject GetHeroGameObjectByID(int hid)
	{
		// The indexer throws for an ID that was never added.
		return AllHeroList[hid];
	}
	
	public GameObject GetHeroGameObjectByPosition(int positionNum, GameObject self)
	{
		foreach(GameObject hero in AllHeroList.Values)
		{
			// The instance ID check skips the caller itself, so this finds another hero holding
			// the same slot.
			if(hero.GetComponent<BasicHero>().positionNum == positionNum && hero.GetInstanceID() != self.GetInstanceID())
			{
				return hero;
			}
		}
		return null;
	}
	
	public GameObject GetHeroGameObjectByPositionNum(int positionNum)
	{
		foreach(GameObject hero in AllHeroList.Values)
		{
			BasicHero thisHero = hero.GetComponent<BasicHero>();
			if(thisHero.positionNum == positionNum )
			{
				return hero;
			}
		}
		return null;
	}
	
	public bool HealHeroByPercentage(float per)
	{
		bool success = false;
		// Starting at 2 means the first hero's HP rate always replaces it, so the loop picks the
		// lowest rate among positions 0 to size-1.
		float hp = 2f;
		int count = 0;
		
		for(int i = 0 ; i < curHeroIDList.size ; i++)
		{
			BasicHero thisHero = GetHeroGameObjectByPositionNum(i).GetComponent<BasicHero>();
			if(thisHero.GetHPRate() < hp)
			{
				count = i;
				hp = thisHero.GetHPRate();
			}
		}
		
		// Only a hero below full HP is healed. If everyone is full, or the team is empty, the
		// method returns false.
		if ( hp < 1f) 
		{
			success = true;
			BasicHero thisHero = GetHeroGameObjectByPositionNum(count).GetComponent<BasicHero>();
			thisHero.HealByPercentage(per);
		}
		else
		{
			success = false;
		}
		return success;
	}

	public bool HealHeroByAmount(float para)
	{
		bool success = false;
		float hp = 2f;
		int count = 0;
		
		for(int i = 0 ; i < curHeroIDList.size ; i++)
		{
			BasicHero thisHero = GetHeroGameObjectByPositionNum(i).GetComponent<BasicHero>();
			// The extra check on thisHero skips a missing BasicHero component here, which
			// HealHeroByPercentage does not do.
			if(thisHero && thisHero.GetHPRate() < hp)
			{
				count = i;
				hp = thisHero.GetHPRate();
			}
		}
		
		if ( hp < 1f) 
		{
			success = true;
			BasicHero thisHero = GetHeroGameObjectByPositionNum(count).GetComponent<BasicHero>();
			thisHero.HealByAmount(para);
		}
		else
		{
			success = false;
		}
		return success;
	}
	
	//fight	
	public void FightVictory()
	{
		
		// The upper bound of the int Random.Range is exclusive, so any current team member can be
		// picked.
		int random = Random.Range(0, curHeroIDList.size);
		int hid = curHeroIDList[random];
		GetHeroGameObjectByID(hid).SendMessage("FightVictory");
	}
	
	public static AttackType GetHeroAttackType(int hid)
	{
		// Negative IDs are classed like their absolute value.
		hid = Mathf.Abs(hid);
		AttackType type = AttackType.Ranged; 
		// Six IDs are melee, and every other ID is ranged.
		switch(hid)
		{
			case 0: type = AttackType.Melee; break;
			case 3: type = AttackType.Melee; break;
			case 5: type = AttackType.Melee; break;
			case 9: type = AttackType.Melee; break;
			case 13: type = AttackType.Melee; break;
			case 17: type = AttackType.Melee; break;
		}
		
		return type;
	}
	
	public int GetNextEggID()
	{
		int returnID = 0;
		// Only the first two queue entries are checked: with [3, 17] and 3 on the team it returns
		// 17, and with [3] alone it returns 0. An empty queue also returns 0.
		if(heroBackupList.Count > 0)
		{
			if(curHeroIDList.Contains(heroBackupList[0]))
			{
				if(heroBackupList.Count > 1)
				{
					return heroBackupList[1];
				}
				else
				{
					return 0;
				}
			}
			else
			{
				returnID = heroBackupList[0];
			}
		}
		return returnID; 
	}
	
	public void AddHero(int id)
	{
		// Adding an ID that is already on the team does nothing, so the counts are not raised
		// twice.
		if(!curHeroIDList.Contains(id))
		{
			Debuger.Log("Add Hero ID = " + id);
			curHeroIDList.Add(id);
			if(GetHeroAttackType(id) == AttackType.Melee)
			{
				meleeCount++;
				Debuger.Log("Add Melee ID = " + id + "Melee Count = " + meleeCount);
			}
			else
			{
				rangedCount++;
			}
			
			if(heroBackupList.Contains(id))
			{
				heroBackupList.Remove(id);
			}
			
			this.Invoke("ReOrderHeros", 0.5f);
			// The head reorder is queued at 0.1 s, before the hero reorder at 0.5 s.
			this.Invoke("HeadChanges", 0.1f);
		}
	}
	/// <summary>
	/// This starts at -1 so that the first HeadChanges raises it to 0.
	/// </summary>
	int headChangeCount = -1;
	
	void ReOrderHeros()
	{
		if(ReorderHeroEvent != null)
		{
			ReorderHeroEvent();
		}
	}

	public void RemoveHero(int id)
	{
		if(curHeroIDList.Contains(id))
		{
			curHeroIDList.Remove(id);
			if(GetHeroAttackType(id) == AttackType.Melee)
			{
				meleeCount--;
			}
			else
			{
				rangedCount--;
			}

			// Removing the princess (ID 0) does not reorder the team.
			if(id != 0)
				ReOrderHeros();
		}
	}
	
	public int GetHeroPosition(int id)
	{
		int pos = 0;
		id = ConverHeroID(id);
		for(int i = 0 ; i < curHeroIDList.size ; i++)
		{
			int thisID = curHeroIDList[i];
			thisID = ConverHeroID(thisID);
			// The position is the number of team members whose converted ID is smaller. For team
			// [0, 3, 2] and id 2, 0→0 and 3→30 are below 2000, so the result is 2.
			if(thisID < id)
			{
				pos++;
			}
		}
		Debuger.Log("H" + id + "ReOrder position=" + pos);
		return pos;
	}

	private int ConverHeroID(int id)
	{
		// Ranged IDs are scaled by 1000 and melee IDs by 10, so melee 17 (170) still sorts before
		// ranged 1 (1000). A negative ID maps just below its positive form: -2 ranged gives 1999,
		// just before 2000.
		if(GetHeroAttackType(id) == AttackType.Ranged)
		{
			if(id < 0)
			{
				id = id * -1000 - 1 ;
			}
			else
			{
				id  = id * 1000;
			}
		}
		else
		{
			if(id < 0)
			{
				id = id * -10 - 1 ;
			}
			else
			{
				id  = id * 10;
			}
		}
		return id;
	}

	public void HeadChanges()
	{
		headChangeCount ++;
		// Each change that is still pending adds 0.3 s. The first waits 0.2 s, and a second one
		// made before it fires waits 0.5 s, so head reorders happen one after another.
		this.Invoke("ReOrderHeads", 0.2f + headChangeCount * 0.3f);
	}

	public void ReOrderHeads()
	{
		if(ReorderHeadEvent != null)
		{
			ReorderHeadEvent();
		}
		
		// The count is lowered 0.3 s after the event, which frees the slot for later changes.
		this.Invoke("RemoveHeadCount", 0.3f);
	}

	void RemoveHeadCount()
	{
		headChangeCount --;
	}
}
