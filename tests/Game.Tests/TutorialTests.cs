// Tutorials: a feature tutorial's steps are shown in order over the main menu, each tap on what it points at
// acts and moves it on, and the tutorial is saved as done.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class TutorialTests
    {
        [Fact]
        public void StoreTutorialLeadsIntoTheStoreAndIsSavedAsDone()
        {
            using (new GameRun())
            {
                // A player past the story and the earlier feature tutorials, at stage 25, logs in again.
                ReturningPlayer.LogIn("learner", "Hero,Equipment,EndlessMode,Rank,Task", delegate
                {
                    StageManager.SharedInstance.SetCurrentStage(25);
                });
                GameHost.Step(3);

                // Step 1 points at the store button; its tap opens the store.
                Assert.Equal("商店里有好东西", GameHost.Get("UIGuider(Clone)").GetComponentInChildren<UILabel>().text);
                Assert.True(GameHost.IsShown("UIGuider(Clone)/pointer(Clone)"));
                GameHost.Tap(GameHost.Get("UIGuider(Clone)/StoreButton"));
                GameHost.Step(3);
                Assert.True(GameHost.IsShown("UIRoot/StoreUIManager"), "store");

                // Step 2 points at the store's close button; its tap ends the tutorial.
                Assert.Equal("用钻石可以购买装备和魂石", GameHost.Get("UIGuider(Clone)").GetComponentInChildren<UILabel>().text);
                GameHost.Tap(GameHost.Get("UIGuider(Clone)/CloseButton"));
                GameHost.Step(3);
                Assert.False(GameHost.IsShown("UIGuider(Clone)"));
                Assert.False(TutorialManager.SharedInstance.IsInTutorialState);

                // Done for good: the next start shows no tutorial.
                ReturningPlayer.LogInAgain("learner");
                GameHost.Step(3);
                Assert.Contains("Store", TutorialManager.SharedInstance.FinishedTutorialTags);
                Assert.Null(GameHost.Find("UIGuider(Clone)"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
