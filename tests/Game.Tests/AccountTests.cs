// Account, login and saved progress: register, log in (name and password, quick, SDK), the name entry, saving,
// and the game's answers to focus and to the network going away.
using System;
using Host;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// Tests that play the account flows of the headless game from start to finish: registering,
    /// logging in with a name and password, quick login and SDK login, the name entry, renaming,
    /// saving, and how the game behaves when it loses focus or goes offline. Each test wraps its
    /// steps in a GameRun block and drives the game by tapping widgets, typing into inputs and
    /// stepping frames until a condition holds. It then checks the player data, the shown labels
    /// and, in most tests, that HeadlessEngine.Errors is empty. The offline tests turn the network
    /// off with the UNITY_OFFLINE environment variable and clear it in a finally block. The class
    /// is in the Engine collection, so it never runs in parallel with other game tests that share
    /// the global engine.
    /// </summary>
    [Collection("Engine")]
    public class AccountTests
    {
        /// <summary>
        /// The name-entry window's clone under UIRoot. ToNameEntry waits for it to show, and the
        /// name-entry test sends OnSubmit and RandomName to it directly.
        /// </summary>
        private const string NameInput = "UIRoot/inputUI(Clone)";

        [Fact]
        public void RegisterTakesANewPlayerToTheNameEntry()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen(), "login screen");
                Assert.True(Player.Register("alice", "secret12"), "main menu");
                Assert.True(ToNameEntry(), "name entry");

                Assert.Equal("alice", KiiUser.CurrentUser.Username);
                // A positive id shows the server made the account; the failed-registration test
                // checks that it stays 0.
                Assert.True(User.Me.UserID > 0);
                Assert.Equal("TutorialScene", Application.loadedLevelName);
                Assert.Equal("请输入你的名字", Label(NameInput + "/titleL"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void LogInWarnsOnAWrongPasswordAndLoadsTheSavedPlayerOnTheRightOne()
        {
            using (new GameRun())
            {
                Player.StartToLoginScreen();
                Player.Register("alice", "secret12");
                int userId = User.Me.UserID;

                Assert.True(Player.StartToLoginScreen(), "second start");
                Tap("UIRoot/LoginButtons/NormalLoginButton");
                GameHost.Type(GameHost.Get("UIRoot/NormalLoginPage/UserName"), "alice");
                GameHost.Type(GameHost.Get("UIRoot/NormalLoginPage/Password"), "wrong-password");
                Tap("UIRoot/NormalLoginPage/SubmitButton");
                // A wrong password leaves the login page open with a warning and hasLogin false.
                // Retyping only the password is enough for the second try, because the name is
                // still in its field.
                Assert.Equal("用户名或密码错误", Label("UIRoot/NormalLoginPage/WarningLabel"));
                Assert.True(GameHost.IsShown("UIRoot/NormalLoginPage"));
                Assert.False(UserManager.SharedInstance.hasLogin);

                GameHost.Type(GameHost.Get("UIRoot/NormalLoginPage/Password"), "secret12");
                Tap("UIRoot/NormalLoginPage/SubmitButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, Player.FrameBudget), "main menu");
                Assert.Equal(userId, User.Me.UserID);
                Assert.Equal("alice", User.Me.UserName);
                Assert.True(ServerDataManager.SharedInstance.IsGameDataLoaded);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void QuickLoginAndSdkLoginMakeTheirAccountsAndReachTheMainMenu()
        {
            using (new GameRun())
            {
                Player.StartToLoginScreen();
                Tap("UIRoot/LoginButtons/QuickLoginButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, Player.FrameBudget), "quick login");
                // Quick login names the Kii account after the device's unique identifier.
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, KiiUser.CurrentUser.Username);

                // The Mi channel's build: the SDK signs in when the update check is done.
                GameHost.Start();
                // This wait is not asserted. If the login UI never appears, the test fails at the
                // enter-game button check below instead. IsMiLogin is set only after the login UI
                // object exists.
                GameHost.RunUntil(delegate { return GameHost.Find("UIRoot/LoginUIManager") != null; }, Player.FrameBudget);
                SDKMessageManager.SharedInstance.IsMiLogin = true;
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/LoginButtons/AndroidLoginButton"); }, Player.FrameBudget), "enter-game button");
                Tap("UIRoot/LoginButtons/AndroidLoginButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, Player.FrameBudget), "SDK login");
                Assert.Equal(SDKMessageManager.SharedInstance.AndroidUsername, KiiUser.CurrentUser.Username);
                // The SDK account's username comes from SDKMessageManager.AndroidUsername and
                // starts with "mi".
                Assert.StartsWith("mi", KiiUser.CurrentUser.Username);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void WhatThePlayerHasIsSavedAndSeenByTheNextStart()
        {
            using (new GameRun())
            {
                // Diamonds(60) is the past passed in, so this player is saved with exactly 60
                // diamonds before the second start reads them back.
                ReturningPlayer.Register("alice", null, Diamonds(60));

                Assert.True(Player.StartToLoginScreen(), "second start");
                Tap("UIRoot/LoginButtons/NormalLoginButton");
                // The login page offers the last account's name as a button, so logging in again
                // takes one tap with no typing.
                Assert.Equal("alice", Label("UIRoot/NormalLoginPage/LastLogin/LastLoginButton/Label"));
                Tap("UIRoot/NormalLoginPage/LastLogin/LastLoginButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, Player.FrameBudget), "main menu");
                Assert.Equal(60d, User.Me.CurrentDiamond);
                // Line picks the trimmed "currentDiamond:" line out of the UserInfo screen's
                // description, so the shown text must match the saved 60.
                Assert.Equal("currentDiamond: 60", Line("UIRoot/UserInfo", "currentDiamond"));
                // The name tutorial is marked finished, so the opening is not played again and the
                // main menu's user info button shows.
                Assert.Contains("Name", TutorialManager.SharedInstance.FinishedTutorialTags);
                Assert.True(GameHost.IsShown("UIRoot/MainMenuUI/UserInfoButton"), "no opening again");
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void NameEntryRefusesAForbiddenNameTakesARandomOneAndARenameCostsDiamonds()
        {
            using (new GameRun())
            {
                Player.StartToLoginScreen();
                Player.Register("alice", "secret12");
                Assert.True(ToNameEntry(), "name entry");
                GameObject entry = GameHost.Get(NameInput);
                // The forbidden name is submitted by sending OnSubmit to the window rather than by
                // tapping. Ten frames let the short message appear, and the window stays open.
                GameHost.Type(GameHost.Get(NameInput + "/inputField"), "GM大人");
                entry.SendMessage("OnSubmit");
                GameHost.Step(10);
                Assert.Equal("您输入的名字包含非法或敏感字符", Label("UIRoot/ShortMessage(Clone)/content"));
                Assert.True(GameHost.IsShown(NameInput));

                entry.SendMessage("RandomName");
                // RandomName fills the input field; the name is read back from its UIInput so it
                // can be compared with the saved user name.
                string name = GameHost.Get(NameInput + "/inputField").GetComponent<UIInput>().value;
                Assert.NotEmpty(name);
                entry.SendMessage("OnSubmit");
                // The window hides only once the server accepts the name, and this waits up to 100
                // frames for that.
                Assert.True(GameHost.RunUntil(delegate { return !GameHost.IsShown(NameInput); }, 100), "name taken");
                Assert.Equal(name, User.Me.UserName);

                // Bob tries to take alice's random name. The refusal leaves his 60 diamonds alone,
                // and the free name "Alicia" costs exactly ChangeNameCost and also becomes the Kii
                // display name.
                ReturningPlayer.LogIn("bob", null, Diamonds(60));
                Tap("UIRoot/MainMenuUI/UserInfoButton");
                Tap("UIRoot/SettingPage/ChangeNameButton");
                GameHost.Type(GameHost.Get("UIRoot/SettingPage/ChangeNameBg/NewNameInput"), name);
                Tap("UIRoot/SettingPage/ChangeNameBg/SwapButton");
                Assert.Equal("该昵称已存在", Label("UIRoot/NormalMessage(Clone)/content"));
                Assert.Equal(60d, User.Me.CurrentDiamond);
                GameHost.Type(GameHost.Get("UIRoot/SettingPage/ChangeNameBg/NewNameInput"), "Alicia");
                Tap("UIRoot/SettingPage/ChangeNameBg/SwapButton");
                Assert.Equal("Alicia", User.Me.UserName);
                Assert.Equal(60d - SettingManager.SharedInstance.ChangeNameCost, User.Me.CurrentDiamond);
                Assert.Equal("Alicia", KiiUser.CurrentUser.Displayname);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void FocusRefreshesServerTimeAndAnAwayNetworkShowsTheOfflinePageAndTheReloadMessage()
        {
            using (new GameRun())
            {
                Player.StartToLoginScreen();
                Player.Register("alice", "secret12");
                Player.StartToLoginScreen();
                Tap("UIRoot/LoginButtons/NormalLoginButton");
                GameHost.Type(GameHost.Get("UIRoot/NormalLoginPage/UserName"), "alice");
                GameHost.Type(GameHost.Get("UIRoot/NormalLoginPage/Password"), "secret12");
                // Submit is tapped before the network goes away, so the login's answer is still on
                // its way when UNITY_OFFLINE is set.
                GameHost.Tap(GameHost.Get("UIRoot/NormalLoginPage/SubmitButton"));
                // The finally block clears UNITY_OFFLINE even when an assertion throws, so later
                // tests in the shared Engine collection do not start offline.
                try
                {
                    // The network goes away while the login's answer is on its way.
                    Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
                    Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/ReloadMessage(Clone)"); }, 150), "reload message");
                    Assert.True(GameHost.IsShown("UIRoot/OffLinePage"), "offline page");
                    Assert.Equal("获取服务器数据失败，请重试！", Label("UIRoot/ReloadMessage(Clone)/content"));
                    // A reload tapped while still offline: the window closes, and comes back when the load fails again.
                    ReloadOfflineAndSeeTheMessageBack();
                    // Retrying while still offline leaves the offline page shown.
                    Tap("UIRoot/OffLinePage/RetryButton");
                    Assert.True(GameHost.IsShown("UIRoot/OffLinePage"), "still offline");
                }
                finally
                {
                    Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
                }
                // With the network back, Retry closes the offline page, and the reload button then
                // loads the data through to the main menu.
                Tap("UIRoot/OffLinePage/RetryButton");
                Assert.False(GameHost.IsShown("UIRoot/OffLinePage"));
                Tap("UIRoot/ReloadMessage(Clone)/reloadButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, Player.FrameBudget), "main menu");
                Assert.Equal("alice", User.Me.UserName);

                // Game time runs ahead of the clock headless; regaining focus takes the server's time again.
                GameHost.Step(3000);
                // After 3000 stepped frames, the game's server time has run more than 30 seconds
                // past the real server time.
                Assert.True(ServerManager.SharedInstance.CurrentServerTime > ServerNow().AddSeconds(30));
                // Focus is lost and then regained. Two frames later the time is back within 5
                // seconds of the real time in either direction, since Duration gives the absolute
                // value.
                HeadlessEngine.SendApplicationFocus(false);
                HeadlessEngine.SendApplicationFocus(true);
                GameHost.Step(2);
                Assert.True((ServerManager.SharedInstance.CurrentServerTime - ServerNow()).Duration() < TimeSpan.FromSeconds(5));
            }
        }

        [Fact]
        public void AMainMenuSaveThatFailsOfflineIsSavedAgainByItsReloadMessageWhichCloses()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("bob");
                // The line-up saves on closing.
                Environment.SetEnvironmentVariable("UNITY_OFFLINE", "1");
                // The same try/finally keeps UNITY_OFFLINE from leaking into other tests.
                try
                {
                    // Opening the line-up and closing it triggers the save that fails while
                    // offline.
                    Tap("UIRoot/MainMenuUI/GroupButton");
                    Tap("UIRoot/FightUI/Game/closeButton");
                    Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/ReloadMessage(Clone)"); }, 150), "reload message");
                    Assert.Equal("同步服务器失败！", Label("UIRoot/ReloadMessage(Clone)/content"));
                    // A reload tapped while still offline: the save fails again and the window comes back.
                    ReloadOfflineAndSeeTheMessageBack();
                    Assert.Equal("同步服务器失败！", Label("UIRoot/ReloadMessage(Clone)/content"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("UNITY_OFFLINE", null);
                }
                // Back online, the reload saves again. The window closes and IsSaving returns to
                // false, which shows that the save finished.
                Tap("UIRoot/ReloadMessage(Clone)/reloadButton");
                Assert.True(GameHost.RunUntil(delegate { return !GameHost.IsShown("UIRoot/ReloadMessage(Clone)"); }, 100), "closed");
                Assert.True(GameHost.RunUntil(delegate { return !ServerDataManager.SharedInstance.IsSaving; }, 100), "saved");
                Assert.False(GameHost.IsShown("UIRoot/ReloadMessage(Clone)"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        /// <summary>
        /// Taps reload while still offline and expects the window to close within 60 frames and
        /// then come back within 150 when the retry fails. Both callers call it only while
        /// UNITY_OFFLINE is set.
        /// </summary>
        private static void ReloadOfflineAndSeeTheMessageBack()
        {
            Tap("UIRoot/ReloadMessage(Clone)/reloadButton");
            Assert.True(GameHost.RunUntil(delegate { return !GameHost.IsShown("UIRoot/ReloadMessage(Clone)"); }, 60), "closed");
            Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/ReloadMessage(Clone)"); }, 150), "back");
        }

        [Fact]
        public void RegisterStopsAtTheFirstFailedCheckAndTheServerRefusesATakenName()
        {
            using (new GameRun())
            {
                Player.StartToLoginScreen();
                Player.Register("alice", "secret12");
                Player.StartToLoginScreen();
                Tap("UIRoot/LoginButtons/NormalLoginButton");
                Tap("UIRoot/NormalLoginPage/RegisterButton");
                // Each row holds the user name, password, confirmation and expected warning. Only
                // the first failed check shows: the first row has an empty name and also a short,
                // mismatched password, yet it gets the name warning. The second row's five-letter
                // password is reported before its mismatch.
                string[][] cases =
                {
                    new[] { "", "short", "other", "请输入用户名" },
                    new[] { "bob", "short", "other", "密码必须大于6位" },
                    new[] { "bob", "secret12", "secret13", "两次输入的密码不一致！" },
                };
                foreach (string[] c in cases)
                {
                    GameHost.Type(GameHost.Get("UIRoot/RegisterPage/UserName"), c[0]);
                    GameHost.Type(GameHost.Get("UIRoot/RegisterPage/Password"), c[1]);
                    GameHost.Type(GameHost.Get("UIRoot/RegisterPage/ConfirmPassword"), c[2]);
                    Tap("UIRoot/RegisterPage/SubmitButton");
                    Assert.Equal(c[3], Label("UIRoot/RegisterPage/WarningLabel"));
                }
                // None of the refused attempts made an account, so the id is still 0.
                Assert.Equal(0, User.Me.UserID);

                // The name alice was registered above, so the server refuses it with a message.
                // After the message is confirmed, the player is still not logged in.
                GameHost.Type(GameHost.Get("UIRoot/RegisterPage/UserName"), "alice");
                GameHost.Type(GameHost.Get("UIRoot/RegisterPage/Password"), "secret99");
                GameHost.Type(GameHost.Get("UIRoot/RegisterPage/ConfirmPassword"), "secret99");
                Tap("UIRoot/RegisterPage/SubmitButton");
                Assert.Equal("该用户名已被注册", Label("UIRoot/NormalMessage(Clone)/content"));
                Tap("UIRoot/NormalMessage(Clone)/confirmButton");
                Assert.True(GameHost.RunUntil(delegate { return !GameHost.IsShown("UIRoot/NormalMessage(Clone)"); }, 100), "message closed");
                Assert.Equal(0, User.Me.UserID);
                Assert.False(UserManager.SharedInstance.hasLogin);
            }
        }

        [Fact]
        public void RenameRefusesEachBadNameAndTooFewDiamondsWithoutCharging()
        {
            using (new GameRun())
            {
                // The player starts one diamond short of a rename, so only the last case reaches
                // the diamond check.
                ReturningPlayer.LogIn("bob", null, Diamonds(SettingManager.SharedInstance.ChangeNameCost - 1));
                Tap("UIRoot/MainMenuUI/UserInfoButton");
                Tap("UIRoot/SettingPage/ChangeNameButton");
                // The rows are an empty name, a forbidden word, a space, eleven letters over the
                // length limit, and a valid name that fails only on diamonds.
                string[][] cases =
                {
                    new[] { "", "请输入你的名字！" },
                    new[] { "GM大人", "您输入的名字包含敏感或非法字符" },
                    new[] { "bo b", "您输入的名字包含敏感或非法字符" },
                    new[] { "abcdefghijk", "超过长度限制" },
                    new[] { "Bobby", "钻石不足" },
                };
                foreach (string[] c in cases)
                {
                    GameHost.Type(GameHost.Get("UIRoot/SettingPage/ChangeNameBg/NewNameInput"), c[0]);
                    Tap("UIRoot/SettingPage/ChangeNameBg/SwapButton");
                    Assert.Equal(c[1], Label("UIRoot/ShortMessage(Clone)/content"));
                    // No waiting window appears after any refusal, so none of these cases sends a
                    // request.
                    Assert.False(GameHost.IsShown("UIRoot/WaitingResponce(Clone)"), "waiting after " + c[1]);
                }
                Assert.Equal("bob", User.Me.UserName);
                // Every refusal left the name and the diamonds unchanged.
                Assert.Equal(SettingManager.SharedInstance.ChangeNameCost - 1d, User.Me.CurrentDiamond);
            }
        }

        // The player's past: the given diamonds.
        private static Action Diamonds(double diamonds)
        {
            // Adds the difference, so the balance becomes the given value whatever it was before:
            // with 10 diamonds and a target of 60, it calls AddDiamond(50).
            return delegate { User.Me.AddDiamond(diamonds - User.Me.CurrentDiamond); };
        }

        private static DateTime ServerNow()
        {
            // Gives the current UTC time in Unix milliseconds as a string through
            // TimeHelper.GetDateTime, so the result can be compared with CurrentServerTime.
            return TimeHelper.GetDateTime(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
        }

        // Taps through the opening's dialogs (a tap reaches DialogControl.ClickEvent) until the name entry shows.
        private static bool ToNameEntry()
        {
            // While a dialog exists, ClickEvent is sent only on frames that are multiples of 10,
            // such as 10, 20 and 30. The method returns the result of RunUntil, which ends when
            // the name entry shows or when Player.FrameBudget runs out.
            return GameHost.RunUntil(delegate
            {
                GameObject dialog = GameHost.Find("DialogControl(Clone)");
                if (dialog != null && Time.frameCount % 10 == 0)
                {
                    dialog.SendMessage("ClickEvent");
                }
                return GameHost.IsShown(NameInput);
            }, Player.FrameBudget);
        }

        // The line of a screen's description that starts with the widget's name.
        private static string Line(string screen, string widget)
        {
            // Splits the screen's description into lines and returns the first trimmed line that
            // starts with the widget's name and a colon, or null if there is none.
            foreach (string line in GameHost.Describe(GameHost.Get(screen)).Split('\n'))
            {
                if (line.Trim().StartsWith(widget + ":"))
                {
                    return line.Trim();
                }
            }
            return null;
        }
    }
}
