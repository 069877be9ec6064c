// The start: the game goes from its first scene to the login screen, and a new account reaches the main menu.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other. These tests need
    /// that because they share static state such as GameHost, Player and HeadlessEngine.Errors.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void TheSplashLiftsItsVignetteAndGoesOnToTheLoginScreen()
        {
            using (new GameRun())
            {
                GameHost.Start();
                // RunUntil reports whether its predicate became true within the bound given as the
                // second argument. The splash camera has to exist before its vignette component
                // can be fetched.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("SplashCamera") != null; }, 5), "splash");
                CC_FastVignette vignette = GameHost.Get("SplashCamera").GetComponent<CC_FastVignette>();
                // darkest keeps the highest darkness seen on any check while waiting, because the
                // vignette has already faded by the time it is disabled. For example, readings of
                // 40, 20 and then 1 give darkest 40 and a final 1, which passes both checks below.
                float darkest = 0f;
                Assert.True(GameHost.RunUntil(delegate
                {
                    darkest = Mathf.Max(darkest, vignette.darkness);
                    return !vignette.enabled;
                }, 30), "vignette lifted");
                Assert.True(darkest > 30f, "dark at first");
                Assert.True(vignette.darkness < 2f, "then clear");
                Assert.True(GameHost.RunUntil(delegate { return Player.AtLoginScreen; }, Player.FrameBudget), "login screen");
                Assert.Null(GameHost.Find("SplashCamera"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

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
                // This check stops the previous one from passing when IniMedal and the balance are
                // both zero.
                Assert.True(User.Me.CurrentMedal > 0);
                Assert.Equal(new[] { 0, 1 }, HeroManager.SharedInstance.CurrentFightIDArray);
                Assert.True(ServerDataManager.SharedInstance.IsGameDataLoaded);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
