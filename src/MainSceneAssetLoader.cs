/*
 * Drives loading of the main scene's asset bundles and turns their contents into registered
 * resources. StartLoadMainSceneAssetBundle queues five named bundles plus every dependency of
 * mainmenu.ui with WwwLoaderManager, and maps download progress onto 0.3–0.55 of the load screen.
 * When the download completes, a fixed coroutine chain runs: hero resources, then effects, then
 * sounds, then main-menu UI. Each step raises progress toward 0.95, and the last one clears
 * WwwDataManager's data and sets assetBundleLoaded. Update polls two public triggers and acts on
 * them only once that flag is set, so callers can raise them early.
 */
using UnityEngine;
using System.Collections;

public class MainSceneAssetLoader : MonoBehaviour
{
    private static MainSceneAssetLoader instance;
    /// <summary>
    /// Found lazily by GameObject name on first access, so the scene must hold an object named
    /// MainSceneAssetBundleLoader carrying this component before then.
    /// </summary>
    public static MainSceneAssetLoader SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("MainSceneAssetBundleLoader").GetComponent<MainSceneAssetLoader>();
            }
            return instance;
        }
    }
    
	void Awake ()
    {
        // Survives scene loads, so its flags and running coroutines carry into later scenes.
        DontDestroyOnLoad(this.gameObject);
        Debuger.Log(GameManager.SharedInstance.IsGameStart);
        isInMainMenuScene = false;
        loadAllModelTrigger = false;
        loadMainUITrigger = false;
	}

    void Start()
    {

    }

	void Update ()
    {
        // A trigger stays set across frames until assetBundleLoaded is true, then is cleared
        // before its work runs so the work happens once.
        if (loadAllModelTrigger)
        {
            if (assetBundleLoaded)
            {
                loadAllModelTrigger = false;
                InitializeAllModels();
            }
        }
        if (loadMainUITrigger)
        {
            if (assetBundleLoaded)
            {
                loadMainUITrigger = false;
                InitializeMainUI();
            }
        }
	}
    
    public void RemoveAssetData()
    {
        WwwDataManager.instance.RemoveAllData();
    }

    public void StartLoadMainSceneAssetBundle()
    {
        System.Collections.Generic.IList<WwwLoaderPath> paths = new System.Collections.Generic.List<WwwLoaderPath>();
        paths.Add(new WwwLoaderPath("tutorial"));
        paths.Add(new WwwLoaderPath("mainmenu.ui"));
        paths.Add(new WwwLoaderPath("heros.common"));
        paths.Add(new WwwLoaderPath("sounds.gamescene"));
        paths.Add(new WwwLoaderPath("fxs.gamescene"));

        // Dependencies come from the manifest, so
        // WwwLoaderManifestManager.AssetBundleManifestObject must already be loaded; totalAssetNum
        // counts them too.
        string[] dependArr = WwwLoaderManifestManager.AssetBundleManifestObject.GetAllDependencies("mainmenu.ui");
        foreach (string dependName in dependArr)
        {
            paths.Add(new WwwLoaderPath(dependName));
        }
        totalAssetNum = paths.Count;
        curProgress = 0f;
        WwwLoaderManager.instance.Loader(paths, onLoaderProgress, onLoaderComplete, "GameScene");
    }

    private float tempProgress;
    private float curProgress;
    private int totalAssetNum;
    /// <summary>
    /// Progress is the number of finished assets plus the current asset's fraction, scaled into
    /// 0.3–0.55; curProgress advances by one when an asset reports 1 or more. Example: with 8
    /// paths, 3 finished and the fourth at 0.5, tempProgress is 3.5 and the bar shows 0.3 + 0.25 ×
    /// 3.5 / 8 ≈ 0.409.
    /// </summary>
    private void onLoaderProgress(string path, float currentValue, float totalValue)
    {
        tempProgress = curProgress + currentValue;
        if (currentValue >= 1.0f) curProgress = curProgress + 1;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.3f + 0.25f * tempProgress / totalAssetNum);
    }

    private void onLoaderComplete()
    {
        DialogManager.SharedInstance.Initialize();
        // Starts the coroutine chain; each step starts the next one when it ends.
        StartCoroutine(InitializeHeroResource());
    }

    IEnumerator LoadGameFxs()
    {
        // On Android the effect registry is emptied before it is refilled.
        if (Application.platform == RuntimePlatform.Android)
        {
            GameFxManager.SharedInstance.Clear();
        }

        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("fxs.gamescene");

        // Assets load one at a time, each awaited before it is registered under its asset name.
        string[] assetNames = assetBundle.GetAllAssetNames();
        foreach (var assetName in assetNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName);
            yield return assetRequest;
            GameFxManager.SharedInstance.AddGameFx(assetRequest.asset.name, assetRequest.asset);
        }
        iniCount++;
        // 0.4f * iniCount is a float, so dividing by totalCount is not integer division; for
        // example, iniCount 4 gives 0.55 + 1.6 / 7 ≈ 0.779.
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);
        StartCoroutine(LoadGameSounds());
    }

    IEnumerator LoadGameSounds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            GameSoundManager.SharedInstance.Clear();
        }

        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("sounds.gamescene");

        string[] assetNames = assetBundle.GetAllAssetNames();
        foreach (var assetName in assetNames)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(assetName);
            yield return assetRequest;
            // Names containing common_ are instantiated, and their AudioSource is registered under
            // the second underscore-separated piece of the name; other assets are stored by name
            // without being spawned.
            if(assetRequest.asset.name.Contains("common_"))
            {
                GameObject sound = (GameObject)Instantiate(assetRequest.asset);
                string[] splits = assetRequest.asset.name.Split('_');
                GameSoundManager.SharedInstance.AddGameSound(splits[1], sound.GetComponent<AudioSource>());
            }
            else
            {
                GameSoundManager.SharedInstance.AddGameSoundObject(assetRequest.asset.name, assetRequest.asset);
            }
        }
        iniCount++;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);
        StartCoroutine(LoadMainMenuUI());
    }
    
    /// <summary>
    /// True only when the hero, hero-info, dialog and pet model loaders all report finished and
    /// isInMainMenuScene is set; that public flag is only cleared here, in Awake.
    /// </summary>
    public bool AllAssetLoadComplete
    {
        get
        {
            return MainMenuHeroShow.SharedInstance.ModelLoadComplete && 
                    HeroInfoHeroShow.SharedInstance.HeroInfoModelLoadComplete &&
                    DialogManager.SharedInstance.DialogLoadComplete &&
                    PetModelLoader.SharedInstance.PetModelLoadComplete &&
                    isInMainMenuScene;
        }
    }

    /// <summary>
    /// iniCount counts finished load steps; totalCount is 7, matching three hero steps, one effect
    /// step, one sound step and two UI steps.
    /// </summary>
    int iniCount = 0;
    int totalCount = 0;
    IEnumerator InitializeHeroResource()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            HeroResourceManager.SharedInstance.Clear();
        }
        iniCount = 0;
        totalCount = 7;
    
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("heros.common");

		// Pets 1 to 6 are loaded as Pet_1 through Pet_6.
		for(int petID=1; petID<7; petID++)
        { 
			AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync("Pet_" + petID, typeof(GameObject));
			yield return assetRequest;
            if(assetRequest!=null)
            {
                HeroResourceManager.SharedInstance.AddPetObject(petID, assetRequest.asset);
            }
		}
        iniCount++;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);
	
        // Heroes 0 to 20 are loaded as Hero_0 through Hero_20.
        for(int heroID=0; heroID<21; heroID++)
        { 
			AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync("Hero_" + heroID, typeof(GameObject));
			yield return assetRequest;
			if(assetRequest!=null)
            {
				HeroResourceManager.SharedInstance.AddHeroObject(heroID, false, assetRequest.asset);
			}
		}
        iniCount++;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);

        // Only these five hero IDs have a super variant, registered under the same ID with the
        // flag true.
        int[] superHeroList = { 0, 1, 5, 14, 16 };
        foreach(int heroID in superHeroList)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync("SuperHero_" + heroID, typeof(GameObject));
            yield return assetRequest;
            HeroResourceManager.SharedInstance.AddHeroObject(heroID, true, assetRequest.asset);
        }

        System.Collections.Generic.List<string> tutorialNameList = new System.Collections.Generic.List<string>();
        tutorialNameList.Add("TutorialHero_0");
        tutorialNameList.Add("TutorialHero_1");
        tutorialNameList.Add("TutorialHero_3");
        tutorialNameList.Add("TutorialPet_1");
        tutorialNameList.Add("TutorialCage");
        tutorialNameList.Add("TutorialDemon");

        // Tutorial objects are keyed by their asset name; these and the super heroes share one
        // progress step.
        foreach (string name in tutorialNameList)
        {
            AssetBundleRequest assetRequest = assetBundle.LoadAssetAsync(name, typeof(GameObject));
            yield return assetRequest;
            HeroResourceManager.SharedInstance.AddTutorialObject(name, assetRequest.asset);
        }

        iniCount++;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);
        StartCoroutine(LoadGameFxs());
    }

    IEnumerator LoadMainMenuUI()
    {
        AssetBundle assetBundle = WwwDataManager.instance.GetDataAssetBundle("mainmenu.ui");

        // UIRoot and FarBackGround are stored as prefabs only; InitializeMainUI instantiates them
        // later.
        var UIRootObjectAssetRequest = assetBundle.LoadAssetAsync("UIRoot");
        yield return UIRootObjectAssetRequest;
        HeroResourceManager.SharedInstance.UIRootObject = UIRootObjectAssetRequest.asset;
        iniCount++;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);

        var FarBackGroundObjectAssetRequest = WwwDataManager.instance.GetDataAssetBundle("mainmenu.ui").LoadAssetAsync("FarBackGround");
        yield return FarBackGroundObjectAssetRequest;
        HeroResourceManager.SharedInstance.FarBackGroundObject = FarBackGroundObjectAssetRequest.asset;
        iniCount++;
        LoadSceneManager.SharedInstance.SetLoadProgress(0.55f + 0.4f * iniCount / totalCount);

        // Clearing WwwDataManager's data comes after the last bundle read, since every step
        // fetches its bundle from there; the flag set next unblocks Update's triggers.
        WwwDataManager.instance.RemoveAllData();
        assetBundleLoaded = true;
    }

    private void InitializeAllModels()
    {
        // Hands off to the three model loaders, whose completion flags feed AllAssetLoadComplete.
        HeroInfoHeroShow.SharedInstance.LoadHeroInfoModels();
        MainMenuHeroShow.SharedInstance.InitializeMainMenuHero();
        PetModelLoader.SharedInstance.LoadPetInfoModels();
    }

    public void InitializeMainUI()
    {
        // Needs LoadMainMenuUI to have stored both prefabs. Both copies are placed at x = 2000 and
        // given shaders through WwwDataManager.LinkShader, and only the UI root is renamed, which
        // drops Unity's (Clone) suffix.
        GameObject UIRoot = (GameObject)Instantiate(HeroResourceManager.SharedInstance.UIRootObject, new Vector3(2000.0f, 0.0f, 0.0f), Quaternion.identity);
        WwwDataManager.LinkShader(UIRoot);
        UIRoot.name = "UIRoot";
        GameObject FarBackGround = (GameObject)Instantiate(HeroResourceManager.SharedInstance.FarBackGroundObject, new Vector3(2000.0f, 0.0f, 0.0f), Quaternion.identity);
        WwwDataManager.LinkShader(FarBackGround);
    }

    /// <summary>
    /// Set once LoadMainMenuUI finishes; it gates both triggers in Update.
    /// </summary>
    public bool assetBundleLoaded;
    public bool isInMainMenuScene;
    public bool loadAllModelTrigger;
    public bool loadMainUITrigger;
} 
