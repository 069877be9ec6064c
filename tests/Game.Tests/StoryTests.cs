// The story: a new account's opening (movie, scripted scene, name entry), the guide level with its tutorial
// and rescue scene, and the zodiac choice back at the main menu, each handing on to the next; the name entry's
// refusals.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Both test classes share the "Engine" collection, so xUnit runs them one at a time rather
    /// than in parallel, since they all use the same static game state (User.Me and the
    /// SharedInstance managers).
    /// </summary>
    [Collection("Engine")]
    public class StoryTests
    {
        [Fact]
        public void OpeningPlaysThroughTheGuideLevelBackToTheMainMenu()
        {
            // The run is disposed when the block exits, including when an assert fails, so each
            // test starts from its own fresh run.
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen(), "login screen");
                Assert.True(Player.Register("tester", "secret12"), "main menu");
                Assert.True(Player.PlayOpening(), "opening played");

                Assert.Equal("NewMainMenu", Application.loadedLevelName);
                // The name typed at the opening's name entry replaces the registration name, so
                // the user name is no longer "tester".
                Assert.NotEqual("tester", User.Me.UserName);
                Assert.True(HeroManager.SharedInstance.GetHeroInfoByID(2).IsUnlocked, "rescued hero");
                Assert.Equal(1, User.Me.ZodiacID);
                Assert.Equal(GeneralSettings.IniGold, User.Me.CurrentGold);
                Assert.Equal(GeneralSettings.PresentSoulStoneNumber, User.Me.GetSoulStoneNumberByHeroID(GeneralSettings.AllStarPresentInfo[1]));
                // Assert.Equal on arrays also checks order, so the three tutorials must be
                // recorded as finished in exactly this sequence.
                Assert.Equal(new[] { "Name", "FirstBattle", "Zodiac" }, TutorialManager.SharedInstance.FinishedTutorialTags);
                // The next guide (to the first stage) is up.
                Assert.Equal("Stage1", TutorialManager.SharedInstance.CurrentTutorial[1].Tag);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void NameEntryRefusesBadNamesAndStaysOpen()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen() && Player.Register("tester", "secret12"), "main menu");
                // RunUntil advances frames until the condition holds and reports false if
                // Player.FrameBudget runs out first.
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "TutorialScene"; }, Player.FrameBudget), "opening");
                Assert.True(Player.TouchUntil(delegate { return GameHost.IsShown("inputUI(Clone)"); }), "name entry");
                // The field is looked up once and reused for every case because a refused name
                // leaves the panel open.
                GameObject field = GameHost.Get("inputUI(Clone)").GetComponentInChildren<UIInput>().gameObject;
                // Each case pairs the typed text with the exact refusal message: an empty name,
                // eleven letters, a name with a space, and a name containing a forbidden word.
                string[][] cases =
                {
                    new[] { "", "名字不能为空" },
                    new[] { "abcdefghijk", "名字长度超过限制" },
                    new[] { "bo b", "不能包含特殊字符" },
                    new[] { "GM大人", "您输入的名字包含非法或敏感字符" },
                };
                foreach (string[] c in cases)
                {
                    GameHost.Type(field, c[0]);
                    Ui.Tap("inputUI(Clone)/SubmitButton");
                    Assert.Equal(c[1], Ui.Label("UIRoot/ShortMessage(Clone)/content"));
                    Assert.True(GameHost.IsShown("inputUI(Clone)"), "still open after " + c[1]);
                }
                // None of the refusals changed the stored name.
                Assert.Equal("tester", User.Me.UserName);

                // Ten letters are accepted while eleven were refused, so the length limit falls
                // between the two.
                GameHost.Type(field, "abcdefghij");
                Ui.Tap("inputUI(Clone)/SubmitButton");
                Assert.Equal("abcdefghij", User.Me.UserName);
                Assert.False(GameHost.IsShown("inputUI(Clone)"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
