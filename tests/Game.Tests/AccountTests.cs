// Account, login and saved progress: register, log in (name and password, quick, SDK), the name entry, saving,
// and the game's answers to focus and to the network going away.
using System;
using Host;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class AccountTests
    {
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
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, KiiUser.CurrentUser.Username);

                // The Mi channel's build: the SDK signs in when the update check is done.
                GameHost.Start();
                GameHost.RunUntil(delegate { return GameHost.Find("UIRoot/LoginUIManager") != null; }, Player.FrameBudget);
                SDKMessageManager.SharedInstance.IsMiLogin = true;
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/LoginButtons/SDKLoginButton"); }, Player.FrameBudget));
                Tap("UIRoot/LoginButtons/SDKLoginButton");
                Tap("UIRoot/LoginButtons/AndroidLoginButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, Player.FrameBudget), "SDK login");
                Assert.Equal(SDKMessageManager.SharedInstance.AndroidUsername, KiiUser.CurrentUser.Username);
                Assert.StartsWith("mi", KiiUser.CurrentUser.Username);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // Taps through the opening's dialogs (a tap reaches DialogControl.ClickEvent) until the name entry shows.
        private static bool ToNameEntry()
        {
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

        private static void Tap(string path)
        {
            GameHost.Tap(GameHost.Get(path));
            GameHost.Step(10);
        }

        private static string Label(string path)
        {
            return GameHost.Get(path).GetComponent<UILabel>().text;
        }
    }
}
