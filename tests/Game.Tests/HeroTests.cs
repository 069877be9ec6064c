// Heroes, team, pets and artifacts: a player past the tutorials opens each page from the main menu by tapping
// and acts there as a user would.
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class HeroTests
    {
        // Every tutorial a player has done by the time these pages matter (sequence 1..8 and the feature ones).
        private static readonly string[] DoneTutorials =
        {
            "Name", "FirstBattle", "Zodiac", "Stage1", "Chest", "FightList", "Stage2", "ThirdBattle",
            "Hero", "Equipment", "EndlessMode", "Rank", "Task", "Enhance", "Pet", "Store", "RankUp", "Artifact",
        };

        // A new account that has done the tutorials and holds what earn() gave it: saved by the game, then a new
        // start logs in to it and waits for the main menu.
        private static void LogInSeasonedPlayer(Action earn)
        {
            Assert.True(Player.StartToLoginScreen(), "login screen");
            Assert.True(Player.Register("tester", "secret12"), "main menu");
            TutorialManager.SharedInstance.FinishedTutorialTags.AddRange(DoneTutorials);
            TutorialManager.SharedInstance.SetCurrentSequenceTutorialID(8);
            User.Me.AddExp(5000);
            earn();
            bool saved = false;
            ServerDataManager.SharedInstance.SaveGameData(delegate { saved = true; }, null);
            Assert.True(GameHost.RunUntil(delegate { return saved; }, Player.FrameBudget), "saved");
            Assert.True(Player.StartToLoginScreen(), "login screen again");
            Assert.True(Player.LogIn("tester", "secret12"), "main menu again");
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

        [Fact]
        public void HeroScreenUnlocksEvolvesLevelsUpAndEquips()
        {
            using (new GameRun())
            {
                LogInSeasonedPlayer(delegate
                {
                    User.Me.AddGold(1000);
                    User.Me.AddSoulStone(2, 40);
                    User.Me.AddNewEquipment(EquipmentManager.SharedInstance.GetEquipmentInfoByID(5).Copy());
                });
                HeroInfo priest = HeroManager.SharedInstance.AllHeroInfo[2];
                double price = priest.CurrentLevelUpPrice;

                Tap("UIRoot/MainMenuUI/HeroesButton");
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead2");
                Assert.Equal(priest.HeroName, Label("UIRoot/HeroInfoUIManager/HeroInfoUI/nameLabel"));
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/unlockAndEvoButton");
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/unlockAndEvoButton");
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/levelUpButton");
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/quickEquipButton");

                Assert.True(priest.IsUnlocked);
                Assert.Equal(2, priest.HeroRank);
                Assert.Equal(2, priest.HeroLevel);
                Assert.Equal(0, User.Me.GetSoulStoneNumberByHeroID(2));
                Assert.Equal(1000 - price, User.Me.CurrentGold);
                Assert.NotNull(priest.CurrentArmour);
                Assert.Equal("2", Label("UIRoot/HeroInfoUIManager/HeroInfoUI/levelLabel"));

                // Too few stones for the warrior: the guide tells where they drop.
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead3");
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/unlockAndEvoButton");
                Assert.False(HeroManager.SharedInstance.AllHeroInfo[3].IsUnlocked);
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/soulStoneGuiderButton");
                Assert.StartsWith(HeroManager.SharedInstance.AllHeroInfo[3].HeroName, Label("UIRoot/HeroInfoUIManager/HeroInfoUI/soulStoneGuiderPage/stoneName"));
                Assert.Contains("第" + StageManager.SharedInstance.GetStoneDropStageID(3) + "关", Label("UIRoot/HeroInfoUIManager/HeroInfoUI/soulStoneGuiderPage/dropPlace1"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
