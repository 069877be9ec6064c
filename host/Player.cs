// A user at the game: waits for the login screen, logs in or registers by typing and tapping, and reads the
// player's state once the main menu is there. Program and the tests go through it.
using System;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Player
    {
        // Frames (at 30 a second) each step may take before it counts as stuck.
        public const int FrameBudget = 3000;

        // A user's pause between two taps.
        private const int ThinkFrames = 10;

        // The login screen: its buttons are shown once the version and update checks are done, and no unpacking
        // of the bundles (on a first start) covers them.
        public static bool AtLoginScreen
        {
            get { return GameHost.IsShown("UIRoot/LoginButtons/NormalLoginButton") && !GameHost.IsShown("UIRoot/DownloadUI"); }
        }

        // The main menu is up: its loading bar has handed over to it (and the game has started).
        public static bool InMainMenu
        {
            get
            {
                GameObject loadingBar = GameHost.Find("UIRoot/FakeLoadingUI");
                return loadingBar != null && !loadingBar.activeSelf;
            }
        }

        // Starts the game and waits for the login screen.
        public static bool StartToLoginScreen()
        {
            GameHost.Start();
            return GameHost.RunUntil(delegate { return AtLoginScreen; }, FrameBudget);
        }

        // From the login screen: the account button, "register", name and password twice, submit; then waits
        // for the main menu.
        public static bool Register(string userName, string password)
        {
            Tap("UIRoot/LoginButtons/NormalLoginButton");
            Tap("UIRoot/NormalLoginPage/RegisterButton");
            Type("UIRoot/RegisterPage/UserName", userName);
            Type("UIRoot/RegisterPage/Password", password);
            Type("UIRoot/RegisterPage/ConfirmPassword", password);
            Tap("UIRoot/RegisterPage/SubmitButton");
            return GameHost.RunUntil(delegate { return InMainMenu; }, FrameBudget);
        }

        // From the login screen: the account button, name, password, submit; then waits for the main menu.
        public static bool LogIn(string userName, string password)
        {
            Tap("UIRoot/LoginButtons/NormalLoginButton");
            Type("UIRoot/NormalLoginPage/UserName", userName);
            Type("UIRoot/NormalLoginPage/Password", password);
            Tap("UIRoot/NormalLoginPage/SubmitButton");
            return GameHost.RunUntil(delegate { return InMainMenu; }, FrameBudget);
        }

        // A new account's opening, from the main menu Register reached: the intro movie and the scripted scene
        // (touches move the dialogs on), a drawn name, the guide level (its tutorial zones take the princess's
        // contact; the user jumps and stands when told), the rescue, then back at the main menu the zodiac sign
        // (the first of the list) and its gift. Ends at the main menu once the dialogs are done.
        public static bool PlayOpening()
        {
            if (!GameHost.RunUntil(delegate { return Application.loadedLevelName == "TutorialScene"; }, FrameBudget)
                || !TouchUntil(delegate { return GameHost.IsShown("inputUI(Clone)"); }))
            {
                return false;
            }
            Tap("inputUI(Clone)/RandomButton");
            Tap("inputUI(Clone)/SubmitButton");
            if (!TouchUntil(delegate { return Application.loadedLevelName == "LevelModeScene"; })
                || !GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, FrameBudget))
            {
                return false;
            }
            Enter("Tutorials1/FirstBattle");
            if (!TouchUntil(delegate { return Time.timeScale == 1f && GameHost.Find("DialogControl(Clone)") == null; }))
            {
                return false;
            }
            Enter("Tutorials1/Jump");
            Tap("JumpB");
            // The game, held at the hint, goes on once she jumps.
            if (Time.timeScale == 0f)
            {
                return false;
            }
            Enter("Tutorials1/Stand");
            Tap("StandB");
            Enter("Tutorials1/Rescue");
            if (!TouchUntil(delegate { return GameHost.IsShown("popupListUI(Clone)"); }))
            {
                return false;
            }
            UIPopupList signs = GameHost.Get("popupListUI(Clone)/PopupList").GetComponent<UIPopupList>();
            signs.value = signs.items[0];
            Tap("popupListUI(Clone)/ConfirmButton");
            Tap("zodiacReward(Clone)/GetButton");
            return TouchUntil(delegate { return InMainMenu && GameHost.Find("DialogControl(Clone)") == null; });
        }

        // The user touches the screen now and then (each touch moves a dialog on) until the condition holds.
        public static bool TouchUntil(Func<bool> done)
        {
            for (int i = 0; i < 200; i++)
            {
                if (GameHost.RunUntil(done, 15))
                {
                    return true;
                }
                HeadlessEngine.TouchScreen(Vector2.zero);
            }
            return false;
        }

        // The running princess reaches a zone of the level: the contact the physics would send it.
        private static void Enter(string zone)
        {
            GameHost.Get(zone).SendMessage("OnTriggerEnter", Princess.SharedInstance.GetComponent<Collider>());
            GameHost.Step(ThinkFrames);
        }

        // The player's name, level, gold, diamonds, lives and team, as the game holds them.
        public static string State()
        {
            StringBuilder text = new StringBuilder();
            text.Append("Name: ").Append(User.Me.UserName).Append('\n');
            text.Append("Level: ").Append(User.Me.CurrentLevel).Append('\n');
            text.Append("Gold: ").Append(User.Me.CurrentGold).Append('\n');
            text.Append("Diamonds: ").Append(User.Me.CurrentDiamond).Append('\n');
            text.Append("Lives: ").Append(User.Me.CurrentMedal).Append('/').Append(User.Me.MaxMedal).Append('\n');
            text.Append("Team:");
            foreach (int heroId in HeroManager.SharedInstance.CurrentFightIDArray)
            {
                HeroInfo hero;
                string heroName = HeroManager.SharedInstance.AllHeroInfo.TryGetValue(heroId, out hero) ? hero.HeroName : "?";
                text.Append(' ').Append(heroName).Append(" (").Append(heroId).Append(')');
            }
            text.Append('\n');
            text.Append("Team power: ").Append(HeroManager.SharedInstance.GetCurrentTeamPower().ToString("0")).Append('\n');
            return text.ToString();
        }

        private static void Tap(string path)
        {
            GameHost.Tap(GameHost.Get(path));
            GameHost.Step(ThinkFrames);
        }

        private static void Type(string path, string text)
        {
            GameHost.Type(GameHost.Get(path), text);
            GameHost.Step(ThinkFrames);
        }
    }
}
