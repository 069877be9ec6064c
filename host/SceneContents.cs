// What the game's scenes and prefab roots hold that its code needs and nothing else makes: the objects whose
// own Awake or Start sets things going, with the serialized values the code reads from them. Everything else
// the code finds by name (managers, widgets) is made by the engine's placeholder rule when it is first asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class SceneContents
    {
        // Scene name (as Application.LoadLevel* gets it) -> its objects; a path's first part is a root object.
        public static readonly Dictionary<string, Piece[]> Scenes = new Dictionary<string, Piece[]>
        {
            { "NewInitScene", new[]
                {
                    // Managers that GameManager keeps across scenes by no name of their own sit under one it keeps,
                    // so a level finds their data (soul stone drops) and its save writes them whole (activities,
                    // purchases).
                    P("HeroManager/SoulStoneManager", typeof(SoulStoneManager)),
                    P("HeroManager/ActivityManager", typeof(ActivityManager), typeof(SuperActivityManager)),
                    P("HeroManager/PurchaseManager", typeof(PurchaseManager)),
                }
            },
            { "SplashScene", new[]
                {
                    P("SplashScene", typeof(SplashScene))
                        .Set("mainCa", At("SplashCamera")),
                    // The splash's camera (SplashScene removes it once the init scene is in) with its vignette, which
                    // the effect of the second logo (MMLogo, which SplashScene shows last) lifts as the splash begins.
                    P("SplashCamera", typeof(Camera), typeof(CC_FastVignette)),
                    P("MMLogo", typeof(MMLogoEffect))
                        .Set("_vignette", At("SplashCamera")),
                }
            },
            { "NewLoginScene", new[]
                {
                    // Its Awake makes it the instance LoginUIManager asks for the update check.
                    P("AssetbundleUpdateManager", typeof(AssetbundleUpdateManager)),
                }
            },
            { "NewMainMenu", new[]
                {
                    // Its Start asks for the hero and pet models once the bundles are in.
                    P("MainMenuLoader", typeof(MainMenuLoader)),
                }
            },
            { "LevelModeScene", new[]
                {
                    // Its Awake resets the run's rates and flags and sets the mode (the level's scene type is kept).
                    P("GameStateManager", typeof(GameStateManager))
                        .Set("gameMode", GameMode.LevelMode),
                    // Its Start loads the level's bundles, hero, pet, UI and map.
                    P("LevelModeResourceManager", typeof(LevelModeResourceManager)),
                    // Its Update brings in the team once the resources are ready.
                    P("GameHeroManager", typeof(GameHeroManager)),
                    // The scene's references (the princess, the coins' target), by name; a new one each run.
                    P("GameRefrenceManager", typeof(GameRefrenceManager)),
                }
            },
            { "EndlessModeScene", new[]
                {
                    P("GameStateManager", typeof(GameStateManager))
                        .Set("gameMode", GameMode.EndlessMode),
                    // Its Start applies the run's bonuses and loads the bundles, hero, pet, road pools and UI.
                    P("EndlessModeResourceManager", typeof(EndlessModeResourceManager)),
                    P("GameHeroManager", typeof(GameHeroManager)),
                    P("GameRefrenceManager", typeof(GameRefrenceManager)),
                    // Its Start picks the first scene of the road and adds the monster level.
                    P("GameMapManager", typeof(GameMapManager)),
                }
            },
            { "TutorialScene", new[]
                {
                    // Its Start loads the opening's bundles, its UI root and its map.
                    P("OpenningSceneMapLoader", typeof(OpenningSceneMapLoader)),
                    // Its Start puts the opening's heroes and pet in place before the story starts.
                    P("StoryActionDirector", typeof(TutorialDirectorAction1)),
                }
            },
        };

        // Prefab name (the asset a bundle gives) -> the objects below the instantiated root ("" is the root).
        public static readonly Dictionary<string, Piece[]> Prefabs = new Dictionary<string, Piece[]>
        {
            { "LoginUIRoot", new[]
                {
                    // Checks the server's version, then enables the login screen's manager.
                    P("VersionControl", typeof(VersionControl))
                        .Set("loginUIManager", At("LoginUIManager"))
                        .Set("versionPage", At("VersionPage"))
                        .Set("newVersionLabel", At("VersionPage/NewVersion"))
                        .Set("localVersionLabel", At("VersionPage/LocalVersion"))
                        .Set("confirmButton", At("VersionPage/QuitButton")),
                    // Shown when the server has a new major version.
                    P("VersionPage").Inactive(),
                    P("LoginUIManager", typeof(LoginUIManager)).Disabled()
                        .Set("LoginButtons", At("LoginButtons"))
                        .Set("NormalLoginButton", At("LoginButtons/NormalLoginButton"))
                        .Set("QuickLoginButton", At("LoginButtons/QuickLoginButton"))
                        .Set("AndroidLoginButton", At("LoginButtons/AndroidLoginButton"))
                        .Set("SDKLoginButton", At("LoginButtons/SDKLoginButton"))
                        .Set("NormalLoginPage", At("NormalLoginPage"))
                        .Set("NormalRegisterPage", At("RegisterPage"))
                        .Set("UpdateConfirmPage", At("UpdateConfirmPage"))
                        .Set("UpdatePage", At("UpdatePage"))
                        .Set("Bulletin", At("Bulletin"))
                        .Set("DownLoadingUI", At("DownloadUI"))
                        .Set("VersionControl", At("VersionControl"))
                        .Set("LoadingBar", At("Loading/LoadingBarBack/LoadingBar"))
                        // The login screen goes when the main menu starts loading.
                        .Set("LoginSceneObjects", new[] { At("") }),
                    P("UpdatePage").Inactive(),
                    // The announcement (bulletin bucket), shown beside the enter-game button of an SDK login.
                    P("Bulletin", typeof(BulletinUIManager)).Inactive()
                        .Set("Bulletin", At("Bulletin/Text")),
                    // Shown once the update check is done.
                    P("LoginButtons").Inactive(),
                    // Shown only after an SDK login.
                    P("LoginButtons/AndroidLoginButton").Inactive(),
                    P("LoginButtons/SDKLoginButton").Inactive(),
                    Popup("NormalLoginPage", typeof(NormalLoginUI))
                        .Set("UserNameLabel", At("NormalLoginPage/UserName/Label"))
                        .Set("PasswordLabel", At("NormalLoginPage/Password/Label"))
                        .Set("RegisterButton", At("NormalLoginPage/RegisterButton"))
                        .Set("CloseButton", At("NormalLoginPage/CloseButton"))
                        .Set("SubmitButton", At("NormalLoginPage/SubmitButton"))
                        .Set("RegisterPage", At("RegisterPage"))
                        .Set("WarningLabel", At("NormalLoginPage/WarningLabel"))
                        .Set("LastLoginButton", At("NormalLoginPage/LastLogin/LastLoginButton")),
                    P("NormalLoginPage/UserName", typeof(UIInput)),
                    P("NormalLoginPage/Password", typeof(UIInput)),
                    P("NormalLoginPage/WarningLabel", typeof(UILabel)).Inactive(),
                    // The last user's row, shown when there is one.
                    P("NormalLoginPage/LastLogin").Inactive(),
                    Popup("RegisterPage", typeof(RegisterUI))
                        .Set("UserNameLabel", At("RegisterPage/UserName/Label"))
                        .Set("PasswordLabel", At("RegisterPage/Password"))
                        .Set("ConfirmPasswordLabel", At("RegisterPage/ConfirmPassword"))
                        .Set("SubmitButton", At("RegisterPage/SubmitButton"))
                        .Set("CloseButton", At("RegisterPage/CloseButton"))
                        .Set("WarningLabel", At("RegisterPage/WarningLabel"))
                        .Set("NormalLoginPage", At("NormalLoginPage")),
                    P("RegisterPage/UserName", typeof(UIInput)),
                    P("RegisterPage/Password", typeof(UIInput)),
                    P("RegisterPage/ConfirmPassword", typeof(UIInput)),
                    P("RegisterPage/WarningLabel", typeof(UILabel)).Inactive(),
                    // Shows the offline page while the network is away; its retry button hides it once it is back.
                    P("NetworkDetection", typeof(NetworkDetection))
                        .Set("retryButton", At("OffLinePage/RetryButton"))
                        .Set("OffLinePage", At("OffLinePage")),
                    P("OffLinePage").Inactive(),
                    P("UpdateConfirmPage", typeof(UpdateConfirmUI)).Inactive()
                        .Set("downloadUI", At("DownloadUI")),
                    P("DownloadUI", typeof(DownloadUI)).Inactive(),
                }
            },
            { "UIRoot", new[]
                {
                    // The main menu's loading bar: when all is loaded it starts the game (GameManager.IsGameStart).
                    P("FakeLoadingUI", typeof(FakeLoadingUI)),
                    // The player panel: name, level, gold, diamonds, lives, team power.
                    P("UserInfo", typeof(UserInfoUI)),
                    // Its buttons open their pages by the button's name.
                    P("MainMenuUI", typeof(MainMenuUIManager))
                        .Set("heroesButton", At("MainMenuUI/HeroesButton"))
                        .Set("messageBoxButton", At("MainMenuUI/InBoxButton"))
                        .Set("bagButton", At("MainMenuUI/BagButton"))
                        .Set("normalModeButton", At("MainMenuUI/NormalModeButton"))
                        .Set("petButton", At("MainMenuUI/PetButton"))
                        .Set("fightButton", At("MainMenuUI/GroupButton"))
                        .Set("storeButton", At("MainMenuUI/StoreButton"))
                        .Set("taskButton", At("MainMenuUI/TaskButton"))
                        .Set("settingButton", At("MainMenuUI/UserInfoButton"))
                        .Set("chestButton", At("MainMenuUI/ChestButton"))
                        .Set("rankButton", At("MainMenuUI/RankButton"))
                        .Set("endlessMode", At("MainMenuUI/EndlessModeButton"))
                        .Set("dailyLoginButton", At("MainMenuUI/Daily"))
                        .Set("activityButton", At("MainMenuUI/Activity"))
                        .Set("firstBuyButton", At("MainMenuUI/FirstCharge"))
                        .Set("friendButton", At("MainMenuUI/FriendButton"))
                        .Set("heroesPage", At("HeroInfoUIManager"))
                        .Set("bagPage", At("BagUIManager"))
                        .Set("storePage", At("StoreUIManager"))
                        .Set("chestPage", At("TreasureBoxUI"))
                        .Set("firstBuyPage", At("FirstBuyUI"))
                        .Set("activityPage", At("SuperActivityUI"))
                        .Set("dailyLoginRewardPage", At("DailyRegisterUI"))
                        .Set("taskPage", At("TaskUI"))
                        .Set("settingPage", At("SettingPage"))
                        .Set("endlessModeStartPage", At("EndlessModeStartPage"))
                        .Set("fightPage", At("FightUI"))
                        .Set("petPage", At("PetUIManager"))
                        .Set("friendPage", At("FriendUIManager"))
                        .Set("messageBoxPage", At("InBox"))
                        .Set("rankPage", At("RankList"))
                        .Set("bigMapPage", At("BigMapUI")),
                    // The heroes page: hero heads, and the hero panel with its equipment slots.
                    P("HeroInfoUIManager", typeof(HeroInfoUIManager)).Inactive()
                        .Set("princessUI", At("HeroInfoUIManager/PrincessUI"))
                        .Set("heroInfoUI", At("HeroInfoUIManager/HeroInfoUI"))
                        .Set("rankUpEffect", At("HeroInfoUIManager/RankUpEffect"))
                        .Set("levelUpEffect", At("HeroInfoUIManager/LevelUpEffect")),
                    P("HeroInfoUIManager/PrincessUI", typeof(PrincessUI))
                        .Set("artifact", At("HeroInfoUIManager/PrincessUI/ArtifactButton")),
                    // Shown in the princess's place when another hero's head is tapped.
                    P("HeroInfoUIManager/HeroInfoUI", typeof(HeroInfoUI)).Inactive()
                        .Set("artifact", At("HeroInfoUIManager/HeroInfoUI/ArtifactButton"))
                        .Set("weapon", At("HeroInfoUIManager/HeroInfoUI/Weapon"))
                        .Set("armour", At("HeroInfoUIManager/HeroInfoUI/Armour"))
                        .Set("ring", At("HeroInfoUIManager/HeroInfoUI/Ring")),
                    Slot("HeroInfoUIManager/HeroInfoUI/Weapon", EquipmentType.Weapon),
                    Slot("HeroInfoUIManager/HeroInfoUI/Armour", EquipmentType.Armour),
                    Slot("HeroInfoUIManager/HeroInfoUI/Ring", EquipmentType.Ring),
                    // Opens the equipment pages of a hero's slot; applies equip, unequip, upgrade and sell.
                    P("EquipmentUIManager", typeof(EquipmentUIManager))
                        .Set("SelectPage", At("EquipmentUIManager/SelectPage"))
                        .Set("UpgradePage", At("EquipmentUIManager/UpgradePage"))
                        .Set("EquipmentStuffPage", At("EquipmentUIManager/UpgradePage/Stuff")),
                    P("EquipmentUIManager/SelectPage", typeof(EquipmentSelectUI)).Inactive()
                        .Set("currentEquipment", At("EquipmentUIManager/SelectPage/Current"))
                        .Set("availableEquipment", At("EquipmentUIManager/SelectPage/Available")),
                    // Its buttons act on the worn item, so they are shown with it.
                    P("EquipmentUIManager/SelectPage/Current", typeof(EquipmentCurrentSelectUI))
                        .Set("unloadButton", At("EquipmentUIManager/SelectPage/Current/HaveEquipment/unloadButton"))
                        .Set("upgradeButton", At("EquipmentUIManager/SelectPage/Current/HaveEquipment/upgradeButton")),
                    P("EquipmentUIManager/SelectPage/Available", typeof(AvailableEquipmentUI))
                        .Set("equipmentItemList", At("EquipmentUIManager/SelectPage/Available/List"))
                        .Set("equipmentItemPrefab", At("EquipmentUIManager/SelectPage/Available/List/Prefab")),
                    // The row template the list copies.
                    P("EquipmentUIManager/SelectPage/Available/List/Prefab", typeof(AvailableEquipmentItemUI)),
                    P("EquipmentUIManager/UpgradePage", typeof(EquipmentUpgradeUI)).Inactive()
                        .Set("currentUpgradeEquipment", At("EquipmentUIManager/UpgradePage/Current"))
                        .Set("stuffEquipment", At("EquipmentUIManager/UpgradePage/Stuff")),
                    P("EquipmentUIManager/UpgradePage/Current", typeof(EquipmentCurrentUpgradeUI)),
                    P("EquipmentUIManager/UpgradePage/Stuff", typeof(EquipmentStuffUI))
                        .Set("stuffList", At("EquipmentUIManager/UpgradePage/Stuff/List"))
                        .Set("stuffPrefab", At("EquipmentUIManager/UpgradePage/Stuff/List/StuffItem")),
                    // The cell template of the items that can be fed.
                    P("EquipmentUIManager/UpgradePage/Stuff/List/StuffItem", typeof(EquipmentStuffItemUI)),
                    // The bag: equipment by category and soul stones, each with its detail panel; it links to the
                    // heroes page.
                    P("BagUIManager", typeof(BagUIManager)).Inactive()
                        .Set("upgradeStuffList", At("BagUIManager/UpgradePage/Stuff"))
                        .Set("bagItemList", At("BagUIManager/ItemList"))
                        .Set("heroPage", At("HeroInfoUIManager")),
                    // The tab buttons are told apart by their names.
                    P("BagUIManager/ItemList", typeof(BagItemList))
                        .Set("itemList", At("BagUIManager/ItemList/List"))
                        .Set("bagItemPrefab", At("BagUIManager/ItemList/List/BagEquipmentItem"))
                        .Set("soulStoneItemList", At("BagUIManager/ItemList/SoulStoneList"))
                        .Set("soulStonePrefab", At("BagUIManager/ItemList/SoulStoneList/SoulStoneItem"))
                        .Set("haveEquipment", At("BagUIManager/HaveEquipment"))
                        .Set("haveSoulStone", At("BagUIManager/HaveSoulStone"))
                        .Set("equipDetail", At("BagUIManager/HaveEquipment/EquipDetail"))
                        .Set("soulStoneDetail", At("BagUIManager/HaveSoulStone/SoulStoneDetail"))
                        .Set("weaponButton", At("BagUIManager/ItemList/WeaponButton"))
                        .Set("armourButton", At("BagUIManager/ItemList/ArmourButton"))
                        .Set("ringButton", At("BagUIManager/ItemList/RingButton"))
                        .Set("soulStoneButton", At("BagUIManager/ItemList/SoulStoneButton")),
                    // The cell templates the lists copy (kept by these names when a list is cleared).
                    P("BagUIManager/ItemList/List/BagEquipmentItem", typeof(BagEquipmentItem)),
                    P("BagUIManager/ItemList/SoulStoneList/SoulStoneItem", typeof(BagSoulStoneItemUI)),
                    // The detail panels are shown while their category has items (they act on the selected one).
                    P("BagUIManager/HaveEquipment/EquipDetail", typeof(BagEquipDetailUI))
                        .Set("upgradePage", At("BagUIManager/UpgradePage")),
                    P("BagUIManager/UpgradePage", typeof(BagUpgradeUI)).Inactive()
                        .Set("currentUpgradeEquipment", At("BagUIManager/UpgradePage/Current"))
                        .Set("stuffEquipment", At("BagUIManager/UpgradePage/Stuff")),
                    P("BagUIManager/UpgradePage/Current", typeof(BagUpgradeSelectUI)),
                    P("BagUIManager/UpgradePage/Stuff", typeof(BagUpgradeStuffUI))
                        .Set("stuffList", At("BagUIManager/UpgradePage/Stuff/List"))
                        .Set("stuffPrefab", At("BagUIManager/UpgradePage/Stuff/List/StuffItem")),
                    P("BagUIManager/UpgradePage/Stuff/List/StuffItem", typeof(BagUpgradeStuffItemUI)),
                    P("BagUIManager/HaveSoulStone/SoulStoneDetail", typeof(BagSoulStoneDetailUI))
                        .Set("sellSoulStonePage", At("BagUIManager/SoulStoneSell")),
                    P("BagUIManager/SoulStoneSell", typeof(SoulStoneSellUI)).Inactive(),
                    // The store: 4 equipment and 2 soul-stone slots (slot numbers 1-4 and 5-6), their detail panes,
                    // the refresh's diamond confirmation. Found by name (StoreUIManager.SharedInstance).
                    P("StoreUIManager", typeof(StoreUIManager)).Inactive()
                        .Set("equipList", new[] { At("StoreUIManager/Equip1"), At("StoreUIManager/Equip2"), At("StoreUIManager/Equip3"), At("StoreUIManager/Equip4") })
                        .Set("stoneList", new[] { At("StoreUIManager/Stone1"), At("StoreUIManager/Stone2") })
                        .Set("equipDetail", At("StoreUIManager/EquipDetail"))
                        .Set("stoneDetail", At("StoreUIManager/StoneDetail"))
                        .Set("spendDiamondPage", At("StoreUIManager/SpendDiamondConfirm"))
                        .Set("closeButton", At("StoreUIManager/CloseButton")),
                    P("StoreUIManager/CloseButton"),
                    P("StoreUIManager/Equip1", typeof(StoreEquipItemUI)).Set("ItemID", 1),
                    P("StoreUIManager/Equip2", typeof(StoreEquipItemUI)).Set("ItemID", 2),
                    P("StoreUIManager/Equip3", typeof(StoreEquipItemUI)).Set("ItemID", 3),
                    P("StoreUIManager/Equip4", typeof(StoreEquipItemUI)).Set("ItemID", 4),
                    P("StoreUIManager/Stone1", typeof(StoreStoneItemUI)).Set("ItemID", 5),
                    P("StoreUIManager/Stone2", typeof(StoreStoneItemUI)).Set("ItemID", 6),
                    P("StoreUIManager/EquipDetail", typeof(StoreEquipDetailUI)),
                    P("StoreUIManager/StoneDetail", typeof(StoreStoneDetailUI)).Inactive(),
                    P("StoreUIManager/SpendDiamondConfirm", typeof(SpendDiamondConfirm)).Inactive(),
                    // The wish well: its four pull buttons are named as the chest types TreasureBoxManager reads.
                    P("TreasureBoxUI", typeof(TreasureBoxUIManager)).Inactive()
                        .Set("TreasureBoxUI", At("TreasureBoxUI")),
                    // The pull's result (found by name): the chest's opening, then the rewards; "retry" pulls the
                    // same chest again.
                    P("TreasureBoxUI/rewardmanager", typeof(RewardManager))
                        .Set("RewardResult", At("TreasureBoxUI/rewardmanager/RewardResult"))
                        .Set("silvereffect", At("TreasureBoxUI/rewardmanager/silvereffect"))
                        .Set("TryAgainButton", At("TreasureBoxUI/rewardmanager/RewardResult/retry"))
                        .Set("QuitButton", At("TreasureBoxUI/rewardmanager/RewardResult/QuitButton"))
                        .Set("heroframe", At("TreasureBoxUI/rewardmanager/heroframe")),
                    P("TreasureBoxUI/rewardmanager/RewardResult").Inactive(),
                    P("TreasureBoxUI/rewardmanager/silvereffect", typeof(WishWellSoundControl)).Inactive(),
                    // A new hero's card; its share button (shown once the card has grown) shares a screenshot.
                    P("TreasureBoxUI/rewardmanager/heroframe", typeof(UIcontrol1), typeof(TweenScale)).Inactive()
                        .Set("share", At("TreasureBoxUI/rewardmanager/heroframe/share")),
                    P("TreasureBoxUI/rewardmanager/heroframe/share", typeof(TreasureShare)),
                    // The purchase buttons (lives, gold, diamonds) and their pages; found by name from the guides.
                    P("PurchaseUIManager", typeof(PurchaseUIManager))
                        .Set("medalPage", At("PurchaseLifeUI"))
                        .Set("goldPage", At("PurchaseGoldUI"))
                        .Set("diamondPage", At("PurchaseDiamondUI")),
                    P("PurchaseLifeUI", typeof(PurchaseLifeUIManager)).Inactive(),
                    P("PurchaseGoldUI", typeof(PurchaseGoldUIManager)).Inactive(),
                    // The diamond packs, one cell each (made from singleDiamondUI) on Purchasebg.
                    P("PurchaseDiamondUI", typeof(PurchaseDiamondUIManager)).Inactive()
                        .Set("DiamondUI", At("PurchaseDiamondUI")),
                    // The first buy's gift: leads to the diamond packs until a first purchase, then claims it.
                    P("FirstBuyUI", typeof(FirstBuyUIManager)).Inactive()
                        .Set("FirstbuyUI", At("FirstBuyUI"))
                        .Set("PurchaseDiamondUI", At("PurchaseDiamondUI")),
                    // The activities: a tab per activity the operator has on (NameListManager), each showing its page.
                    P("SuperActivityUI", typeof(SuperActivityUIManager), typeof(TweenPosition)).Inactive()
                        .Set("TitleUI", At("SuperActivityUI/TitleUI"))
                        // Its code button opens the gift code window.
                        .Set("CodeUI", At("ChangeCode")),
                    P("SuperActivityUI/TitleUI", typeof(NameListManager))
                        .Set("SevenDayTitle", At("SuperActivityUI/TitleUI/SevenDayTitle"))
                        .Set("FundTitle", At("SuperActivityUI/TitleUI/FundTitle"))
                        .Set("SumupTitle", At("SuperActivityUI/TitleUI/SumupTitle"))
                        .Set("LifetoDiamondTitle", At("SuperActivityUI/TitleUI/LifetoDiamondTitle"))
                        .Set("MonthCard", At("SuperActivityUI/TitleUI/MonthCard")),
                    Tab("SuperActivityUI/TitleUI/SevenDayTitle", "SuperActivityUI/Sevenday"),
                    Tab("SuperActivityUI/TitleUI/FundTitle", "SuperActivityUI/Fund"),
                    Tab("SuperActivityUI/TitleUI/SumupTitle", "SuperActivityUI/Sumup"),
                    Tab("SuperActivityUI/TitleUI/LifetoDiamondTitle", "SuperActivityUI/LifeToDiamond"),
                    Tab("SuperActivityUI/TitleUI/MonthCard", "SuperActivityUI/MonthCardUI"),
                    // The seven-day page: the event's description and dates, a row per day copied from the template.
                    P("SuperActivityUI/Sevenday", typeof(SevendayUIManager)).Inactive()
                        .Set("Buttonbg", At("SuperActivityUI/Sevenday/List"))
                        .Set("ActivityRewardbg", At("SuperActivityUI/Templates/Day")),
                    P("SuperActivityUI/Sevenday/List", typeof(UIScrollView)),
                    P("SuperActivityUI/Templates").Inactive(),
                    P("SuperActivityUI/Templates/Day", typeof(SingleActivityUI))
                        .Set("GetButton", At("SuperActivityUI/Templates/Day/GetButton"))
                        .Set("ReceiveButton", At("SuperActivityUI/Templates/Day/Received")),
                    // Shown once the day is claimed.
                    P("SuperActivityUI/Templates/Day/Received").Inactive(),
                    // The growth fund: bought with diamonds, then a reward a day (cells made from FundRewardBG).
                    P("SuperActivityUI/Fund", typeof(FundUIManager)).Inactive(),
                    // Total spending: a row per goal (made from SumupRewardBG).
                    P("SuperActivityUI/Sumup", typeof(PurchaseSumupUIManager)).Inactive()
                        .Set("SumupRewardBG", At("SuperActivityUI/Sumup/Prefabs/SumupRewardBG")),
                    // The row's prefab, kept out of sight (a blank made deeper would not fill its reward icons' fields).
                    P("SuperActivityUI/Sumup/Prefabs").Inactive(),
                    P("SuperActivityUI/LifeToDiamond", typeof(LifeToDIamondUIManager)).Inactive(),
                    P("SuperActivityUI/MonthCardUI", typeof(MonthCardUIManager)).Inactive(),
                    // The sign-in calendar (the Daily button opens it): a cell per day of the table, copied from
                    // the cell template; its button claims today's cell.
                    P("DailyRegisterUI", typeof(DailyRegesterUIManager)).Inactive()
                        .Set("DailyRegisterUI", At("DailyRegisterUI/Templates/Day"))
                        .Set("DailyRewardBg", At("DailyRegisterUI/Days"))
                        .Set("LoginButton", At("DailyRegisterUI/LoginButton"))
                        .Set("RegisterDCloseButton", At("DailyRegisterUI/CloseButton")),
                    // Templates stay hidden; their copies are shown where the code puts them. A cell takes no tap
                    // until it is today's (DailyRegesterUI.SetActive turns its collider on).
                    P("DailyRegisterUI/Templates").Inactive(),
                    P("DailyRegisterUI/Templates/Day", typeof(DailyRegesterUI), typeof(BoxCollider)).ColliderOff(),
                    // The event banner shown on entering the main menu (found by the name "Activity"; made before the
                    // menu's Activity button, so it is the one found): Go opens the event's page, Quit the calendar.
                    P("Activity", typeof(ActivityUIManager))
                        .Set("ActivityBG", At("Activity/ActivityBG"))
                        .Set("QuitButton", At("Activity/ActivityBG/QuitButton"))
                        .Set("GoButton", At("Activity/ActivityBG/GoButton"))
                        .Set("MainTexture", At("Activity/ActivityBG/MainTexture"))
                        .Set("DailyLoginUI", At("DailyRegisterUI"))
                        .Set("SuperActivityUI", At("SuperActivityUI")),
                    P("Activity/ActivityBG").Inactive(),
                    P("Activity/ActivityBG/MainTexture", typeof(UITexture)),
                    // The task page: a main-task tab (found as "mainbg") and a daily-task tab (found as "bgdaily"),
                    // each a list of rows copied from its template.
                    P("TaskUI", typeof(TaskUIManager), typeof(TweenPosition)).Inactive()
                        .Set("closeButton", At("TaskUI/CloseButton"))
                        .Set("DailyToggleButton", At("TaskUI/DailyTab"))
                        .Set("MainRedDot", At("TaskUI/MainTab/dot"))
                        .Set("DailyRedDot", At("TaskUI/DailyTab/dot")),
                    P("TaskUI/MainTab", typeof(UIToggle), typeof(UIToggledObjects))
                        .Set("group", 1).Set("mValue", true)
                        .Set("activate", new[] { At("TaskUI/mainbg") }),
                    P("TaskUI/DailyTab", typeof(UIToggle), typeof(UIToggledObjects))
                        .Set("group", 1)
                        .Set("activate", new[] { At("TaskUI/bgdaily") }),
                    P("TaskUI/mainbg", typeof(MainTaskUIManager))
                        .Set("taskui", At("TaskUI/Templates/Task"))
                        .Set("tasklist2", At("TaskUI/mainbg/List"))
                        .Set("reddot", new[] { At("TaskUI/MainTab/dot"), At("TaskUI/mainbg/dot") })
                        .Set("TaskUIManager1", At("TaskUI"))
                        .Set("Togglebutton", At("TaskUI/MainTab")),
                    P("TaskUI/bgdaily", typeof(DailyTaskUIManager)).Inactive()
                        .Set("Dailytaskui", At("TaskUI/Templates/DailyTask"))
                        .Set("DailyTaskList", At("TaskUI/bgdaily/List"))
                        .Set("reddot", new[] { At("TaskUI/DailyTab/dot"), At("TaskUI/bgdaily/dot") })
                        .Set("CloseButton", At("TaskUI/CloseButton"))
                        .Set("TaskUIManager1", At("TaskUI"))
                        .Set("ToggleButton", At("TaskUI/DailyTab")),
                    P("TaskUI/Templates").Inactive(),
                    P("TaskUI/Templates/Task", typeof(TaskUI))
                        .Set("getbutton", At("TaskUI/Templates/Task/GetButton"))
                        .Set("gobutton", At("TaskUI/Templates/Task/GoButton"))
                        .Set("finishbutton", At("TaskUI/Templates/Task/Finished")),
                    P("TaskUI/Templates/Task/GetButton", typeof(UISprite), typeof(UIButton), typeof(BoxCollider)),
                    P("TaskUI/Templates/DailyTask", typeof(DailyTaskUI))
                        .Set("getbutton", At("TaskUI/Templates/DailyTask/GetButton"))
                        .Set("gobutton", At("TaskUI/Templates/DailyTask/GoButton"))
                        .Set("finishbutton", At("TaskUI/Templates/DailyTask/Finished")),
                    // The player's page (UserInfoButton): profile, options, head icon, and the paid rename's window.
                    P("SettingPage", typeof(SettingUImanager)).Inactive()
                        .Set("ChangeName", At("SettingPage/ChangeNameButton"))
                        .Set("ChangeNameBg", At("SettingPage/ChangeNameBg"))
                        .Set("Changeherohead", At("SettingPage/ChangeHead"))
                        .Set("Sound", At("SettingPage/Sound"))
                        .Set("ControlModel", At("SettingPage/ControlModel")),
                    // The toggles flip their own sprites on a tap (the control mode's on a press); the head icon choice.
                    P("SettingPage/Sound", typeof(settingpic)),
                    P("SettingPage/ControlModel", typeof(settingpic2)),
                    P("SettingPage/ChangeHead", typeof(SelectIconUIManager)).Inactive()
                        .Set("CHQuitButton", At("SettingPage/ChangeHead/CHQuitButton")),
                    // The icon page's quit button: SelectIconUIManager hides the page, and its tap reaches
                    // SettingUImanager.QuitChangeHead, which saves the choice.
                    P("SettingPage/ChangeHead/CHQuitButton", typeof(UIButton))
                        .Set("onClick", new Call("SettingPage", typeof(SettingUImanager), "QuitChangeHead")),
                    P("SettingPage/ChangeNameBg", typeof(ChangeNameUIManager)).Inactive()
                        .Set("ChangeNameBg", At("SettingPage/ChangeNameBg"))
                        .Set("SwapButton", At("SettingPage/ChangeNameBg/SwapButton"))
                        .Set("NewNameInput", At("SettingPage/ChangeNameBg/NewNameInput")),
                    P("SettingPage/ChangeNameBg/NewNameInput", typeof(UIInput)),
                    // The endless mode's start page: bonus items, heroes to borrow, the start button.
                    P("EndlessModeStartPage", typeof(EndlessModeStartUI)).Inactive()
                        .Set("startButton", At("EndlessModeStartPage/StartButton"))
                        .Set("randomChest", At("EndlessModeStartPage/RandomChest"))
                        .Set("extraExp", At("EndlessModeStartPage/ExtraExp"))
                        .Set("extraGold", At("EndlessModeStartPage/ExtraGold"))
                        .Set("FriendHeroList", At("EndlessModeStartPage/FriendHeroList")),
                    // A bonus item's card: its bought mark shows once the item is bought.
                    P("EndlessModeStartPage/RandomChest", typeof(EndlessModeBonusItemUI))
                        .Set("purchasedLabel", At("EndlessModeStartPage/RandomChest/purchasedLabel")),
                    P("EndlessModeStartPage/RandomChest/purchasedLabel").Inactive(),
                    P("EndlessModeStartPage/ExtraExp", typeof(EndlessModeBonusItemUI))
                        .Set("purchasedLabel", At("EndlessModeStartPage/ExtraExp/purchasedLabel")),
                    P("EndlessModeStartPage/ExtraExp/purchasedLabel").Inactive(),
                    P("EndlessModeStartPage/ExtraGold", typeof(EndlessModeBonusItemUI))
                        .Set("purchasedLabel", At("EndlessModeStartPage/ExtraGold/purchasedLabel")),
                    P("EndlessModeStartPage/ExtraGold/purchasedLabel").Inactive(),
                    // Found by its name; its two tabs are told apart by theirs. The friend list shows first.
                    P("FriendUIManager", typeof(FriendUIManager), typeof(TweenPosition)).Inactive()
                        .Set("friendButton", At("FriendUIManager/FriendButton"))
                        .Set("searchButton", At("FriendUIManager/SearchButton"))
                        .Set("friendPage", At("FriendUIManager/MyFriend"))
                        .Set("searchPage", At("FriendUIManager/RecomFriend")),
                    P("FriendUIManager/MyFriend", typeof(MyFriendUI)),
                    P("FriendUIManager/RecomFriend", typeof(RecomFriendUI)).Inactive()
                        .Set("findFriendPage", At("FriendUIManager/RecomFriend/findFriendPage")),
                    // The found player's page slides in when a search finds one.
                    P("FriendUIManager/RecomFriend/findFriendPage", typeof(FindFriendUI), typeof(TweenPosition)).Inactive(),
                    // Found by its name; its tabs are told apart by theirs.
                    P("InBox", typeof(InBoxUI), typeof(TweenPosition)).Inactive()
                        .Set("friendMessageButton", At("InBox/FriendMessageButton"))
                        .Set("systemMessageButton", At("InBox/SystemMessageButton")),
                    P("RankList", typeof(RankListUI), typeof(TweenPosition)).Inactive(),
                    // Shares a screenshot of the player's rank.
                    P("RankList/ShareButton", typeof(ShareButton))
                        .Set("_shareType", ShareButton.ShareType.HighScore),
                    // The gift code window: the code typed in its field is sent to the server.
                    P("ChangeCode", typeof(ChangeCodeManager)).Inactive()
                        .Set("inputCode", At("ChangeCode/Input/Label"))
                        .Set("RewardUI", At("RewardUI")),
                    P("ChangeCode/Input", typeof(UIInput)),
                    P("ChangeCode/Input/Label", typeof(UILabel)),
                    // Shows the gift and gives it (its soul stone row has its own label); beside the window, which
                    // closes as it opens.
                    P("RewardUI", typeof(CommonRewardUI)).Inactive(),
                    // The pointers to the second stage (on the map button, the first theme and the stage's slot), shown
                    // once the line-up's guide is done while the second stage is next and no guide runs.
                    P("SpecialTutoialCompo", typeof(SpecialTutoialCompo))
                        .Set("Stage2_PointerInMainMenu", At("MainMenuUI/NormalModeButton/Stage2_PointerInMainMenu"))
                        .Set("Stage2_PointerInBigMap", At("BigMapUI/Level1/Stage2_PointerInBigMap"))
                        .Set("Stage2_PointerInStageSelect", At("BigMapUI/StageList/List/BetterGrid/Stage2/Stage2_PointerInStageSelect")),
                    P("MainMenuUI/NormalModeButton/Stage2_PointerInMainMenu").Inactive(),
                    P("BigMapUI/Level1/Stage2_PointerInBigMap").Inactive(),
                    P("BigMapUI/StageList/List/BetterGrid/Stage2/Stage2_PointerInStageSelect").Inactive(),
                    // NGUI's camera (drags read the pointer through it).
                    P("UICamera", typeof(Camera)),
                    // A hero's artifact slot: its debris, and on a tap the artifact's panel (unlock, level up).
                    P("HeroInfoUIManager/PrincessUI/ArtifactButton", typeof(ArtifactButtonUI))
                        .Set("artifactDetailPage", At("HeroInfoUIManager/ArtifactInfoUI")),
                    P("HeroInfoUIManager/HeroInfoUI/ArtifactButton", typeof(ArtifactButtonUI))
                        .Set("artifactDetailPage", At("HeroInfoUIManager/ArtifactInfoUI")),
                    P("HeroInfoUIManager/ArtifactInfoUI", typeof(ArtifactInfoUI)).Inactive(),
                    P("HeroInfoUIManager/RankUpEffect", typeof(RankUpEffect)),
                    P("HeroInfoUIManager/LevelUpEffect", typeof(LevelUpEffect)),
                    // The line-up page, laid out in pixels (as under NGUI's root, 720 pixels are the screen's height):
                    // the team's cards in a row, "distance" apart, under a scroll view; the right edge is its button.
                    P("FightUI").Inactive().Scaled(2f / 720f),
                    P("FightUI/Game", typeof(heroposition))
                        .Set("distance", 250)
                        .Set("fightUI", At("FightUI"))
                        .Set("Orderhero", At("FightUI/Game/OrderButton"))
                        .Set("HeroinfoUI", At("HeroInfoUIManager")),
                    // Sorts the cards by power when pressed.
                    P("FightUI/Game/OrderButton", typeof(reorder)),
                    P("FightUI/heropanel", typeof(UIScrollView)),
                    P("FightUI/heropanel/herolist"),
                    P("FightUI/rightButton").LocalPosition(560f, 0f, 0f),
                    // The pet page: the pets' heads and one pet's panel; when a hunt is over its bag is shown, and
                    // tapping it plays the bag's opening, then the popup with what was found.
                    P("PetUIManager", typeof(PetUIManager)).Inactive()
                        .Set("petInfoUI", At("PetUIManager/PetInfoUI")),
                    P("PetUIManager/PetInfoUI", typeof(PetInfoUI))
                        .Set("foundUI", At("PetUIManager/PetInfoUI/FoundUI"))
                        .Set("foundItemButton", At("PetUIManager/PetInfoUI/FoundUI/Bag"))
                        .Set("foundItemUI", At("PetUIManager/PetFoundSthUI")),
                    P("PetUIManager/PetInfoUI/FoundUI").Inactive(),
                    P("PetUIManager/PetInfoUI/FoundUI/Bag", typeof(SkeletonAnimation)),
                    P("PetUIManager/PetFoundSthUI", typeof(PetFoundSthUI)).Inactive()
                        .Set("bagAnimation", At("PetUIManager/PetInfoUI/FoundUI/Bag")),
                }.Concat(WorldMap()).ToArray()
            },
            // One sweep's result row and the drop icons in it.
            { "SingleRushResult", new[]
                {
                    P("", typeof(SingleRushResultUI), typeof(TweenPosition))
                        .Set("equipPrefab", new PrefabAsset("DropEquip"))
                        .Set("stonePrefab", new PrefabAsset("DropStone")),
                }
            },
            { "DropEquip", new[] { P("", typeof(DropEquipUI)) } },
            // The message windows MessageBox copies under UIRoot: a text and a button that closes the window with
            // CommonUIEffect (the reload message's then saves again, or does what its caller gave).
            { "ReloadMessage", new[]
                {
                    Popup("", typeof(ReloadMessage))
                        .Set("reloadButton", At("reloadButton"))
                        .Set("content", At("content")),
                }
            },
            { "NormalMessage", new[]
                {
                    Popup("", typeof(NormalMessage))
                        .Set("confirmButton", At("confirmButton"))
                        .Set("content", At("content")),
                }
            },
            { "LevelModeTutorials", new[]
                {
                    // Its Awake keeps only the tutorial objects of this level (LevelModeResourceManager.levelID).
                    P("GameTutorialControl", typeof(GameTutorialControl))
                        .Set("tutorials1", At("Tutorials1"))
                        .Set("action2", At("StoryActionDirector2"))
                        .Set("tutorials3", At("Tutorials3"))
                        .Set("action3", At("StoryActionDirector3")),
                    // The guide level's tutorial zones (a hero's contact): its first dialog; the jump and stand hints,
                    // the game held until the user jumps or stands; then the rescue scene.
                    P("Tutorials1/FirstBattle", typeof(TutorialTrigger)).LocalPosition(5, 0, 0)
                        .Set("TutorialTag", "FirstBattle").Set("isPause", true).Set("resetTimeScale", true),
                    P("Tutorials1/Jump", typeof(TutorialTrigger)).LocalPosition(160, 0, 0)
                        .Set("triggerMessage", "ShowJumpB").Set("isPause", true),
                    P("Tutorials1/Stand", typeof(TutorialTrigger)).LocalPosition(280, 0, 0)
                        .Set("triggerMessage", "ShowStandB").Set("isPause", true),
                    P("Tutorials1/Rescue", typeof(TutorialTrigger)).LocalPosition(330, 0, 0)
                        .Set("triggerMessage", "StartStoryAction2").Set("messageOnly", true),
                    // The rescue scene: the team frees a caged hero and leaves for the main menu.
                    P("StoryActionDirector2", typeof(TutorialDirectorAction2)),
                    // Level 10's zone (a hero's contact) starts its dialog story with the demon, which ends in victory.
                    P("Tutorials3/ThirdBattle", typeof(TutorialTrigger)).LocalPosition(300, 0, 0)
                        .Set("triggerMessage", "StartStoryAction3").Set("messageOnly", true),
                    P("StoryActionDirector3", typeof(TutorialDirectorAction3)),
                }
            },
            { "LevelModeUIRoot", new[]
                {
                    // The level's HUD: starts the run, counts the score, ends the level.
                    RunHudLinks(P("GameMenuManager", typeof(GameMenuManager)))
                        .Set("dieM", At("DieM")),
                    // The victory window's button on to the next stage.
                    P("EndM/EndButtons/NextLevelButton", typeof(UIButton))
                        .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "LoadNextLevel")),
                    // The defeat window: back to the menu, or this stage again.
                    P("DieM").Inactive(),
                    P("DieM/BackToMenuButton", typeof(UIButton))
                        .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "BackToMenu")),
                    P("DieM/ReplayButton", typeof(UIButton))
                        .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "ReloadLevel")),
                }.Concat(RunHud()).ToArray()
            },
            { "endlessRoadPart", new[]
                {
                    // A piece of the endless road: lays out its road file's objects (GameMapManager sends it SetRoad).
                    P("", typeof(EndlessRoadPart)),
                }
            },
            { "EndlessModeUIRoot", new[]
                {
                    RunHudLinks(P("GameMenuManager", typeof(GameMenuManager)))
                        .Set("rankupM", At("RankupM"))
                        .Set("addFriendM", At("AddFriendM"))
                        .Set("bestS", At("EndM/BestS")),
                    // The end of a run: the revive offer (diamonds, or the end screen when its countdown runs out),
                    // the results (a new best marked), the rank change, the offer to befriend the lender.
                    P("RebornM/RebornButton", typeof(UIButton))
                        .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "Reborn")),
                    P("EndM/BestS").Inactive(),
                    P("RankupM", typeof(EndlessModeRankupM)).Inactive(),
                    P("RankupM/CloseButton", typeof(UIButton))
                        .Set("onClick", new Call("RankupM", typeof(EndlessModeRankupM), "Close")),
                    P("AddFriendM", typeof(EndlessAddFriendM)).Inactive()
                        .Set("_fHead", At("AddFriendM/FriendHead")),
                    P("AddFriendM/FriendHead", typeof(FriendHeroHead)),
                    P("AddFriendM/AddButton", typeof(UIButton))
                        .Set("onClick", new Call("AddFriendM", typeof(EndlessAddFriendM), "AddFriend")),
                    P("AddFriendM/CloseButton", typeof(UIButton))
                        .Set("onClick", new Call("AddFriendM", typeof(EndlessAddFriendM), "Close")),
                    // The run's task panel (EndlessModeTaskManager shows its tasks there).
                    P("EndlessTaskUIManager", typeof(EndlessTaskUIManager)),
                }.Concat(RunHud()).ToArray()
            },
            { "TutorialSceneUIRoot", new[]
                {
                    // The opening's eyes (its EyeActions are art timing, left empty) hand over to the story.
                    P("TutorialSceneOpen", typeof(TutorialSceneOpen)),
                    // The opening's borders and music.
                    P("GameTutorialControl", typeof(GameTutorialControl))
                        .Set("isOpeningScene", true),
                }
            },
            { "DialogControl", new[]
                {
                    // Plays a dialog sequence (DialogManager sends it StartDialog).
                    P("", typeof(DialogControl))
                        .Set("inputUI", At("inputUI"))
                        .Set("dialogUIBottomLeft", At("DialogUIBottomLeft"))
                        .Set("dialogUIBottomRight", At("DialogUIBottomRight"))
                        .Set("popupListUI", At("popupListUI"))
                        .Set("zodiacReward", At("zodiacReward")),
                    // A speaker's panel: its typing sound is the dialog's (NPCDialog calls back PlayTypeSound).
                    P("DialogUIBottomLeft", typeof(NPCDialog)).Inactive()
                        .Set("_dialogControl", At("")),
                    P("DialogUIBottomRight", typeof(NPCDialog)).Inactive()
                        .Set("_dialogControl", At("")),
                    // The name entry it copies: its OK button submits the name, its dice button draws a random one.
                    P("inputUI", typeof(CommonInputUI)).Inactive(),
                    P("inputUI/SubmitButton", typeof(UIButton))
                        .Set("onClick", new Call("inputUI", typeof(CommonInputUI), "OnSubmit")),
                    P("inputUI/RandomButton", typeof(UIButton))
                        .Set("onClick", new Call("inputUI", typeof(CommonInputUI), "RandomName")),
                    // The zodiac choice it copies: the list of the twelve signs (a change is noted), its OK button.
                    P("popupListUI", typeof(CommonPopupListUI)).Inactive()
                        .Set("_popupList", At("popupListUI/PopupList")),
                    P("popupListUI/PopupList", typeof(UIPopupList))
                        .Set("items", new List<string> { "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座", "水瓶座", "双鱼座" })
                        .Set("onChange", new Call("popupListUI", typeof(CommonPopupListUI), "ValueChange")),
                    P("popupListUI/ConfirmButton", typeof(UIButton))
                        .Set("onClick", new Call("popupListUI", typeof(CommonPopupListUI), "OnConfirm")),
                    // The sign's gift it copies: gold, diamonds and a hero's soul stones, taken by its button.
                    P("zodiacReward", typeof(CommonRewardUI)).Inactive()
                        .Set("soulStoneItem", At("zodiacReward/SoulStone")),
                    P("zodiacReward/SoulStone", typeof(SimpleSoulStoneItem)),
                    P("zodiacReward/GetButton", typeof(UIButton))
                        .Set("onClick", new Call("zodiacReward", typeof(CommonRewardUI), "GetReward")),
                }
            },
        };

        // The world map (MainMenuUI's NormalModeButton opens it): four themes, the stage list of a theme (20 slots),
        // the pre-stage page and its sweep results.
        private static Piece[] WorldMap()
        {
            const string list = "BigMapUI/StageList";
            const string grid = list + "/List/BetterGrid";
            List<Piece> pieces = new List<Piece>
            {
                P("BigMapUI", typeof(BigMapUIManager)).Inactive()
                    .Set("stageList", At(list))
                    .Set("selectEffect", At("BigMapUI/SelectEffect"))
                    .Set("beforeStartPage", At("BigMapUI/BeforeStartPage")),
                P("BigMapUI/SelectEffect").Inactive(),
                P(list, typeof(StageListUI)).Inactive()
                    .Set("allStages", Slots(grid + "/Stage", 20))
                    .Set("allStageList", At(list + "/List")),
                P(list + "/List", typeof(UIScrollView)),
                P("BigMapUI/BeforeStartPage", typeof(BeforeStartPage)).Inactive()
                    .Set("stars", Slots("BigMapUI/BeforeStartPage/Star", 3))
                    .Set("rushResultPage", At("BigMapUI/RushResultPage")),
                P("BigMapUI/RushResultPage", typeof(RushResultPageUI)).Inactive()
                    .Set("rushResultList", At("BigMapUI/RushResultPage/List"))
                    .Set("singleRushResultPrefab", new PrefabAsset("SingleRushResult")),
                P("BigMapUI/RushResultPage/List", typeof(UIScrollView)),
            };
            for (int theme = 1; theme <= 4; theme++)
            {
                // LevelSelectUI reads its theme from its name ("Level<n>").
                pieces.Add(P("BigMapUI/Level" + theme, typeof(LevelSelectUI))
                    .Set("stageList", At(list))
                    .Set("selectEffect", At("BigMapUI/SelectEffect"))
                    .Set("allStageObjects", Slots(grid + "/Stage", 20)));
            }
            for (int i = 1; i <= 20; i++)
            {
                pieces.Add(P(grid + "/Stage" + i, typeof(StageInfoUI))
                    .Set("stars", Slots(grid + "/Stage" + i + "/Star", 3)));
            }
            return pieces.ToArray();
        }

        // The HUD and windows that a level and an endless run share: jump and stand reach GameUIEventManager (the
        // guide level shows them when its hints ask; GameMenuManager hides them while the team is down and turns
        // their colliders off while paused); pause and its window (resume after the 3-2-1 count of PauseL, or back to
        // the menu); the music buttons, one shown at a time; the end screen's buttons, once the results are shown:
        // back to the menu (the guides' last step in a level points at it) or this run again; the revive window.
        private static Piece[] RunHud()
        {
            return new[]
            {
                P("GameUIEventManager", typeof(GameUIEventManager)),
                P("JumpB", typeof(UIButton), typeof(BoxCollider))
                    .Set("onClick", new Call("GameUIEventManager", typeof(GameUIEventManager), "CallJump")),
                P("StandB", typeof(UIButton), typeof(BoxCollider))
                    .Set("onClick", new Call("GameUIEventManager", typeof(GameUIEventManager), "CallStandFormation")),
                P("PauseB", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "PauseGame")),
                P("PauseM").Inactive(),
                P("PauseM/ResumeButton", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "ResumeGame")),
                P("PauseM/BackToMenuButton", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "BackToMenu")),
                P("PauseL", typeof(UILabel)).Inactive(),
                P("MusicOnB", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "MusicOn")),
                P("MusicOffB", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "MusicOff")),
                P("EndM").Inactive(),
                P("EndM/EndButtons").Inactive(),
                P("EndM/EndButtons/BackToMenuButton", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "BackToMenu")),
                P("EndM/EndButtons/ReplayButton", typeof(UIButton))
                    .Set("onClick", new Call("GameMenuManager", typeof(GameMenuManager), "ReloadLevel")),
                P("RebornM").Inactive(),
            };
        }

        // GameMenuManager's links to the shared HUD and windows (RunHud).
        private static Piece RunHudLinks(Piece menu)
        {
            return menu
                .Set("jumpB", At("JumpB"))
                .Set("standB", At("StandB"))
                .Set("pauseB", At("PauseB"))
                .Set("pauseM", At("PauseM"))
                .Set("pauseL", At("PauseL"))
                .Set("_pauseL", At("PauseL"))
                .Set("musicOnB", At("MusicOnB"))
                .Set("musicOffB", At("MusicOffB"))
                .Set("endM", At("EndM"))
                .Set("endButtons", At("EndM/EndButtons"))
                .Set("rebornM", At("RebornM"));
        }

        // Links to count numbered objects "<path><n>", n from 1.
        private static Ref[] Slots(string path, int count)
        {
            Ref[] slots = new Ref[count];
            for (int i = 0; i < count; i++)
            {
                slots[i] = At(path + (i + 1));
            }
            return slots;
        }

        private static bool making;

        // Called when a scene has loaded: makes its objects.
        public static void MakeScene(string sceneName)
        {
            Piece[] pieces;
            if (!Scenes.TryGetValue(sceneName, out pieces))
            {
                return;
            }
            Dictionary<string, GameObject> rootObjects = new Dictionary<string, GameObject>();
            Func<string, GameObject> at = delegate (string path)
            {
                int cut = path.IndexOf('/');
                string rootName = cut < 0 ? path : path.Substring(0, cut);
                GameObject root;
                if (!rootObjects.TryGetValue(rootName, out root))
                {
                    root = MakeRoot(rootName);
                    rootObjects[rootName] = root;
                }
                return Piece.At(root, cut < 0 ? "" : path.Substring(cut + 1));
            };
            Piece.Build(at, pieces);
        }

        // Called when the game has instantiated a prefab: gives the copy its objects.
        public static void FillPrefabRoot(string prefabName, GameObject clone)
        {
            Piece[] pieces;
            if (making || !Prefabs.TryGetValue(prefabName, out pieces))
            {
                return;
            }
            Piece.Build(delegate (string path) { return Piece.At(clone, path); }, pieces);
        }

        // A scene's root object: a blank placeholder (it gives itself any script or child asked of it).
        private static GameObject MakeRoot(string name)
        {
            making = true;
            try
            {
                GameObject root = (GameObject)UnityEngine.Object.Instantiate(HeadlessEngine.CreatePlaceholderAsset(name));
                root.name = name;
                return root;
            }
            finally
            {
                making = false;
            }
        }

        private static Piece P(string path, params Type[] components)
        {
            return new Piece(path, components);
        }

        // A window that opens and closes with CommonUIEffect: closing plays its scale tween back to 0.1.
        private static Piece Popup(string path, Type ui)
        {
            return new Piece(path, new[] { ui, typeof(CommonUIEffect), typeof(TweenScale) }).Inactive()
                .Set("from", new Vector3(0.1f, 0.1f, 0.1f));
        }

        // A hero's equipment slot (its level label sits in a frame the slot hides when empty).
        private static Piece Slot(string path, EquipmentType type)
        {
            return P(path, typeof(EquipmentItem)).Set("EquipType", type).Set("levelLabel", At(path + "/Level/Label"));
        }

        // An activity tab: one of a radio group, it shows its page while on and has its red dots.
        private static Piece Tab(string path, string page)
        {
            return new Piece(path, new[] { typeof(UIToggle), typeof(UIToggledObjects), typeof(SuperActivityTitleReddot) })
                .Set("group", 1)
                .Set("activate", new[] { At(page) })
                .Set("Reddots", new[] { At(path + "/dot") });
        }

        private static Ref At(string path)
        {
            return new Ref(path);
        }
    }
}
