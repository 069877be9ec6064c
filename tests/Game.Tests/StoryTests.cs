// The story: a new account's opening (movie, scripted scene, dialogs, name entry) hands on to the guide level.
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class StoryTests
    {
        // The user touches the screen now and then (each touch moves a dialog on) until the condition holds.
        internal static bool TouchUntil(Func<bool> done, int touches)
        {
            for (int i = 0; i < touches; i++)
            {
                if (GameHost.RunUntil(done, 15))
                {
                    return true;
                }
                HeadlessEngine.TouchScreen(Vector2.zero);
            }
            return done();
        }

        [Fact]
        public void TheOpeningEntersTheNameAndGoesToTheGuideLevel()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen(), "login screen");
                Assert.True(Player.Register("tester", "secret12"), "main menu");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "TutorialScene"; }, 300), "opening scene");

                Assert.True(TouchUntil(delegate { return GameHost.IsShown("inputUI(Clone)"); }, 100), "name entry");
                GameHost.Tap(GameHost.Get("inputUI(Clone)/RandomButton"));
                string name = GameHost.Get("inputUI(Clone)").GetComponentInChildren<UIInput>().value;
                Assert.False(string.IsNullOrEmpty(name));
                GameHost.Tap(GameHost.Get("inputUI(Clone)/SubmitButton"));

                Assert.True(TouchUntil(delegate { return Application.loadedLevelName == "LevelModeScene"; }, 100), "guide level");
                Assert.Equal(name, User.Me.UserName);
                Assert.Equal(-1, LevelModeResourceManager.levelID);
                Assert.Contains("Name", TutorialManager.SharedInstance.FinishedTutorialTags);
                Assert.Equal(1, TutorialManager.SharedInstance.CurrentSequenceTutorialID);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
