// The story: a new account's opening (movie, scripted scene, name entry), the guide level with its tutorial
// and rescue scene, and the zodiac choice back at the main menu, each handing on to the next.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class StoryTests
    {
        [Fact]
        public void OpeningPlaysThroughTheGuideLevelBackToTheMainMenu()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen(), "login screen");
                Assert.True(Player.Register("tester", "secret12"), "main menu");
                Assert.True(Player.PlayOpening(), "opening played");

                Assert.Equal("NewMainMenu", Application.loadedLevelName);
                Assert.NotEqual("tester", User.Me.UserName);
                Assert.True(HeroManager.SharedInstance.GetHeroInfoByID(2).IsUnlocked, "rescued hero");
                Assert.Equal(1, User.Me.ZodiacID);
                Assert.Equal(GeneralSettings.IniGold, User.Me.CurrentGold);
                Assert.Equal(GeneralSettings.PresentSoulStoneNumber, User.Me.GetSoulStoneNumberByHeroID(GeneralSettings.AllStarPresentInfo[1]));
                Assert.Equal(new[] { "Name", "FirstBattle", "Zodiac" }, TutorialManager.SharedInstance.FinishedTutorialTags);
                // The next guide (to the first stage) is up.
                Assert.Equal("Stage1", TutorialManager.SharedInstance.CurrentTutorial[1].Tag);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
