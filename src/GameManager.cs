/*
 * Boots the game and holds app-wide state. Start marks this object and the manager singletons as
 * persistent across scene loads, and StartLogin later loads the login scene additively after 0.75
 * s. InitializeAllModel runs the data imports in a fixed sequence, then starts the additive main
 * menu load and, 0.2 s later, the main scene bundle load. The class also tracks focus so server
 * time is refreshed on return, and shows the quit prompt for the Android back key outside the game
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
	private static GameManager instance;
	/// <summary>
	/// Found by the name "GameManager" on first access and cached.
	/// </summary>
	public static GameManager SharedInstance { 
		get {
			if( instance == null )
				instance = GameObject.Find( "GameManager" ).GetComponent<GameManager>();
			return instance;
		}
	}
	
	private float timer = 0;
	
	public bool GameAllInitialized{ get; private set; }
	public bool EnableLog = false;
	
	public bool IsAllModelDataLoaded {
		get{
			// True only when the server game data and the settings download both report done.
			return ServerDataManager.SharedInstance.IsGameDataLoaded && SettingManager.SharedInstance.IsFJJDataDownLoaded;
		}
	}
	
	public bool IsGameStart { get; set; }
	
	public bool IsInFocus { get; private set; }
	
	public float SaveDeltaTime = 2f;
	
	[SerializeField]
	private GameObject UIRoot;
	[SerializeField]
	private GameObject MainCamera;
	
	void Awake() {
		// Set in Awake so logging is configured before Start methods run.
		Debuger.EnableLog = EnableLog;
	}
	
	// Use this for initialization
	void Start () {
		InitializeDontDestroyList();
	}
	
	public void StartLogin()
	{
		Invoke( "EnterLoginScene" , 0.75f );
	}
	
	// Update is called once per frame
	void Update () {
		if( Application.platform == RuntimePlatform.Android ){
			// On Android the Escape key code reports the hardware back button.
			if( Input.GetKeyDown( KeyCode.Escape )){
				if( !GameStateManager.isGameScene ){
					MessageBox.SharedInstance.ShowQuitMessage();
				}
			}
		}
	}
	
	void OnEnable() {
		IsInFocus = true;
	}
	
	void OnApplicationQuit() {
	}
	
	/// <summary>
	/// Takes no focus argument, so it toggles IsInFocus on each call and relies on calls
	/// alternating between losing and gaining focus. Starting from true set in OnEnable, the first
	/// call marks focus lost; the second marks it regained and refreshes server time. Calls made
	/// before IsGameStart is set are ignored and do not toggle.
	/// </summary>
	void OnApplicationFocus() {
		if( !IsGameStart )
			return;
		if( IsInFocus ) {
			IsInFocus = false;
		} else {
			IsInFocus = true;
			ServerManager.SharedInstance.RefreshServerTime();
		}
	}
	
	private void InitializeDontDestroyList() {
		// DontDestroyOnLoad keeps an object only when it is a root object, so each manager listed
		// must sit at the scene root.
		DontDestroyOnLoad( gameObject );
		
		DontDestroyOnLoad( EquipmentManager.SharedInstance.gameObject );
		DontDestroyOnLoad( HeroManager.SharedInstance.gameObject );
		DontDestroyOnLoad( PetManager.SharedInstance.gameObject );
		DontDestroyOnLoad( ServerManager.SharedInstance.gameObject );
		DontDestroyOnLoad( MessageBox.SharedInstance.gameObject );
		DontDestroyOnLoad( StoreManager.SharedInstance.gameObject );
		DontDestroyOnLoad( ArtifactManager.SharedInstance.gameObject );
		DontDestroyOnLoad( StageManager.SharedInstance.gameObject );
		DontDestroyOnLoad( MonsterManager.SharedInstance.gameObject );
		DontDestroyOnLoad( SkillManager.SharedInstance.gameObject );
		DontDestroyOnLoad( TutorialManager.SharedInstance.gameObject );
		DontDestroyOnLoad( DialogManager.SharedInstance.gameObject );
		DontDestroyOnLoad( GameLevelInfoManager.SharedInstance.gameObject );
		DontDestroyOnLoad( LoadSceneManager.SharedInstance.gameObject );
		DontDestroyOnLoad( TreasureBoxManager.SharedInstance.gameObject);
		DontDestroyOnLoad( TaskManager.SharedInstance.gameObject);
		DontDestroyOnLoad(SettingManager.SharedInstance.gameObject);
		DontDestroyOnLoad(DailyRegesterManager.SharedInstance.gameObject);
		DontDestroyOnLoad(EndlessModeTaskManager.SharedInstance.gameObject);
		DontDestroyOnLoad(DataAnalysisManager.SharedInstance.gameObject);
		DontDestroyOnLoad(ServerDataManager.SharedInstance.gameObject);
		DontDestroyOnLoad(RandomNameManager.SharedInstance.gameObject);
		DontDestroyOnLoad(ShareManager.SharedInstance.gameObject);
		DontDestroyOnLoad(SDKMessageManager.SharedInstance.gameObject);
		DontDestroyOnLoad( DungeonStageManager.SharedInstance.gameObject);
		DontDestroyOnLoad(DungeonStageManager.SharedInstance.gameObject);
		DontDestroyOnLoad(DungeonMonsterManager.SharedInstance.gameObject);
	}
	
	
	/// <summary>
	/// GameAllInitialized becomes true as soon as the scene load and the bundle load have been
	/// started, not when they finish. At that point the coroutine has only reached its first yield,
	/// and the bundle load is still scheduled.
	/// </summary>
	public void InitializeAllModel() {
		Debuger.Log( "Initialize All Model" );
		LevelUpData.ImportLevelUpData();
		GeneralSettings.ImportGeneralSettings();
		EquipmentManager.SharedInstance.InitializeAllEquipment();
		HeroManager.SharedInstance.InitializeAllHeroInfo();
		SkillManager.SharedInstance.InitializeAllSkillInfo();
		PetManager.SharedInstance.InitializeAllPetInfo();
		ArtifactManager.SharedInstance.InitializeAllArtifact();
		User.Me.InitializeMyUser();
		StageManager.SharedInstance.InitializeAllStageInfo();
		MonsterManager.SharedInstance.InitializeAllMonsterInfo();
		EndlessModeManager.SharedInstance.InitializeBonusItem();
		EndlessModeManager.SharedInstance.InitializeRandomChestItem();
		EndlessModeManager.SharedInstance.ImportLendHeroTable();
		TutorialManager.SharedInstance.InitializeAllTutorialInfo();
		GameLevelInfoManager.SharedInstance.Initialize();
		GameSceneSetting.ImportGameSceneSetting();
		TaskManager.SharedInstance.InitializeAllTaskInfo();
		TaskManager.SharedInstance.InitializeAllDailyInfo();
		TreasureBoxManager.SharedInstance.InitiaChestProbability();
		TreasureBoxManager.SharedInstance.InitializeChest();
		DailyRegesterManager.SharedInstance.InitializeReward();
		EndlessModeTaskManager.SharedInstance.InitilizeAllEndlessModeTaskInfo();
		RandomNameManager.SharedInstance.InitializeAllRandomNameInfo();
		ActivityManager.SharedInstance.InitializeActivity();
		SuperActivityManager.SharedInstance.InitializeSuperActivity();
		
		PurchaseManager.SharedInstance.DownloadFromServer();
		
		DungeonSkillManager.SharedInstance.InitializeAllDungeonSkillInfo();
		DungeonStageManager.SharedInstance.InitializeAllDungeonStageInfo();
		DungeonMonsterManager.SharedInstance.InitializeAllDungeonMonsterInfo();
		UserManager.SharedInstance.LoadLastLoginInfo();
		StartCoroutine( LoadMainMenuScene() );
		Invoke( "StartLoadMainSceneAssetBundle", 0.2f );
		GameAllInitialized = true;
	}
	
	private IEnumerator LoadMainMenuScene() {
		// Additive loading keeps the current scene's objects alongside the new ones, and the yield
		// resumes once loading completes.
		AsyncOperation asyc = Application.LoadLevelAdditiveAsync( "NewMainMenu" );
		yield return asyc;
	}
	
	private void StartLoadMainSceneAssetBundle()
	{
		MainSceneAssetLoader.SharedInstance.StartLoadMainSceneAssetBundle();
	}
	
	private void EnterLoginScene()
	{
		StartCoroutine( LoadLoginScene() );
	}
	
	private IEnumerator LoadLoginScene() {
		AsyncOperation asyc = Application.LoadLevelAdditiveAsync( "NewLoginScene" );
		yield return asyc;

		// Set only after the login scene has finished loading.
		LoginSceneLoader.SharedInstance.inLoginScene = true;
	}
	
	public void DestroyMask()
	{
		// Destroys the serialized UI root and camera objects assigned to this component.
		Destroy( UIRoot );
		Destroy( MainCamera );
	}
}
