// What the game's scenes and prefab roots hold that its code needs and nothing else makes: the objects whose
// own Awake or Start sets things going, with the serialized values the code reads from them. Everything else
// the code finds by name (managers, widgets) is made by the engine's placeholder rule when it is first asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class SceneContents
    {
        // Scene name (as Application.LoadLevel* gets it) -> its objects; a path's first part is a root object.
        public static readonly Dictionary<string, Piece[]> Scenes = new Dictionary<string, Piece[]>
        {
            { "SplashScene", new[]
                {
                    P("SplashScene", typeof(SplashScene)),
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
                        .Set("heroesPage", At("HeroInfoUIManager"))
                        .Set("fightPage", At("FightUI"))
                        .Set("petPage", At("PetUIManager")),
                    // NGUI's camera (drags read the pointer through it).
                    P("UICamera", typeof(Camera)),
                    // The hero page: the heads of all heroes, the princess's panel and a hero's panel.
                    P("HeroInfoUIManager", typeof(HeroInfoUIManager)).Inactive()
                        .Set("princessUI", At("HeroInfoUIManager/PrincessUI"))
                        .Set("heroInfoUI", At("HeroInfoUIManager/HeroInfoUI"))
                        .Set("rankUpEffect", At("HeroInfoUIManager/RankUpEffect"))
                        .Set("levelUpEffect", At("HeroInfoUIManager/LevelUpEffect")),
                    P("HeroInfoUIManager/PrincessUI", typeof(PrincessUI))
                        .Set("artifact", At("HeroInfoUIManager/PrincessUI/ArtifactButton")),
                    // Shown in the princess's place when another hero's head is tapped.
                    P("HeroInfoUIManager/HeroInfoUI", typeof(HeroInfoUI)).Inactive()
                        .Set("artifact", At("HeroInfoUIManager/HeroInfoUI/ArtifactButton")),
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
                    P("FightUI/rightButton").Placed(560f, 0f),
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
                }
            },
            { "LevelModeTutorials", new[]
                {
                    // Its Awake keeps only the tutorial objects of this level (LevelModeResourceManager.levelID).
                    P("GameTutorialControl", typeof(GameTutorialControl)),
                }
            },
            { "LevelModeUIRoot", new[]
                {
                    // The level's HUD: starts the run, counts the score, ends the level.
                    P("GameMenuManager", typeof(GameMenuManager)),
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
