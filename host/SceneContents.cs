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
            { "SplashScene", new[]
                {
                    P("SplashScene", typeof(SplashScene)),
                }
            },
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
                }
            },
            { "EndlessModeScene", new[]
                {
                    P("GameStateManager", typeof(GameStateManager))
                        .Set("gameMode", GameMode.EndlessMode),
                    // Its Start applies the run's bonuses and loads the bundles, hero, pet, road pools and UI.
                    P("EndlessModeResourceManager", typeof(EndlessModeResourceManager)),
                    P("GameHeroManager", typeof(GameHeroManager)),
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
                    P("Bulletin").Inactive(),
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
                        .Set("bigMapPage", At("BigMapUI")),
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
            { "LevelModeTutorials", new[]
                {
                    // Its Awake keeps only the tutorial objects of this level (LevelModeResourceManager.levelID).
                    P("GameTutorialControl", typeof(GameTutorialControl)),
                }
            },
            { "LevelModeUIRoot", new[]
                {
                    // The level's HUD: starts the run, counts the score, ends the level.
                    P("GameMenuManager", typeof(GameMenuManager))
                        .Set("endM", At("EndM"))
                        .Set("endButtons", At("EndM/EndButtons"))
                        .Set("dieM", At("DieM"))
                        .Set("rebornM", At("RebornM"))
                        .Set("pauseM", At("PauseM")),
                    // The victory, defeat, revive and pause windows open when the run gets there.
                    P("EndM").Inactive(),
                    P("EndM/EndButtons").Inactive(),
                    P("DieM").Inactive(),
                    P("RebornM").Inactive(),
                    P("PauseM").Inactive(),
                }
            },
            { "EndlessModeUIRoot", new[]
                {
                    P("GameMenuManager", typeof(GameMenuManager)),
                }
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
                    P("", typeof(DialogControl)),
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

        private static Ref At(string path)
        {
            return new Ref(path);
        }
    }
}
