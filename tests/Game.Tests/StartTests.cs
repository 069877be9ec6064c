// The start: the game goes from its first scene to the login screen, and a new account reaches the main menu.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void NewAccountReachesTheMainMenu()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen(), "login screen");
                Assert.True(Player.Register("tester", "secret12"), "main menu");

                Assert.Equal("tester", User.Me.UserName);
                Assert.Equal(1, User.Me.CurrentLevel);
                Assert.Equal(0d, User.Me.CurrentGold);
                Assert.Equal(0d, User.Me.CurrentDiamond);
                Assert.Equal(GeneralSettings.IniMedal, User.Me.CurrentMedal);
                Assert.True(User.Me.CurrentMedal > 0);
                Assert.Equal(new[] { 0, 1 }, HeroManager.SharedInstance.CurrentFightIDArray);
                Assert.True(ServerDataManager.SharedInstance.IsGameDataLoaded);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
