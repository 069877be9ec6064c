/*
 * Drives the scene's loading sequence. It creates the named spawn pools, waits for the asset
 * bundle manifest, then downloads six bundles while updating a progress bar. Once they are
 * downloaded, a strict chain of coroutines registers effects, sounds, pet and hero prefabs and
 * common objects with their managers, spawns a display hero and pet, and fills the spawn pools one
 * bundle at a time. Each stage starts the next only after its own loads finish, so every manager a
 * later stage reads is already filled. poolNameList is shared state: Start fills it, pool filling
 * consumes it, and an empty list ends loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;


/// <summary>
/// 资源管理类
/// </summary>
public class LevelEditorResourceManager : MonoBehaviour {

    public UISprite progressBar;
    public UILabel lblStatus;

    [SerializeField]
    GameObject loadingUI;

    /// <summary>
    /// Count of bundles whose progress has reached 1; each new progress report is added onto this
    /// base.
    /// </summary>
    float curProgress = 0;
    float tempProgress = 0;
    /// <summary>
    /// Names of pools to create and later fill, in order; entries are removed as each pool is
    /// filled.
    /// </summary>
    List<string> poolNameList = new List<string>();
    float totalAssetNum = 3; //common, heros assets

    /// <summary>
    /// Pet shown by InitializeHero; the local of the same name in InitializeHeroResource does not
    /// change it.
    /// </summary>
    int petID = 1;
    // Use this for initialization
    void Start()
    {
        GameStateManager.isGameScene = true;
        poolNameList.Add("common.gamescene");

        poolNameList.Add("heros.common");

        //管理资源加载
        foreach (var poolName in poolNameList)
        {
            // The pools must exist before CreatePoolFromAssetbundle looks them up by these same
            // names.
            PathologicalGames.PoolManager.Pools.Create(poolName);
        }
        //加载资源包
        lblStatus.text = "初始化中...";

        // Subscribing before starting the load means a completion raised during the start call
        // still reaches the handler.
        WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
        WwwLoaderManifestManager.SharedInstance.StartLoadAssetBundleManifest();
    }

    void LoadMainfestCompele()
    {
        LoadAssetBundles();
        // Unsubscribing stops a later manifest completion from starting the bundle downloads
        // again.
        WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
    }
    void LoadAssetBundles()
    {

        IList<WwwLoaderPath> loaderPathList = new List<WwwLoaderPath>();
        loaderPathList.Add(new WwwLoaderPath("common.gamescene"));
        loaderPathList.Add(new WwwLoaderPath("other.gamescene"));
        loaderPathList.Add(new WwwLoaderPath("sounds.gamescene"));
        loaderPathList.Add(new WwwLoaderPath("fxs.gamescene"));

        loaderPathList.Add(new WwwLoaderPath("heros.common"));
        loaderPathList.Add(new WwwLoaderPath("coingroup.data"));

        lblStatus.text = "场景加载中";

        // Every bundle must be downloaded before any later stage reads it from WwwDataManager;
        // onLoaderComplete starts those stages.
        WwwLoaderManager.instance.Loader(loaderPathList, onLoaderProgress, onLoaderComplete, "GameScene");

    }

    void onLoaderProgress(string path, float currentValue, float totalValue)
    {
        // With two bundles finished (curProgress 2) and the next at 0.5, tempProgress is 2.5 and
        // the bar shows 2.5 / 3, about 0.83.
        tempProgress = curProgress + currentValue;
        if (currentValue >= 1)
        {
            // A bundle is added to the base only once it reports 1, so partial reports never
            // accumulate.
            curProgress += 1;
        }
        progressBar.fillAmount = tempProgress / totalAssetNum;

    }

    void onLoaderComplete()
    {

        lblStatus.text = "场景正在初始化";
		// Starts the chain: effects, sounds, hero and pet prefabs, common objects, display
		// characters, then pools.
		StartCoroutine(LoadGameFxs());
		
 
    }

	void LoadRoadParts()
	{
        if (poolNameList != null && poolNameList.Count > 0)
        {
            AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle(poolNameList[0]);
            Debuger.Log("get assetbundle " + assetBundle.name);
            // If the first name is other.gamescene, that bundle's assets go into the
            // common.gamescene pool and the name is dropped; otherwise the bundle and the pool
            // share the first name.
            if (poolNameList[0].Equals("other.gamescene"))
            {
                StartCoroutine(CreatePoolFromAssetbundle(assetBundle, "common.gamescene"));
                poolNameList.Remove("other.gamescene");
            }
            else
            {
                StartCoroutine(CreatePoolFromAssetbundle(assetBundle, poolNameList[0]));
            }

        }
	}


	/// <summary>
	/// Fills the named spawn pool with filtered prefabs from the bundle. It then starts itself
	/// again on the next name in poolNameList, so pools are filled strictly one after another, and
	/// calls LoadComplete when the list is empty.
	/// </summary>
	IEnumerator CreatePoolFromAssetbundle(AssetBundle assetBundle, string assetName)
	{
		Debuger.Log("Start create pool " + assetName);
        PathologicalGames.SpawnPool curPool = PathologicalGames.PoolManager.Pools[assetName];
        BetterList<PathologicalGames.PrefabPool> refabPools = new BetterList<PathologicalGames.PrefabPool>();
        UnityEngine.Object[] _assetRequest = assetBundle.LoadAllAssets(typeof(GameObject));
        foreach (UnityEngine.Object asset in _assetRequest)
        {
            // Only prefabs that pass HeroAssetFilter become prefab pools.
            if (HeroAssetFilter(asset))
            {
                System.Object _object = asset;
                GameObject tempPrefab = (GameObject)_object;
                PathologicalGames.PrefabPool tempPool = new PathologicalGames.PrefabPool(tempPrefab.transform);
                refabPools.Add(tempPool);
            }
        }

        foreach (PathologicalGames.PrefabPool refabPool in refabPools)
        {
            if (!curPool._perPrefabPoolOptions.Contains(refabPool))
            {
                // Waiting 0.05 s before each new prefab pool spreads the preload instantiation
                // over many frames.
                yield return new WaitForSeconds(0.05f);
                // Road pieces and coin groups preload 4 instances, single coins and coin storage
                // 20, and everything else 1.
                if (refabPool.prefab.name.Contains("Road_") || refabPool.prefab.name.Contains("CoinGroup"))
                {
                    refabPool.preloadAmount = 4;
                }
                else if (refabPool.prefab.name.Equals("SilverCoin")
                    || refabPool.prefab.name.Equals("GoldenCoin")
                    || refabPool.prefab.name.Equals("CoinStorage"))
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

        // Removal is by name, not index, so in the other.gamescene case the common.gamescene entry
        // is the one dropped here.
        poolNameList.Remove(assetName);
        if (poolNameList.Count > 0)
        {
            AssetBundle tempAssetBundle = WwwDataManager.instance.GetDataAssetBundle(poolNameList[0]);
            StartCoroutine(CreatePoolFromAssetbundle(tempAssetBundle, poolNameList[0]));
        }
        else
        {
            LoadComplete();
        }
	}


    /// <summary>
    /// Decides which bundle assets become prefab pools. Names containing Super are rejected first,
    /// so SuperHero_5 never reaches the hero check. A Hero_ name is split on underscores and its
    /// second part parsed as an ID: Hero_7 yields 7 and passes only if 7 is in the hero backup
    /// list, Hero_0 is always rejected, and a non-numeric second part makes int.Parse throw. Names
    /// containing Coin, and heroHead, HeroEgg and HPBar, pass; anything else is rejected.
    /// </summary>
    bool HeroAssetFilter(UnityEngine.Object asset)
    {
        var tempName = asset.name;
        Debuger.Log("filter assetName = " + tempName);

        if (tempName.Contains("Super"))
        {
            return false;
        }

        if (tempName.Contains("Hero_"))
        {
            string[] tempHeroIDStrs = tempName.Split(new char[1] { '_' });
            int tempHeroID = int.Parse(tempHeroIDStrs[1]);
            if (tempHeroID == 0)
            {
                return false;
            }

            if (!GameHeroManager.SharedInstance.heroBackupListObject.Contains(tempHeroID))
            {
                return false;
            }
            return true;
        }


        if (tempName.Contains("Coin")
            || tempName.Equals("heroHead")
            || tempName.Contains("HeroEgg") || tempName.Equals("HPBar"))
        {
            return true;
        }

        return false;

    }

    /// <summary>
    /// Loads Pet_0 to Pet_20 and Hero_0 to Hero_20, 21 of each, plus five super heroes from
    /// heros.common, one request at a time. Each is registered with HeroResourceManager; super
    /// heroes reuse normal hero ID numbers and are told apart by the true flag.
    /// </summary>
    IEnumerator InitializeHeroResource()
    {
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("heros.common");

        // This local hides the petID field, so the loop never changes which pet is shown.
        int petID = 0;
        while (petID < 21)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync("Pet_" + petID, typeof(GameObject));
            yield return assetRequest;
            HeroResourceManager.SharedInstance.AddPetObject(petID, assetRequest.asset);
            petID++;
        }

        int heroID = 0;
        while (heroID < 21)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync("Hero_" + heroID, typeof(GameObject));
            yield return assetRequest;
            HeroResourceManager.SharedInstance.AddHeroObject(heroID, false, assetRequest.asset);
            heroID++;
        }

        int[] superHeroList = { 0, 1, 5, 14, 16 };
        foreach (int temp in superHeroList)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync("SuperHero_" + temp, typeof(GameObject));
            yield return assetRequest;
            HeroResourceManager.SharedInstance.AddHeroObject(temp, true, assetRequest.asset);
        }

        // Common objects load only after every hero and pet prefab is registered.
        StartCoroutine(LoadGameCommonObject());
    }

    /// <summary>
    /// Loads seven named prefabs from other.gamescene and registers each under its name in
    /// GameCommonObjectManager, then builds the display characters.
    /// </summary>
    IEnumerator LoadGameCommonObject()
    {
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("other.gamescene");

        List<string> commonObjectNames = new List<string>();
        commonObjectNames.Add("SilverCoin");
        commonObjectNames.Add("GoldenCoin");
        commonObjectNames.Add("CoinStorage");
        commonObjectNames.Add("heroHead");
        commonObjectNames.Add("HeroEgg");
        commonObjectNames.Add("HPBar");
        commonObjectNames.Add("EatCoin");
        

        foreach (string tempAssetName in commonObjectNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(tempAssetName, typeof(GameObject));
            yield return assetRequest;
            GameCommonObjectManager.SharedInstance.AddObject(tempAssetName, assetRequest.asset);
        }

        InitializeHero();
    }

    void InitializeHero() {

		Quaternion rotation = Quaternion.identity;
        // Both characters are turned 90 degrees about the vertical axis.
        rotation.eulerAngles = new Vector3(0, 90, 0);
		bool isPower = false;
			// Hero 0 in its normal form, with its Princess component switched on.
			GameObject curHero1 = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetHeroObject(0, isPower),new Vector3(0, 0, 0), rotation);
			curHero1.GetComponent<Princess>().enabled = true;

			// Uses the petID field, 1, and switches the pet from PetShow to FlyPet behaviour.
			GameObject curHero2 = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetPetObject(petID),new Vector3(-2, 2, 0), rotation);
			curHero2.GetComponent<PetShow>().enabled = false;
			curHero2.GetComponent<FlyPet>().enabled = true;
		
		// Pool filling begins only after the managers are filled and the display characters exist.
		LoadRoadParts();
    }

    IEnumerator LoadGameFxs()
    {
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("fxs.gamescene");
        // GetAllAssetNames returns asset paths, so each effect is registered under the loaded
        // object's name instead.
        string[] assetNames = assetBundle.GetAllAssetNames();

        foreach (string assetName in assetNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName);
            yield return assetRequest;
            GameFxManager.SharedInstance.AddGameFx(assetRequest.asset.name, assetRequest.asset);
        }

        StartLoadGameSounds();
    }





    void StartLoadGameSounds()
    {
        StartCoroutine(LoadGameSounds());

    }

    IEnumerator LoadGameSounds()
    {
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("sounds.gamescene");
        string[] assetNames = assetBundle.GetAllAssetNames();

        foreach (string assetName in assetNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName);
            yield return assetRequest;
            // A sound named common_jump is instantiated and its AudioSource registered under jump,
            // the second underscore-separated part; all other sounds are registered as raw assets
            // by name.
            if (assetRequest.asset.name.Contains("common_"))
            {
                GameObject sound = (GameObject)GameObject.Instantiate(assetRequest.asset);
                string[] splits = assetRequest.asset.name.Split(new char[1] { '_' });
                GameSoundManager.SharedInstance.AddGameSound(splits[1], sound.GetComponent<AudioSource>());
            }
            else
            {
                GameSoundManager.SharedInstance.AddGameSoundObject(assetRequest.asset.name, assetRequest.asset);
            }

        }

        // Hero loading starts only after all sounds are registered.
        StartCoroutine(InitializeHeroResource());
        
    }

    /// <summary>
    /// Reached only after the last pool is filled; marks resources ready for other code and removes
    /// the loading screen.
    /// </summary>
    void LoadComplete()
    {
        GameStateManager.resourceReady = true;
        GameObject.Destroy(loadingUI);
    }

}
