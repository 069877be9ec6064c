/*
 * Copies the player's progress between the game's managers and one Kii Cloud object in the current
 * user's "MyUserData" bucket. Saving gathers each manager's state, mostly as pre-built strings,
 * into fields of that object and uploads it asynchronously. Loading fetches the object and hands
 * each field back to the manager that built it, so a field name must match on both sides. IsSaving
 * and NeedNewSave keep uploads from overlapping: a save asked for while one is in flight is folded
 * into a single follow-up save. IsGameDataLoaded turns true only after a load succeeds or a new
 * user's first save completes.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System;

public class ServerDataManager : MonoBehaviour {
    private static ServerDataManager instance;
    /// <summary>
    /// Finds the scene object named ServerDataManager on first access and caches its component, so
    /// that object must exist in the scene before anything here is used.
    /// </summary>
    public static ServerDataManager SharedInstance {
        get
        {
            if (instance == null)
                instance = GameObject.Find("ServerDataManager").GetComponent<ServerDataManager>();
            return instance;
        }
    }

    /// <summary>
    /// True from the start of an upload until its callback runs, on success or failure.
    /// </summary>
    public bool IsSaving { get; private set; }
    /// <summary>
    /// Set when a save is requested during an upload; the no-argument SaveGameData reads it to run
    /// one more save after the current one.
    /// </summary>
    public bool NeedNewSave { get; private set; }
    public bool IsGameDataLoaded {get; private set;}

    /// <summary>
    /// Save used by gameplay code without callbacks of its own; it does nothing before the game has
    /// started.
    /// </summary>
    public void SaveGameData()
    {
        if (!GameManager.SharedInstance.IsGameStart)
        {
            return;
        }
        // After a successful upload, a save requested meanwhile is run now, so a burst of requests
        // collapses into one extra upload; otherwise the waiting overlay is hidden. The nested
        // call builds its own callback, so this repeats until no request arrives during an upload.
        System.Action successCallBack = () =>
        {
            if (NeedNewSave)
            {
                SaveGameData();
            }
            else
            {
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
        };
        SaveGameData(successCallBack, null);
    }
    /// <summary>
    /// Uploads a full snapshot of the player state. If an upload is already running, this only sets
    /// NeedNewSave and returns, and the callbacks passed to that call are not kept; only the
    /// no-argument overload acts on the flag.
    /// </summary>
    public void SaveGameData(System.Action successCallBack, System.Action failCallBack)
    {
        if (IsSaving)
        {
            NeedNewSave = true;
            return;
        }
        IsSaving = true;
        NeedNewSave = false;
        // A fresh object is filled on every save, so every field that LoadGameData reads must be
        // written here under the same key.
        KiiCorp.Cloud.Storage.KiiObject userGameData = KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Bucket("MyUserData").NewKiiObject("UserGameData");
        userGameData["User_CurrentGold"] = User.Me.CurrentGold;
        userGameData["User_CurrentDiamond"] = User.Me.CurrentDiamond;
        userGameData["User_CurrentMedal"] = User.Me.CurrentMedal;
        userGameData["UserID"] = User.Me.UserID;
        userGameData["UserTotalExp"] = User.Me.TotalExp;
        userGameData["UserName"] = User.Me.UserName;
        userGameData["TeamPower"] = HeroManager.SharedInstance.GetCurrentTeamPower();
        userGameData["IsReceiveMadalOn"] = User.Me.IsReceiveMadalOn;
        userGameData["EndlessModeHighScore"] = User.Me.EndlessModeHighScore;
        // Times are stored as timestamp strings built by TimeHelper and are parsed back on load.
        userGameData["LastLoginTime"] = TimeHelper.GetTimeStamp(User.Me.LastLoginTime).ToString();
        userGameData["HeadIconID"] = User.Me.HeadIconID;
        userGameData["BestHero"] = User.Me.BestHero.BuildSaveKey();
        userGameData["LastMedalRecoverTime"] = TimeHelper.GetTimeStamp(User.Me.LastMedalRecoverTime).ToString();
        userGameData["TotalMonsterKill"] = User.Me.TotalMonsterKill;
        userGameData["ZodiacID"] = User.Me.ZodiacID;
        userGameData["EquipmentData"] = User.Me.BuildEquipmentString();
        userGameData["SoulStoneData"] = User.Me.BuildSoulStoneString();
        userGameData["ArtifactGetInEndlessMode"] = User.Me.ArtifactGetInEndlessMode;
        userGameData["EndlessModeHighRank"] = User.Me.EndlessModeHighRank;
        userGameData["LendHeroTime"] = User.Me.LendHeroTimeToday;
        //Hero Info
        userGameData["HeroInfoDataKey"] = HeroManager.SharedInstance.BuildSaveKey();

        // Joined with a comma separator; LoadGameData splits it with the same separator, so both
        // sides must stay in step.
        userGameData["CurrentFightIDArray"] = FileHelper.GetStringFromIntArray(HeroManager.SharedInstance.CurrentFightIDArray, ",");

        userGameData["StageDataKey"] = StageManager.SharedInstance.BuildSaveString();
        userGameData["CurrentStage"] = StageManager.SharedInstance.CurrentStage;

        userGameData["TaskInfoDataKey"] = TaskManager.SharedInstance.BuildSaveKey();
        userGameData["DailyTaskInfoDataKey"] = TaskManager.SharedInstance.BuildDailyTaskSaveKey();

        userGameData["ChestData"] = TreasureBoxManager.SharedInstance.BuildSaveKey();

        //pet save
        userGameData["PetDataKey"] = PetManager.SharedInstance.BuildAllPetInfoSaveKey();
        userGameData["CurrentSelectPet"] = PetManager.SharedInstance.CurrentSelectPetID;

        userGameData["EquipData"] = StoreManager.SharedInstance.BuildEquipString();
        userGameData["StoneData"] = StoreManager.SharedInstance.BuildStoneString();
        userGameData["LastFreeRefreshTime"] = StoreManager.SharedInstance.LastFreeRefreshTime.ToString();
        userGameData["LastRefreshHour"] = StoreManager.SharedInstance.LastRefreshHour;

        userGameData["CurrentSequenceTutorialID"] = TutorialManager.SharedInstance.CurrentSequenceTutorialID;
        userGameData["FinishedTutorialSequenceList"] = TutorialManager.SharedInstance.BuildFinishedSequenceListKey();
        userGameData["FinishedTutorialList"] = TutorialManager.SharedInstance.BuildFinishedListKey();

        userGameData["ArtifactKey"] = ArtifactManager.SharedInstance.BuildSaveKey();

        userGameData["DailyRegisterData"] = DailyRegesterManager.SharedInstance.BuildSaveKey();

        userGameData["PurchaseData"] = PurchaseManager.SharedInstance.BuildSaveKey();

        userGameData["SuperActivity"] = ActivityManager.SharedInstance.BuildSaveKey();
        
        // The lambda runs later, when the upload finishes; the caller returns before the result is
        // known.
        userGameData.SaveAllFields(true, (savedObj, e) =>
            {
                if (e != null)
                {
                    string infoText = "Execution failed : " + e.ToString();
                    Debuger.Log(infoText);
                    // On failure the user gets a reload prompt with no retry action attached, and
                    // only failCallBack runs.
                    MessageBox.SharedInstance.ShowReloadMessage("同步服务器失败！");
                    IsSaving = false;
                    if (failCallBack != null)
                        failCallBack();
                    return;
                }
                else
                {
                    Debuger.Log("Successfully save userGameData to server!");
                    // IsSaving is cleared before successCallBack runs, so the callback can start
                    // another save without it being treated as overlapping.
                    IsSaving = false;

                    if (successCallBack != null)
                        successCallBack();

                    // Analytics are reported only after the success callback has run.
                    DataAnalysisManager.SharedInstance.OnSaveData();

                    DataAnalysisManager.SharedInstance.SetAccount(User.Me.UserID.ToString(), KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Username,
                        StageManager.SharedInstance.CurrentStage,
                        KiiCorp.Cloud.Storage.KiiUser.CurrentUser.GetString("areaName"));
                }
            });
    }

    /// <summary>
    /// Loads the saved snapshot, or sets up and saves a new player when nothing is stored yet.
    /// </summary>
    public void LoadGameData()
    {
        KiiCorp.Cloud.Storage.KiiBucket bucket = KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Bucket("MyUserData");

        // An empty bucket means no save exists: the default fight list and store are set up and
        // saved at once, and IsGameDataLoaded becomes true only when that save succeeds.
        if (bucket.Count() == 0) //new user, initialize as base data
        {
            HeroManager.SharedInstance.SetFightList(HeroManager.SharedInstance.CurrentFightIDArray);
            StoreManager.SharedInstance.InitializeStoreInfo();

            System.Action successCallBack = () =>
                {
                    IsGameDataLoaded = true;
                };
            SaveGameData(successCallBack, null);
        }
        else
        {
            KiiCorp.Cloud.Storage.KiiObject userGameData = KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Bucket("MyUserData").NewKiiObject("UserGameData");
            // On failure a retry prompt is shown whose action calls LoadGameData again, so retries
            // continue until a load succeeds, and IsGameDataLoaded stays false meanwhile.
            userGameData.Refresh((refreshedObj, e) =>
            {
                if (e != null)
                {
                    string infoText = "loadinfo failed : " + e.ToString();
                    Debuger.Log(infoText);
                    System.Action action = () =>
                        {
                            LoadGameData();
                        };
                    MessageBox.SharedInstance.ShowReloadMessage("获取服务器数据失败，请重试！", action);
                    return;
                }
                else
                {
                    Debuger.Log("Successfully load userGameData from server!");
                    // Each field goes back to the manager that wrote it under the same key in
                    // SaveGameData.
                    User.Me.ResolveBasicGameData(refreshedObj);
                    HeroManager.SharedInstance.ResolveCurrentKey(refreshedObj.GetString("HeroInfoDataKey"));
                    string fightArrayKey = refreshedObj.GetString("CurrentFightIDArray");
                    int[] fightArray = FileHelper.GetIntArrayFromString(fightArrayKey, ",");
                    HeroManager.SharedInstance.SetFightList(fightArray);

                    StageManager.SharedInstance.SetCurrentStage(refreshedObj.GetInt("CurrentStage"));
                    StageManager.SharedInstance.ResolveSaveKey(refreshedObj.GetString("StageDataKey"));

                    string tasknfokey = refreshedObj.GetString("TaskInfoDataKey");
                    string dailyTaskInfoKey = refreshedObj.GetString("DailyTaskInfoDataKey");
                    TaskManager.SharedInstance.ResolveKey(tasknfokey);
                    TaskManager.SharedInstance.ResolveDailyTaskSaveKey(dailyTaskInfoKey);

                    string chestKey = refreshedObj.GetString("ChestData");
                    TreasureBoxManager.SharedInstance.ResolveKey(chestKey);

                    //pet data
                    PetManager.SharedInstance.ResolveAllPetInfoData(refreshedObj.GetString("PetDataKey"));
                    PetManager.SharedInstance.SelectPet(refreshedObj.GetInt("CurrentSelectPet"));

                    StoreManager.SharedInstance.SetLastFreeRefreshTime(refreshedObj.GetString("LastFreeRefreshTime"));
                    StoreManager.SharedInstance.ResolveEquipData(refreshedObj.GetString("EquipData"));
                    StoreManager.SharedInstance.ResolveStoneData(refreshedObj.GetString("StoneData"));
                    // LastRefreshHour falls back to 8 when the stored object lacks the field; the
                    // other integer fields here are read without that check.
                    StoreManager.SharedInstance.SetLastRefreshHour(GetIntFromKiiObject(refreshedObj, "LastRefreshHour", 8));

                    TutorialManager.SharedInstance.SetCurrentSequenceTutorialID(refreshedObj.GetInt("CurrentSequenceTutorialID"));
                    TutorialManager.SharedInstance.ResolveFinishListData(refreshedObj.GetString("FinishedTutorialList"));
                    TutorialManager.SharedInstance.ResolveFinishSequenceData(refreshedObj.GetString("FinishedTutorialSequenceList"));

                    string artifactKey = refreshedObj.GetString("ArtifactKey");
                    ArtifactManager.SharedInstance.ResolveKeyData(artifactKey);

                    string dailyRegisterKey = refreshedObj.GetString("DailyRegisterData");
                    DailyRegesterManager.SharedInstance.ResolveKey(dailyRegisterKey);

                    string purchaseDataKey = refreshedObj.GetString("PurchaseData");
                    PurchaseManager.SharedInstance.ResolveKey(purchaseDataKey);

                    string superActivityKey = refreshedObj.GetString("SuperActivity");
                    ActivityManager.SharedInstance.ResolveKey(superActivityKey);

                    // Set only after every manager has taken its data.
                    IsGameDataLoaded = true;
                    Debuger.Log("游戏数据加载成功");

                    DataAnalysisManager.SharedInstance.SetAccount(User.Me.UserID.ToString(), KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Username,
                        StageManager.SharedInstance.CurrentStage,
                        KiiCorp.Cloud.Storage.KiiUser.CurrentUser.GetString("areaName"));
                }
            });
        }
    }

    /// <summary>
    /// Returns defaultValue when the key is absent, e.g. a stored object without LastRefreshHour
    /// yields 8 for the call above.
    /// </summary>
    int GetIntFromKiiObject(KiiCorp.Cloud.Storage.KiiObject obj, string key, int defaultValue)
    {
        if (obj.Has(key))
        {
            return obj.GetInt(key);
        }
        return defaultValue;
    }
}
