/*
 * Loads and builds a level-mode game scene. Start picks the level's scene data, then downloads a
 * fixed set of asset bundles plus the scene's own bundle. The loader callbacks move the loading
 * bar from 0.05 to 0.70 and then start a coroutine chain: common objects, then the helper hero and
 * pet, then the tutorial, UI and map parts read from the level XML. The chain ends in
 * LoadComplete, which marks resources ready and releases the cached bundle data. Each step starts
 * the next, so the order is fixed. From 0.70 on, progress is shared through curBarFillAmount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;

public class LevelModeResourceManager: MonoBehaviour
{
   /// <summary>
   /// Level to load; read by InitializeLevelInfo and LoadMap, and 1 unless set from outside before
   /// Start runs.
   /// </summary>
   public static int levelID=1;
   
	/// <summary>
	/// Number of bundles the loader has reported as finished, counted in onLoaderProgress.
	/// </summary>
	float curProgress;
	float tempProgress;
	/// <summary>
	/// Replaced by the real bundle count in LoadAssetBundles before any progress is reported.
	/// </summary>
	float totalAssetNum=9;
	/// <summary>
	/// Divides the last 30% of the bar: each step adds 0.3/113, about 0.00265, so exactly 113 steps
	/// would take the bar from 0.70 to 1.0.
	/// </summary>
	int loadStepNum = 113;
    float curBarFillAmount;

    /// <summary>
    /// Name of the XML asset inside levelxml.data that LoadMap parses.
    /// </summary>
    string levelXmlName;
	string backName;
	string sceneAssetName;
    /// <summary>
    /// backName, backLength and sceneAssetName are set per scene type in Start or
    /// InitializeLevelInfo.
    /// </summary>
    int backLength;
	
    List<string> poolNameList = new List<string>();

    int petID = 1;

	#region Life cycle functions
	
    // Use this for initialization
    void Start()
    {
        GameStateManager.isGameScene = true;

        // Creates one spawn pool for each name already in poolNameList at this point.
        foreach (string poolName in poolNameList)
        {
            PathologicalGames.PoolManager.Pools.Create(poolName);
        }

        // Test mode uses a fixed desert level and waits for the manifest first, because
        // LoadAssetBundles reads dependencies from it.
        if (GameStateManager.isTest)
        {
            levelXmlName = "Desert_Level1.xml";

            GameStateManager.curSceneType = SceneType.Desert;
            sceneAssetName = "desert.gamescene";
            backName = "Desert_Back";
            backLength = 120;

            // Subscribing before the manifest load starts means the completion callback cannot be
            // missed.
            WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
            WwwLoaderManifestManager.SharedInstance.StartLoadAssetBundleManifest();
        }
        else
        {
            InitializeLevelInfo();
            LoadAssetBundles();

            // petID is read here, after LoadAssetBundles was called; HeroAssetFilter and
            // InitializeHero use it later.
            petID = PetManager.SharedInstance.CurrentSelectPetID;

            Debuger.Log("Current Selected PetID = " + petID);
        }
    }

	#endregion
    #region LevelInfo
    void InitializeLevelInfo()
    {
        // Scene type decides the scene bundle name, background name and length; for a type not
        // listed, these fields keep their previous values.
        GameLevelInfo levelInfo = GameLevelInfoManager.SharedInstance.GetGameLevelInfoByID(levelID);

        levelXmlName = levelInfo.LevelXmlName;
        Debuger.Log("cur level xml name =" + levelXmlName);
        GameStateManager.curSceneType = levelInfo.LevelSceneType;

        switch (levelInfo.LevelSceneType)
        {
            case SceneType.Castle:
                sceneAssetName = "castle.gamescene";
                backName = "Castle_Back";
                backLength = 90;
                break;
            case SceneType.Desert:
                sceneAssetName = "desert.gamescene";
                backName = "Desert_Back";
                backLength = 120;
                break;
            case SceneType.Forest:
                sceneAssetName = "forest.gamescene";
                backName = "Forest_Back";
                backLength = 90;
                break;
            case SceneType.SeaSide:
                sceneAssetName = "seaside.gamescene";
                backName = "SeaSide_Back";
                backLength = 180;
                break;
            default:
                break;
        }
    }
    #endregion

    void LoadMainfestCompele()
	{
        // Unsubscribes right after loading, so a later manifest completion does not start a second
        // bundle load.
        LoadAssetBundles();
        WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
    }
	
    void LoadAssetBundles()
    {
        IList<WwwLoaderPath> ilist = new List<WwwLoaderPath>();
        ilist.Add(new WwwLoaderPath("tutorial"));
        ilist.Add(new WwwLoaderPath("gameui.atlas"));
        ilist.Add(new WwwLoaderPath("common.gamescene"));
        ilist.Add(new WwwLoaderPath("other.gamescene"));
        ilist.Add(new WwwLoaderPath("levelxml.data"));
        ilist.Add(new WwwLoaderPath("coingroup.data"));

        ilist.Add(new WwwLoaderPath("gamescene.ui"));

        // Needs AssetBundleManifestObject to be loaded already; each dependency of the UI bundle
        // is added so it downloads with it.
        string[] dependencies = WwwLoaderManifestManager.AssetBundleManifestObject.GetAllDependencies("gamescene.ui");

        foreach (string depen in dependencies)
        {
            ilist.Add(new WwwLoaderPath(depen));
        }
        // The scene bundle is picked from curSceneType here, not from sceneAssetName.
        switch (GameStateManager.curSceneType)
        {
            case SceneType.Forest:
                ilist.Add(new WwwLoaderPath("forest.gamescene"));
                break;
            case SceneType.Castle:
                ilist.Add(new WwwLoaderPath("castle.gamescene"));
                break;
            case SceneType.SeaSide:
                ilist.Add(new WwwLoaderPath("seaside.gamescene"));	
                break;
            case SceneType.Desert:
                ilist.Add(new WwwLoaderPath("desert.gamescene"));
                break;
            default:
                break;
        }
		
		// For example, 7 fixed bundles + 2 dependencies + 1 scene bundle gives 10, the divisor
		// used by onLoaderProgress.
		totalAssetNum = ilist.Count;
        WwwLoaderManager.instance.Loader(ilist, onLoaderProgress, onLoaderComplete, "GameScene");

    }

    private void onLoaderProgress(string path, float currentValue, float totalValue)
    {
	    // Completed bundles plus the fraction of the current one: with 4 done and the fifth at 0.5
	    // of 10, tempProgress is 4.5 and the bar shows 0.05 + 0.65 × 0.45 = 0.3425.
	    tempProgress = curProgress + currentValue;
		if (currentValue >= 1)
		{
			// Counted after tempProgress is computed, so the finished bundle is included only
			// once.
			curProgress++;
		}

        LoadSceneManager.SharedInstance.SetLoadProgress(0.05f + 0.65f * tempProgress / totalAssetNum);//0.7f
    }

    private void onLoaderComplete()
    {
        // Picks up exactly where the download phase of the bar ends (0.05 + 0.65).
        curBarFillAmount = 0.70f;
        LoadRoadParts();
    }

    void LoadRoadParts()
    {
        // Starts the chain LoadGameCommonObject → InitializeHero → LoadMap.
        StartCoroutine(LoadGameCommonObject());
    }

	/// <summary>
	/// Builds prefab pools from every GameObject in one bundle that passes HeroAssetFilter, then
	/// moves on to the next name in poolNameList. When no names are left, it goes on to
	/// InitializeHero.
	/// </summary>
	IEnumerator CreatePoolFromAssetbundle(AssetBundle assetBundle,string assetName)
	{
        Debuger.Log("Start create pool " + assetName);
		// The pool must already exist under the bundle's name, as created in Start.
		PathologicalGames.SpawnPool curPool=PathologicalGames.PoolManager.Pools[assetName];
        BetterList<PathologicalGames.PrefabPool> refabPools = new BetterList<PathologicalGames.PrefabPool>();
        
		UnityEngine.Object[] _assetRequest =  assetBundle.LoadAllAssets(typeof(GameObject));
        foreach (UnityEngine.Object asset in _assetRequest)
		{
            if (HeroAssetFilter(asset))
            {
				GameObject tempPrefab = (GameObject)asset;
				PathologicalGames.PrefabPool tempPool = new PathologicalGames.PrefabPool(tempPrefab.transform);
                refabPools.Add(tempPool);
            }
        }

		foreach (PathologicalGames.PrefabPool refabPool in refabPools)
        {
            // A prefab pool already in the spawn pool's options is skipped, so it takes no
            // progress step.
            if (!curPool._perPrefabPoolOptions.Contains(refabPool))
            {
                Debuger.Log("Create refabPool " + refabPool.prefab.name);
                curBarFillAmount += 0.3f / loadStepNum;
                LoadSceneManager.SharedInstance.SetLoadProgress(curBarFillAmount);
				
				// A very short wait lets the loading bar redraw between pools.
				yield return new WaitForSeconds(0.0001f);
				
                // Each branch sets preloadAmount to 1, so every prefab starts with a single
                // instance.
                if (refabPool.prefab.name.Contains("Road_") || refabPool.prefab.name.Contains("CoinGroup"))
				{
			        refabPool.preloadAmount = 1;
				}
				else
                {
                    if (refabPool.prefab.name.Equals("SilverCoin")
                        || refabPool.prefab.name.Equals("GoldenCoin")
                        || refabPool.prefab.name.Equals("CoinStorage"))
                    {
                        refabPool.preloadAmount = 1;
                    }
                    else
                    {
                        refabPool.preloadAmount = 1;

                    }
                }

                refabPool.limitInstances = false;
                refabPool.limitFIFO = false;
                refabPool.limitAmount = 5; // If limitFIFO is true a gameObject with its AudioSource will be reused
                refabPool.cullDespawned = false;

                curPool._perPrefabPoolOptions.Add(refabPool);
                curPool.CreatePrefabPool(refabPool);
            }
        }

		// Bundles are processed one at a time: after removal, index 0 is the next bundle. Its data
		// must still be cached in WwwDataManager, so this must run before LoadComplete.
		poolNameList.Remove(assetName);
		if (poolNameList.Count > 0)
		{
			AssetBundle nextAssetBundle = WwwDataManager.instance.GetDataAssetBundle(poolNameList[0]);
			StartCoroutine(CreatePoolFromAssetbundle(nextAssetBundle,poolNameList[0]));
		}
		else
		{
           InitializeHero();

        }
    }

    /// <summary>
    /// Returns true when an asset should be pooled. A few assets are instantiated directly here and
    /// return false. Hero names must have an integer as their second '_' part, as in
    /// "Hero_3_Super", which gives 3.
    /// </summary>
    bool HeroAssetFilter(UnityEngine.Object asset)
    {
        string heroName = asset.name;
        if (heroName.Contains("Hero_"))
        {
            string[] splits = heroName.Split('_');
            int heroID = Convert.ToInt32(splits[1]);

            // Heroes missing from heroBackupListObject are never pooled.
            if (GameHeroManager.SharedInstance.heroBackupListObject.Contains(heroID))
            {
                bool isUnlocked = false;
                // In test mode HeroManager is not queried and the hero counts as locked.
                if (!GameStateManager.isTest)
                {
                    HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(heroID);
                    if (heroInfo.Artifact == null)
                    {
                        isUnlocked = false;
                    }
                    else
                    {
                        isUnlocked = heroInfo.Artifact.IsUnlocked;
                    }
                }

                // Hero 0 is spawned straight away at the origin facing 90° and not pooled. The
                // "Super" variant is used only when unlocked, the other variant otherwise.
                if (heroID == 0)
                {
                    Quaternion spawnRotation = Quaternion.identity;
                    //rotate the fallbehind naer have no effect 
                    spawnRotation.eulerAngles = new Vector3(0, 90f, 0f);
                    if (isUnlocked)
                    {
                        if (heroName.Contains("Super"))
                        {
                            Instantiate(asset, new Vector3(0, 0, 0), spawnRotation);
                        }
                    }
                    else
                    {
                        if (!heroName.Contains("Super"))
                        {
                            Instantiate(asset, new Vector3(0, 0, 0), spawnRotation);
                        }
                    }
                    return false;
                }
                else
                {
                    // For other heroes, unlocked pools only the "Super" variant, while locked
                    // pools every variant of that hero.
                    if (isUnlocked)
                    {
                        if (heroName.Contains("Super"))
                            return true;
                        return false;
                    }
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Contains matches names such as SilverCoin, GoldenCoin, CoinStorage or EatCoin;
            // heroHead and HPBar must match exactly.
            if (heroName.Contains("Coin") || heroName.Equals("heroHead") || heroName.Contains("HeroEgg") ||heroName.Equals("HPBar")) 
            {
                return true;
            }
            // The selected pet is spawned at (-2, 2, 0) and is not pooled.
            if (heroName.Contains("Pet_" + petID))
            {
                Quaternion spawnRotation = Quaternion.identity;
                //rotate the fallbehind naer have no effect 
                spawnRotation.eulerAngles = new Vector3(0, 90f, 0f);

                Instantiate(asset, new Vector3(-2f, 2f, 0f), spawnRotation); 
            }
            return false;
        }
    }
    
    /// <summary>
    /// Loads seven named prefabs from other.gamescene one after another and registers each under
    /// its name with GameCommonObjectManager.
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
			

        foreach (string assetName in commonObjectNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName, typeof(GameObject));
            // Waits until the async load finishes, so assetRequest.asset is ready on the next
            // line.
            yield return assetRequest;

			GameCommonObjectManager.SharedInstance.AddObject(assetName, assetRequest.asset);
        }
        InitializeHero();
    }

    void InitializeHero()
    {
        Quaternion spawnRotation = Quaternion.identity;
        //rotate the fallbehind naer have no effect 
        spawnRotation.eulerAngles = new Vector3(0, 90f, 0f);

        #region HeroHelp
        bool isUnlocked = false;
        // The helper hero counts as unlocked only when hero 0 has an artifact and that artifact is
        // unlocked. This flag picks which object HeroResourceManager returns.
        HeroInfo heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(0);
        if (heroInfo.Artifact != null)
        {
            if (heroInfo.Artifact.IsUnlocked)
            {
                isUnlocked = true;
            }
        }

        GameObject heroHelper = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetHeroObject(0, isUnlocked), new Vector3(0f, 0, 0f), spawnRotation);
        heroHelper.GetComponent<Princess>().enabled = true;

        #endregion

        #region PetHelp
        // The pet is switched from its display behaviour to its in-game flying behaviour by
        // toggling the two components.
        GameObject petObj = (GameObject)Instantiate(HeroResourceManager.SharedInstance.GetPetObject(petID), new Vector3(-2f, 2f, 0f), spawnRotation);

        petObj.GetComponent<PetShow>().enabled = false;
        petObj.GetComponent<FlyPet>().enabled = true;
        #endregion


        StartCoroutine(LoadMap(levelID));
    }
   
    //we dont have any fx for 3d game so we deactivate the function
    IEnumerator LoadGameFxs()
    {
        // Every asset in fxs.gamescene is registered with GameFxManager under its asset name, with
        // one progress step each.
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("fxs.gamescene");

        string[] assetNames = assetBundle.GetAllAssetNames();
        foreach (string assetName in assetNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName);
			
            yield return assetRequest;

            curBarFillAmount += 0.3f / loadStepNum;
            LoadSceneManager.SharedInstance.SetLoadProgress(curBarFillAmount);

            GameFxManager.SharedInstance.AddGameFx(assetRequest.asset.name, assetRequest.asset);
        }
        LoadRoadParts();
    }
	

    void StartLoadGameSounds()
    {
        StartCoroutine(LoadGameSounds());
    }

    /// <summary>
    /// Assets with "common_" in their name are instantiated and their AudioSource is registered
    /// under the second '_' part: "common_jump" is registered as "jump". Only these add a progress
    /// step. Other assets are stored as plain objects.
    /// </summary>
    IEnumerator LoadGameSounds()
    {
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("sounds.gamescene");
        string[] assetNames = assetBundle.GetAllAssetNames();
        foreach (string assetName in assetNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName);
			
            yield return assetRequest;

            if (assetRequest.asset.name.Contains("common_"))
            {
                GameObject sound = (GameObject)Instantiate(assetRequest.asset);
                string[] splits = assetRequest.asset.name.Split('_');

                GameSoundManager.SharedInstance.AddGameSound(splits[1], sound.GetComponent<AudioSource>());

                curBarFillAmount += 0.3f / loadStepNum;
                LoadSceneManager.SharedInstance.SetLoadProgress(curBarFillAmount);
            }
            else
            {
                GameSoundManager.SharedInstance.AddGameSoundObject(assetRequest.asset.name, assetRequest.asset);
            }      
        }
        LoadRoadParts();
    }

    /// <summary>
    /// Spawns the tutorial and UI root, then builds the map from the level XML, one progress step
    /// per spawned part.
    /// </summary>
    IEnumerator LoadMap(int levelID)
    {
        AssetBundle tutorialAssetBundle = WwwDataManager.instance.GetDataAssetBundle("tutorial");
        AssetBundleRequest tutorialAssetRequest = tutorialAssetBundle.LoadAssetAsync("LevelModeTutorials", typeof(GameObject));

        yield return tutorialAssetRequest;
        Instantiate(tutorialAssetRequest.asset, new Vector3(0f, 0f, 0f), Quaternion.identity);

        AssetBundle uiAssetBundle = WwwDataManager.instance.GetDataAssetBundle("gamescene.ui");
        AssetBundleRequest uiAssetRequest = uiAssetBundle.LoadAssetAsync("LevelModeUIRoot", typeof(GameObject));

        yield return uiAssetRequest;
        UnityEngine.Object mainUI = uiAssetRequest.asset;
        GameObject UIRoot = (GameObject)Instantiate(mainUI, new Vector3(100000f, 1000f, 0), Quaternion.identity);
        // Renaming removes the "(Clone)" suffix Instantiate adds, giving a fixed name.
        UIRoot.name = "UIRoot";

        #region Background part
        string levelName = levelXmlName;
        AssetBundle xmlAssetBundle = WwwDataManager.instance.GetDataAssetBundle("levelxml.data");
        AssetBundleRequest xmlAssetRequest = xmlAssetBundle.LoadAssetAsync(levelName, typeof(TextAsset));

        yield return xmlAssetRequest;

        TextAsset curLevelTextAsset = (TextAsset)xmlAssetRequest.asset;

        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(curLevelTextAsset.text);

        // "//gameObject" selects every gameObject element at any depth of the level XML.
        XmlNodeList xmlNodeList = xmlDocument.SelectNodes("//gameObject");

        foreach (XmlNode xmlNode in xmlNodeList)
        {
            // Each node needs objectName, prefabName and assetbundleName attributes; a missing one
            // gives a null attribute and .Value throws.
            string gameObjectName = xmlNode.Attributes["objectName"].Value;
            string prefabName = xmlNode.Attributes["prefabName"].Value;
            string assetName = xmlNode.Attributes["assetbundleName"].Value;
            string spawnName = string.Empty;
            string poolName = string.Empty;

            // A prefab such as "goldJ_2" is spawned as CoinGroup from common.gamescene, and its
            // own name is later passed through SetCoinGroup.
            if (prefabName.Contains("goldJ") || prefabName.Contains("goldS"))
            {
				spawnName = "CoinGroup";
                poolName = "common.gamescene";
            }
            else
            {
				spawnName = prefabName;
                poolName = assetName;
            }

            AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle(poolName);

            // When the named bundle isn't cached, the node is skipped with no object and no
            // progress step.
            if (assetBundle != null)
            {
				AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(spawnName, typeof(GameObject));
				yield return assetRequest;

				Debuger.Log("Add map part " + spawnName);
				GameObject gameObject = (GameObject)Instantiate(assetRequest.asset);
				gameObject.SetActive(true);

                WwwDataManager.LinkShader(gameObject);



                curBarFillAmount += 0.3f / loadStepNum;
                LoadSceneManager.SharedInstance.SetLoadProgress(curBarFillAmount);

                XmlNode positionXmlNode = xmlNode.SelectSingleNode("descendant::position");
                XmlNode rotationXmlNode = xmlNode.SelectSingleNode("descendant::rotation");
                XmlNode scaleXmlNode = xmlNode.SelectSingleNode("descendant::scale");

                // The saved transform is applied only when position, rotation and scale are all
                // present; otherwise the prefab keeps its own.
                if (positionXmlNode != null && rotationXmlNode != null && scaleXmlNode != null)
                {
                    // InvariantCulture makes values like "1.5" parse the same on any device
                    // locale.
                    gameObject.transform.position = new Vector3(float.Parse(positionXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(positionXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(positionXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
                    gameObject.transform.rotation = Quaternion.Euler(new Vector3(float.Parse(rotationXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(rotationXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(rotationXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture)));
                    gameObject.transform.localScale = new Vector3(float.Parse(scaleXmlNode.Attributes["x"].Value, CultureInfo.InvariantCulture), float.Parse(scaleXmlNode.Attributes["y"].Value, CultureInfo.InvariantCulture), float.Parse(scaleXmlNode.Attributes["z"].Value, CultureInfo.InvariantCulture));
                }

                if (prefabName.Contains("DowningWall"))
                {
                    //Find the <script> node and find if we should set this downingwell
                    XmlNode scriptXmlNode = xmlNode.SelectSingleNode("descendant::script");

                    if (scriptXmlNode != null && gameObject.GetComponent<DowningWall>() != null)
                    {
                        // value1 is read as an integer height mode and value2 as a float distance
                        // to go down.
                        gameObject.GetComponent<DowningWall>().finalHeightMode = Convert.ToInt32(scriptXmlNode.Attributes["value1"].Value);
                        gameObject.GetComponent<DowningWall>().heightToGoDown = float.Parse(scriptXmlNode.Attributes["value2"].Value, CultureInfo.InvariantCulture);
                    }
                }

                if (prefabName.Contains("goldJ") || prefabName.Contains("goldS"))
                {
                    // SendMessage calls SetCoinGroup on the spawned CoinGroup's components with
                    // the original prefab name.
                    gameObject.SendMessage("SetCoinGroup", prefabName);
                }
            }
		}
        #endregion
        xmlDocument = null;
		
        // LoadComplete runs 0.1 seconds after the last map part is spawned.
        Invoke("LoadComplete", 0.1f);
    }

    void LoadComplete()
    {
        Debuger.Log("Total Load Step Num = " + loadStepNum);
		// resourceReady is set before the cached bundles are released, so every asset needed later
		// must be loaded by now.
		GameStateManager.resourceReady = true;
		WwwDataManager.instance.RemoveAllData();

        LoadSceneManager.SharedInstance.DestroyLoadingUI();
    }
}
