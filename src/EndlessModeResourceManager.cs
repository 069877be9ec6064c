/*
 * Loads everything an endless-mode run needs while driving the loading bar, then marks resources
 * ready. Start applies the run's bonus buffs, creates five empty spawn pools and starts the bundle
 * download, first loading the manifest in test mode. When the download finishes, control passes
 * through a fixed chain: road sequences and bonus tables, then common objects, then the princess
 * and pet, then one pool at a time from its bundle, then the UI root, and finally LoadComplete.
 * The bar moves from 0.05 to 0.7 during the download and climbs from 0.7 by small steps while
 * pools are filled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndlessModeResourceManager : MonoBehaviour 
{
	
	/// <summary>
	/// curProgress counts files the loader has reported as complete, and tempProgress adds the
	/// current file's partial fraction to that count.
	/// </summary>
	float curProgress = 0;
	float tempProgress = 0;
	
	void Start () 
	{
		GameStateManager.isGameScene = true;
		
		EndlessModeTaskManager.SharedInstance.ResetEndlessModeTaskManager();
		
		// 计算本局 Bonus 信息
		foreach (EndlessModeBonusItem bonusItem in EndlessModeManager.SharedInstance.CurrentBonusItemList)
		{
			// RandomChest uses the run-wide CurrentRandomRewardInfo, not the bonus item's own
			// value. The gold and exp items pass their ItemValue.
			if(bonusItem.ItemType == EndlessModeBonusItemType.RandomChest)
			{
				HeroSkillManager.SharedInstance.EndlessModeRandomBuff(EndlessModeManager.SharedInstance.CurrentRandomRewardInfo.ItemID, (float)EndlessModeManager.SharedInstance.CurrentRandomRewardInfo.BonusValue);
			}
			else if(bonusItem.ItemType == EndlessModeBonusItemType.ExtraGold)
			{
				HeroSkillManager.SharedInstance.EndlessModeExtraGoldBuff((float)bonusItem.ItemValue);
			}
			else if(bonusItem.ItemType == EndlessModeBonusItemType.ExtraExp)
			{
				HeroSkillManager.SharedInstance.EndlessModeExtraExpBuff((float)bonusItem.ItemValue);
			}
		}
		
		// Each name is used three ways: as a SpawnPool name, as a bundle queued in
		// LoadAssetBundles, and as a key in CreatePoolFromAssetbundle. That method removes entries
		// as it goes, so the list ends up empty.
		poolNameList.Add("common.gamescene");
		poolNameList.Add("forest.gamescene");
		poolNameList.Add("castle.gamescene");
		poolNameList.Add("seaside.gamescene");
		poolNameList.Add("desert.gamescene");
		
		foreach(string poolName in poolNameList)
		{
			// The pools are created empty here so CreatePoolFromAssetbundle can later look them up
			// by name and fill them.
			PathologicalGames.PoolManager.Pools.Create(poolName);
		}

		// LoadAssetBundles reads dependencies from AssetBundleManifestObject, so in test mode the
		// manifest loads first. In that path petID keeps its default of 1.
		if(GameStateManager.isTest)
		{
			WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
			WwwLoaderManifestManager.SharedInstance.StartLoadAssetBundleManifest();
		}
		else
		{
			petID = PetManager.SharedInstance.CurrentSelectPetID;
			LoadAssetBundles();
		}
		
		#region 连续关卡行为打点
		DataAnalysisManager.SharedInstance.OnEndlessBegin();
		#endregion 连续关卡行为打点
	}
	
	private void LoadMainfestCompele()
	{
		LoadAssetBundles();
		// Unsubscribing after the first call keeps a later manifest completion from starting a
		// second load.
		WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
	}
	
	private void LoadAssetBundles()
	{
		IList<WwwLoaderPath> loaderPaths = new List<WwwLoaderPath>();
		
		// The data bundles are queued only when they are not already held, but the scene bundles
		// are always queued.
		if(WwwDataManager.instance.ExistsData("endlesspart.data") == false)
		{
			loaderPaths.Add(new WwwLoaderPath("endlesspart.data"));
		}
		if(WwwDataManager.instance.ExistsData("coingroup.data") == false)
		{
			loaderPaths.Add(new WwwLoaderPath("coingroup.data"));
		}
		// EndlessBonusInfo reads its tables from text.data, which the main menu has unloaded.
		if(WwwDataManager.instance.ExistsData("text.data") == false)
		{
			loaderPaths.Add(new WwwLoaderPath("text.data"));
		}
		
		loaderPaths.Add(new WwwLoaderPath("other.gamescene"));
		loaderPaths.Add(new WwwLoaderPath("common.gamescene"));
		loaderPaths.Add(new WwwLoaderPath("levelxml.data"));
		loaderPaths.Add(new WwwLoaderPath("forest.gamescene"));
		loaderPaths.Add(new WwwLoaderPath("castle.gamescene"));
		loaderPaths.Add(new WwwLoaderPath("seaside.gamescene"));
		loaderPaths.Add(new WwwLoaderPath("desert.gamescene"));
		loaderPaths.Add(new WwwLoaderPath("gamescene.ui"));
		// The UI bundle's dependencies are added so that the loader fetches them together with it.
		string[] allDependencies = WwwLoaderManifestManager.AssetBundleManifestObject.GetAllDependencies("gamescene.ui");
		foreach(string dependencyName in allDependencies)
		{
			loaderPaths.Add(new WwwLoaderPath(dependencyName));
		}
		
		// This replaces the initial 11 with the real queue size, which the progress formula
		// divides by.
		totalAssetNum = loaderPaths.Count;
		WwwLoaderManager.instance.Loader(loaderPaths, onLoaderProgress, onLoaderComplete, "GameScene");
	}
	
	private void onLoaderProgress(string path, float currentValue, float totalValue)
	{
		// Example with 12 files: after 3 are done, a report of 0.5 gives tempProgress 3.5 and a
		// bar of 0.05 + 0.65*3.5/12 ≈ 0.24. A report of 1 counts the file before curProgress is
		// raised.
		tempProgress = curProgress + currentValue;
		if (currentValue >= 1)
		{
			curProgress++;
		}
		LoadSceneManager.SharedInstance.SetLoadProgress(0.05f + (0.65f * tempProgress) / totalAssetNum);
	}
	
	private void onLoaderComplete()
	{
		// The pool phase starts from 0.7, which is where the download phase ends.
		curBarFillAmount = 0.7f;
		
		EndlessMapInfo.SharedInstance.LoadAllRoadSequences();
		EndlessBonusInfo.SharedInstance.InitializeInfo();
		// Common objects are registered before the hero spawns, and LoadGameCommonObject goes on
		// to start hero setup and then pool creation.
		this.StartCoroutine(LoadGameCommonObject());
	}

	private List<string> poolNameList = new List<string>();
	
	float totalAssetNum = 11;
	
	/// <summary>
	/// Each newly created prefab pool adds 0.3/loadStepNum to the bar, so the bar reaches 1.0 only
	/// if that many pools are created.
	/// </summary>
	int loadStepNum = 118;
	float curBarFillAmount = 0f;
	
	private void LoadRoadParts()
	{
		if (poolNameList != null && poolNameList.Count > 0)
		{
			// Only the first remaining pool is started here, and each coroutine starts the next
			// one when it is done.
			AssetBundle tempAssetBundle = WwwDataManager.instance.GetDataAssetBundle(poolNameList[0]);
			
			Debuger.Log("get assetbundle " + tempAssetBundle.name);
			this.StartCoroutine(CreatePoolFromAssetbundle(tempAssetBundle, poolNameList[0]));
        }
	}
	
	private IEnumerator CreatePoolFromAssetbundle(AssetBundle assetBundle, string assetName)
	{
		Debuger.Log("Start create pool " + assetName);
		// This index depends on the pool created in Start under the same name.
		PathologicalGames.SpawnPool curPool = PathologicalGames.PoolManager.Pools[assetName];
		
		BetterList<PathologicalGames.PrefabPool> refabPools = new BetterList<PathologicalGames.PrefabPool>();
			
		Object[] _assetRequest = assetBundle.LoadAllAssets(typeof(GameObject));
		
		foreach (Object asset in _assetRequest)
		{
			GameObject tempPrefab = (GameObject)asset;
			PathologicalGames.PrefabPool tempPool = new PathologicalGames.PrefabPool(tempPrefab.transform);
			
			refabPools.Add(tempPool);
		}

		foreach(PathologicalGames.PrefabPool refabPool in refabPools)
		{
			// A prefab that is already in the pool's options is skipped, and it neither moves the
			// bar nor creates a pool.
			if(curPool._perPrefabPoolOptions.Contains(refabPool) == false)
			{
				curBarFillAmount += 0.3f/(float)loadStepNum;
				LoadSceneManager.SharedInstance.SetLoadProgress(curBarFillAmount);
				// Yielding between prefab pools gives the loading bar a chance to redraw.
				yield return new WaitForSeconds(0.001f);
				
				Debuger.Log("Create refabPool " + refabPool.prefab.name);
				
				// Road parts and coin groups preload 4 instances, the three coin prefabs preload
				// 20, and every other prefab preloads 1.
				if(refabPool.prefab.name.Contains("Road_") == true || refabPool.prefab.name.Contains("CoinGroup") == true)
				{
					refabPool.preloadAmount = 4;
				}
				else if (refabPool.prefab.name.Equals("SilverCoin") == true || refabPool.prefab.name.Equals("GoldenCoin") == true || refabPool.prefab.name.Equals("CoinStorage") == true)
				{
					refabPool.preloadAmount = 20;
				}
				else
				{
					refabPool.preloadAmount = 1;
				}
				refabPool.limitInstances = false;
				refabPool.limitFIFO = false;
				refabPool.limitAmount = 5;
				refabPool.cullDespawned = false;

				curPool._perPrefabPoolOptions.Add(refabPool);
				curPool.CreatePrefabPool(refabPool);
			}
		}

		// The finished pool name is removed, so poolNameList[0] is now the next bundle. The chain
		// ends when the list is empty.
		poolNameList.Remove(assetName);
		if (poolNameList.Count > 0)
		{
			AssetBundle tempAssetBundle = WwwDataManager.instance.GetDataAssetBundle(poolNameList[0]);
				
			this.StartCoroutine(CreatePoolFromAssetbundle(tempAssetBundle, poolNameList[0]));
		}
        else 
        {
			AssetBundle uiAssetBundle = WwwDataManager.instance.GetDataAssetBundle("gamescene.ui");
			// The UI root is loaded only after every pool has been filled.
			AssetBundleRequest uiAssetRequest = uiAssetBundle.LoadAssetAsync("EndlessModeUIRoot",typeof(GameObject));
			yield return uiAssetRequest;
        	Object mainUI = uiAssetRequest.asset;
			
			// Update UI_Root
			GameObject UIRoot = (GameObject)Instantiate(mainUI, new Vector3(100000, 1000, 0), Quaternion.identity);
			UIRoot.name = "UIRoot";

			GameMapManager.SharedInstance.InitializeRoad();
			
			// LoadComplete runs half a second after the road is initialized.
			Invoke("LoadComplete", 0.5f);
		}
		
	}
	
	int petID = 1;

	// 加载游戏中的公共物件
	private IEnumerator LoadGameCommonObject()
	{
		AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("other.gamescene");
		
		string[] commonObjectNames = assetBundle.GetAllAssetNames();
		foreach(string assetName in commonObjectNames)
		{
			Debuger.Log("Load Common GameObject " + assetName);
			
			AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName, typeof(GameObject));
			yield return assetRequest;
			
			GameCommonObjectManager.SharedInstance.AddObject(assetRequest.asset.name, assetRequest.asset);
		}
		
		InitializeHero();
	}
	
	private void InitializeHero()
	{
		Quaternion initRot = Quaternion.identity;
		// A 90-degree yaw, shared by the princess and the pet.
		initRot.eulerAngles = new Vector3(0, 90, 0);

		
		
		bool isSuper = false;
		// Hero 0 is spawned as the player-controlled Princess, using the super model when its
		// artifact is unlocked.
		HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(0);
		if (heroInfo.Artifact != null)
		{
			if (heroInfo.Artifact.IsUnlocked == true)
			{
				isSuper = true;
			}
		}
		
		GameObject playerObject = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetHeroObject(0, isSuper), new Vector3(0, 0, 0), initRot);
		playerObject.GetComponent<Princess>().enabled = true;
		
		GameObject pet = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetPetObject(petID), new Vector3(-2f, 2f, 0f), initRot);
		// The pet prefab carries both PetShow and FlyPet, and in a run only FlyPet is active.
		pet.GetComponent<PetShow>().enabled = false;
		pet.GetComponent<FlyPet>().enabled = true;
		
		// Pool filling starts only after both characters have spawned.
		LoadRoadParts();
	}

	private void LoadComplete()
	{
		Debuger.Log("Total Load Step Num = " + loadStepNum);
		
		// The loading UI is removed just before resourceReady is set.
		LoadSceneManager.SharedInstance.DestroyLoadingUI();
		
		// The bundles stay loaded: each road part and coin group reads its layout from
		// endlesspart.data and coingroup.data during the run. resourceReady is what lets
		// GameHeroManager spawn the followers.
		GameStateManager.resourceReady = true;
	}
}
