// Tutorials: a tutorial's steps are shown in order over the page, each tap on what it points at acts and moves it
// on, and the tutorial is saved as done (a feature tutorial; the first stage's guide from the opening through the
// stage; the sequence tutorials after the first stage; the second stage's pointers; the tenth stage's story and the
// way back to the menu).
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

        [Fact]
        public void FirstStageGuideLeadsFromTheOpeningThroughTheStageBackToTheMenuAndIsSavedAsDone()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen() && Player.Register("novice", ReturningPlayer.Password), "main menu");
                Assert.True(Player.PlayOpening(), "opening played");
                TutorialManager tutorials = TutorialManager.SharedInstance;

                // The map, the forest, the first stage, the team's power, the start.
                Step("Stage1", 1, "UIGuider(Clone)/NormalModeButton");
                Step("Stage1", 2, "UIGuider(Clone)/Level1");
                Step("Stage1", 3, "UIGuider(Clone)/Stage1");
                Step("Stage1", 4, "UIGuider(Clone)/teamPower");
                Step("Stage1", 5, "UIGuider(Clone)/startButton");
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, Player.FrameBudget), "stage 1 started");
                Assert.Equal(1, LevelModeResourceManager.levelID);

                // Her pick-up collider meets the egg the layout's egg layer lays (brought near her: there is no ground
                // to run on): the third hero (an active skill) joins.
                Transform princess = Princess.SharedInstance.transform;
                GameHost.Get("HeroEggCreater(Clone)").transform.position = princess.position + new Vector3(5, 0, 0);
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("HeroEgg(Clone)") != null; }, 30), "an egg");
                GameHost.Get("HeroEgg(Clone)").SendMessage("OnTriggerEnter", GameHost.Get(GameHost.PathOf(princess.gameObject) + "/CoinCollector").GetComponent<Collider>());

                // A hero's skill is ready: the game stops and the hint is shown; the tap on the head uses the skill.
                Assert.True(GameHost.RunUntil(delegate { return Time.timeScale == 0f; }, Player.FrameBudget), "skill hint");
                Assert.Equal("英雄的技能准备好了 点击头像释放技能", Ui.Label("UIGuider(Clone)/BottomLeftAnchor/guiderSprite(Clone)/textBg/Label"));
                Assert.Equal(7, tutorials.NextStepID);
                GameObject head = GameObject.Find("Heads/HeroHead2");
                Assert.True(head.GetComponent<Collider>().enabled, "head takes a touch");
                head.SendMessage("OnPress", true);
                head.SendMessage("OnPress", false);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(head.GetComponent<Collider>().enabled, "skill used, cooling down");

                // The level's end: victory, and the end screen's way back to the menu.
                GameHost.Get("LevelEndTrigger(Clone)").SendMessage("OnTriggerEnter", Princess.SharedInstance.GetComponent<CharacterController>());
                Step("Stage1", 7, "UIGuider(Clone)/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, Player.FrameBudget), "main menu");
                Assert.Contains("Stage1", tutorials.FinishedTutorialTags);
                Assert.Equal("Chest", tutorials.CurrentTutorial[1].Tag);
                Assert.True(StageManager.SharedInstance.AllStages[1].CurrentStar > 0, "stage 1 passed");
                Assert.Empty(HeadlessEngine.Errors);

                // Saved: the next start has it done and the chest's guide next.
                ReturningPlayer.LogInAgain("novice");
                Assert.Equal(new[] { "Name", "FirstBattle", "Zodiac", "Stage1" }, TutorialManager.SharedInstance.FinishedTutorialTags);
                Assert.Equal("Chest", TutorialManager.SharedInstance.CurrentTutorial[1].Tag);
            }
        }

        [Fact]
        public void SequenceTutorialsAfterTheFirstStageAreTappedThroughInOrderAndSavedAsDone()
        {
            using (new GameRun())
            {
                // A player back from the first stage (its guide done) logs in: the chest's guide starts.
                ReturningPlayer.LogIn("pupil", null, delegate
                {
                    TutorialManager.SharedInstance.ResolveFinishSequenceData("Name,FirstBattle,Zodiac,Stage1");
                    TutorialManager.SharedInstance.SetCurrentSequenceTutorialID(4);
                    StageManager.SharedInstance.PassStage(1, 3);
                });
                TutorialManager tutorials = TutorialManager.SharedInstance;

                // Chest: the wish well, its free gold chest, the new hero shown, the well closed.
                Step("Chest", 1, "UIGuider(Clone)/ChestButton");
                Assert.True(GameHost.IsShown("UIRoot/TreasureBoxUI"), "wish well");
                Step("Chest", 2, "UIGuider(Clone)/GoldOnce");
                Step("Chest", 3, "UIGuider(Clone)/Mask");
                Step("Chest", 4, "UIGuider(Clone)/closeButton");
                Assert.True(HeroManager.SharedInstance.AllHeroInfo[3].IsUnlocked, "new hero");
                Assert.False(GameHost.IsShown("UIRoot/TreasureBoxUI"), "wish well closed");
                Assert.Contains("Chest", tutorials.FinishedTutorialTags);

                // FightList: the line-up; the new hero held and dragged a card to the front (the step has no button,
                // only its text); the team's power pointed at; the line-up closed (and so saved).
                Step("FightList", 1, "UIGuider(Clone)/GroupButton");
                Assert.True(GameHost.IsShown("UIRoot/FightUI"), "line-up");
                Assert.Equal("把新伙伴加入队伍", Ui.Label("UIGuider(Clone)/BottomLeftAnchor/guiderSprite(Clone)/textBg/Label"));
                GameObject card = GameHost.Get("UIRoot/FightUI/heropanel/herolist/h2");
                Vector3 start = GameHost.Get("UIRoot/UICamera").GetComponent<Camera>().WorldToScreenPoint(card.transform.position);
                HeadlessEngine.MousePosition = start;
                card.SendMessage("OnPress", true);
                GameHost.Step(15);
                HeadlessEngine.MousePosition = start + new Vector3(200f, 0f, 0f);
                GameHost.Step(5);
                card.SendMessage("OnPress", false);
                Step("FightList", 3, "UIGuider(Clone)/Totalcapa");
                Assert.Contains("FightList", tutorials.FinishedTutorialTags);
                Ui.Tap("UIRoot/FightUI/Game/closeButton");
                Assert.Equal(new[] { 0, 3, 1 }, HeroManager.SharedInstance.CurrentFightIDArray);

                // Stage2: the map; the second stage is played; its end screen's way back to the menu.
                Step("Stage2", 1, "UIGuider(Clone)/NormalModeButton");
                Assert.True(GameHost.IsShown("UIRoot/BigMapUI"), "map");
                Press(GameHost.Get("UIRoot/BigMapUI/Level1"));
                Ui.Tap("BigMapUI/StageList/List/BetterGrid/Stage2");
                Ui.Tap("BigMapUI/BeforeStartPage/startButton");
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, Player.FrameBudget), "stage 2 started");
                Assert.Equal(2, LevelModeResourceManager.levelID);
                GameHost.Get("LevelEndTrigger(Clone)").SendMessage("OnTriggerEnter", Princess.SharedInstance.GetComponent<CharacterController>());
                Step("Stage2", 2, "UIGuider(Clone)/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, Player.FrameBudget), "main menu");
                Assert.False(tutorials.IsInTutorialState);
                Assert.Empty(HeadlessEngine.Errors);

                // Saved: the next start has the three done and the sequence at the second stage's guide.
                ReturningPlayer.LogInAgain("pupil");
                Assert.Equal(new[] { "Name", "FirstBattle", "Zodiac", "Stage1", "Chest", "FightList", "Stage2" }, tutorials.FinishedTutorialTags);
                Assert.Equal(7, tutorials.CurrentSequenceTutorialID);
                Assert.True(HeroManager.SharedInstance.AllHeroInfo[3].IsUnlocked, "new hero kept");
                Assert.Equal(new[] { 0, 3, 1 }, HeroManager.SharedInstance.CurrentFightIDArray);
            }
        }

        [Fact]
        public void StageTwoPointersShowTheWayWhileNoGuideRuns()
        {
            using (new GameRun())
            {
                // Past the opening's guides with only the first stage passed: the pointers lead to the second.
                ReturningPlayer.LogIn("pupil", null, delegate { StageManager.SharedInstance.PassStage(1, 3); });
                Assert.Equal(2, StageManager.SharedInstance.CurrentStage);
                Assert.True(GameHost.IsShown("MainMenuUI/NormalModeButton/Stage2_PointerInMainMenu"), "main menu");
                Ui.Tap("UIRoot/MainMenuUI/NormalModeButton");
                Assert.True(GameHost.IsShown("BigMapUI/Level1/Stage2_PointerInBigMap"), "map");
                Press(GameHost.Get("UIRoot/BigMapUI/Level1"));
                Assert.True(GameHost.IsShown("BetterGrid/Stage2/Stage2_PointerInStageSelect"), "stage list");
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void TenthStagesStoryPlaysToItsEndAndTheBackToMenuGuideLeadsHome()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("third", null, delegate
                {
                    TutorialManager.SharedInstance.ResolveFinishSequenceData("Name,FirstBattle,Zodiac,Stage1,Chest,FightList,Stage2,Hero,Equipment");
                    TutorialManager.SharedInstance.SetCurrentSequenceTutorialID(8);
                    for (int i = 1; i <= 9; i++)
                    {
                        StageManager.SharedInstance.PassStage(i, 3);
                    }
                });
                Ui.Tap("UIRoot/MainMenuUI/NormalModeButton");
                StageInfo stage = StageManager.SharedInstance.AllStages[10];
                Press(GameHost.Get("UIRoot/BigMapUI/Level" + stage.BelongedThemeID));
                Ui.Tap("BigMapUI/StageList/List/BetterGrid/Stage" + stage.StageIDInLevel);
                Ui.Tap("BigMapUI/BeforeStartPage/startButton");
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "LevelModeScene" && GameStateManager.gameStarted; }, 3000), "run started");
                Assert.Equal(10, LevelModeResourceManager.levelID);

                // The princess reaches the story's zone; touches move its dialogs on to the quick victory.
                GameHost.Get("Tutorials3/ThirdBattle").SendMessage("OnTriggerEnter", Princess.SharedInstance.GetComponent<Collider>());
                Assert.True(Player.TouchUntil(delegate { return TutorialManager.SharedInstance.FinishedTutorialTags.Contains("ThirdBattle"); }), "story done");
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Find("UIGuider(Clone)/BackToMenuButton") != null; }, 3000), "back to menu guide");
                Assert.Equal("BackToMenu", TutorialManager.SharedInstance.CurrentTutorial[1].Tag);
                Press(GameHost.Get("UIGuider(Clone)/BackToMenuButton"));
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "NewMainMenu" && Player.InMainMenu; }, Player.FrameBudget), "main menu");

                ReturningPlayer.LogInAgain("third");
                Assert.Contains("ThirdBattle", TutorialManager.SharedInstance.FinishedTutorialTags);
                Assert.Contains("BackToMenu", TutorialManager.SharedInstance.FinishedTutorialTags);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // The guide's step of a tutorial is shown over the page; a tap (as NGUI delivers it) on what it points at.
        private static void Step(string tag, int step, string widget)
        {
            Assert.True(GameHost.RunUntil(delegate { return GameHost.Find(widget) != null; }, 300), tag + " step " + step + " shown");
            TutorialManager tutorials = TutorialManager.SharedInstance;
            Assert.Equal(tag, tutorials.CurrentTutorial[1].Tag);
            Assert.Equal(step + 1, tutorials.NextStepID);
            Press(GameHost.Get(widget));
        }

        // A tap as NGUI delivers it: down, up, then the click.
        private static void Press(GameObject widget)
        {
            widget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            widget.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            Ui.Tap(widget);
        }
    }
}
