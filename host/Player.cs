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
