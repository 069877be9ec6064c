// Heroes, team, pets and artifacts: a player past the tutorials opens each page from the main menu by tapping
// and acts there as a user would.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    [Collection("Engine")]
    public class HeroTests
    {
        // The tutorials after the opening a player has done by the time these pages matter (the feature ones).
        private const string LaterTutorials = "Hero,Equipment,EndlessMode,Rank,Task,Enhance,Pet,Store,RankUp,Artifact";

        // A new account that has done the tutorials and holds what earn() gave it: saved by the game, then a new
        // start logs in to it and waits for the main menu.
        private static void LogInSeasonedPlayer(Action earn)
        {
            ReturningPlayer.LogIn("tester", LaterTutorials, delegate
            {
                // The server's time is in (a first day's quests are drawn then).
                Assert.True(GameHost.RunUntil(delegate { return ServerManager.SharedInstance.TimeDetectionDone; }, Player.FrameBudget), "server time");
                User.Me.AddExp(5000);
                earn();
            });
        }

        // Whether the hero page shows this model (HeroInfoHeroShow made one per hero, and one with the artifact).
        private static bool ShownModel(string name)
        {
            Transform models = GameObject.Find("HeroModelsInHeroInfoUI").transform;
            for (int i = 0; i < models.childCount; i++)
            {
                if (models.GetChild(i).name == name)
                {
                    return models.GetChild(i).gameObject.activeSelf;
                }
            }
            return false;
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
                Assert.True(ShownModel("HeroShow_2"));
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

        [Fact]
        public void LineUpChangesByDragAndByPowerAndIsSaved()
        {
            using (new GameRun())
            {
                LogInSeasonedPlayer(delegate
                {
                    HeroManager.SharedInstance.AllHeroInfo[2].UnlockHero();
                    HeroManager.SharedInstance.AllHeroInfo[3].UnlockHero();
                });
                Assert.Equal(new[] { 0, 1, 2, 3 }, HeroManager.SharedInstance.CurrentFightIDArray);

                // Hold the third card, drag it most of a card towards the front, let go, close.
                Tap("UIRoot/MainMenuUI/GroupButton");
                GameObject card = GameHost.Get("UIRoot/FightUI/heropanel/herolist/h2");
                Vector3 start = GameHost.Get("UIRoot/UICamera").GetComponent<Camera>().WorldToScreenPoint(card.transform.position);
                HeadlessEngine.MousePosition = start;
                card.SendMessage("OnPress", true);
                GameHost.Step(15);
                HeadlessEngine.MousePosition = start + new Vector3(200f, 0f, 0f);
                GameHost.Step(5);
                card.SendMessage("OnPress", false);
                Tap("UIRoot/FightUI/Game/closeButton");
                Assert.Equal(new[] { 0, 2, 1, 3 }, HeroManager.SharedInstance.CurrentFightIDArray);

                // Sort by power: the princess stays first, the others go strongest first.
                Tap("UIRoot/MainMenuUI/GroupButton");
                GameHost.Get("UIRoot/FightUI/Game/OrderButton").SendMessage("OnPress", true);
                Tap("UIRoot/FightUI/Game/closeButton");
                int[] byPower = HeroManager.SharedInstance.CurrentFightIDArray;
                Assert.Equal(0, byPower[0]);
                for (int i = 2; i < byPower.Length; i++)
                {
                    Assert.True(HeroManager.SharedInstance.AllHeroInfo[byPower[i - 1]].CurrentPower >= HeroManager.SharedInstance.AllHeroInfo[byPower[i]].CurrentPower);
                }
                Assert.NotEqual(new[] { 0, 2, 1, 3 }, byPower);

                ReturningPlayer.LogInAgain("tester");
                Assert.Equal(byPower, HeroManager.SharedInstance.CurrentFightIDArray);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // Hours pass while the game runs.
        private static void PassHours(float hours)
        {
            HeadlessEngine.FrameTime = 600f;
            GameHost.Step((int)(hours * 6f) + 1);
            HeadlessEngine.FrameTime = 1f / 30f;
            GameHost.Step(1);
        }

        // Taps the bag of the pet shown, waits for the popup with the find and confirms it.
        private static void OpenBagAndConfirm()
        {
            Tap("UIRoot/PetUIManager/PetInfoUI/FoundUI/Bag");
            Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/PetUIManager/PetFoundSthUI"); }, 100), "found popup");
            Tap("UIRoot/PetUIManager/PetFoundSthUI/confirmButton");
        }

        private static int ItemCount()
        {
            int count = User.Me.AllEquipmentList.Count;
            foreach (int stones in User.Me.SoulStoneList.Values)
            {
                count += stones;
            }
            return count;
        }

        [Fact]
        public void PetsAreBoughtLevelledChosenAndBringWhatTheyFind()
        {
            using (new GameRun())
            {
                LogInSeasonedPlayer(delegate
                {
                    User.Me.AddGold(10000);
                    StageManager.SharedInstance.SetCurrentStage(11);
                    // A day whose quests include the pet quest (one find completes it).
                    while (!TaskManager.SharedInstance.thisDailyTaskInfo.Exists(delegate (DailyTaskInfo quest) { return quest.TaskID == 5; }))
                    {
                        TaskManager.SharedInstance.ReSetDailyTask();
                    }
                });
                PetInfo kitten = PetManager.SharedInstance.AllPetInfo[1];
                PetInfo dragon = PetManager.SharedInstance.AllPetInfo[2];
                Assert.True(kitten.IsPetUnlocked);
                Assert.Equal(1, PetManager.SharedInstance.CurrentSelectPetID);

                // The dragon is open past stage 10: buy it, level it up, take it to battle.
                Tap("UIRoot/MainMenuUI/PetButton");
                Tap("UIRoot/PetUIManager/petHeadParentTransfrom/petHead2");
                Tap("UIRoot/PetUIManager/PetInfoUI/levelUpButton");
                Tap("UIRoot/PetUIManager/PetInfoUI/levelUpButton");
                Tap("UIRoot/PetUIManager/PetInfoUI/selectFightButton");
                Assert.True(dragon.IsPetUnlocked);
                Assert.Equal(2, dragon.PetLevel);
                Assert.Equal(10000 - dragon.PetPurchaseCost - dragon.PetLevelUpBaseCost, User.Me.CurrentGold);
                Assert.Equal(2, PetManager.SharedInstance.CurrentSelectPetID);
                Assert.Equal("2", Label("UIRoot/PetUIManager/PetInfoUI/level"));
                // Kept after a new start.
                ReturningPlayer.LogInAgain("tester");
                kitten = PetManager.SharedInstance.AllPetInfo[1];
                dragon = PetManager.SharedInstance.AllPetInfo[2];
                Assert.Equal(2, dragon.PetLevel);
                Assert.Equal(2, PetManager.SharedInstance.CurrentSelectPetID);
                Tap("UIRoot/MainMenuUI/PetButton");

                // The kitten's two-hour hunt ends: its bag brings one item, and a new hunt starts.
                Tap("UIRoot/PetUIManager/petHeadParentTransfrom/petHead1");
                Assert.False(GameHost.IsShown("UIRoot/PetUIManager/PetInfoUI/FoundUI"));
                PassHours(2f);
                Assert.True(GameHost.IsShown("UIRoot/PetUIManager/PetInfoUI/FoundUI"));
                int items = ItemCount();
                OpenBagAndConfirm();
                Assert.Equal(items + 1, ItemCount());
                Assert.False(kitten.IsAlreadyGathered);

                // Four more hours: both hunts are over; the dragon's bag leaves the kitten's find waiting.
                PassHours(4f);
                Tap("UIRoot/PetUIManager/petHeadParentTransfrom/petHead2");
                OpenBagAndConfirm();
                Assert.Equal(items + 2, ItemCount());
                Assert.False(dragon.IsAlreadyGathered);
                Assert.True(kitten.IsAlreadyGathered);

                // The kitten's finds until one equipment piece comes a second time: each find is one more item.
                Tap("UIRoot/PetUIManager/petHeadParentTransfrom/petHead1");
                List<int> pieces = new List<int>();
                for (int find = 0; find < 40 && pieces.Count == pieces.Distinct().Count(); find++)
                {
                    items = ItemCount();
                    OpenBagAndConfirm();
                    Assert.Equal(items + 1, ItemCount());
                    EquipmentInfo piece = GameHost.Get("UIRoot/PetUIManager/PetFoundSthUI").GetComponent<PetFoundSthUI>().FoundItem as EquipmentInfo;
                    if (piece != null) pieces.Add(piece.EquipmentID);
                    PassHours(2f);
                }
                Assert.NotEqual(pieces.Count, pieces.Distinct().Count());
                // All the finds are kept after a new start.
                items = ItemCount();
                ReturningPlayer.LogInAgain("tester");
                Assert.Equal(items, ItemCount());
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void ArtifactDebrisUnlockAndLevelUpAreKept()
        {
            using (new GameRun())
            {
                LogInSeasonedPlayer(delegate
                {
                    // Debris as rewards bring it.
                    ArtifactManager.SharedInstance.GetArtifactInfoByID(2).AddPieces(80);
                });
                ArtifactInfo sceptre = ArtifactManager.SharedInstance.GetArtifactInfoByID(2);
                int toUnlock = sceptre.CreateDebrisNeeded;

                // The mage's artifact slot shows the debris; its panel unlocks, then levels up the sceptre.
                Tap("UIRoot/MainMenuUI/HeroesButton");
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead1");
                Assert.Equal("80/" + toUnlock, Label("UIRoot/HeroInfoUIManager/HeroInfoUI/ArtifactButton/currentValue"));
                Tap("UIRoot/HeroInfoUIManager/HeroInfoUI/ArtifactButton");
                Tap("UIRoot/HeroInfoUIManager/ArtifactInfoUI/craftButton");
                Assert.Equal(1, sceptre.CurrentLevel);
                Assert.True(ShownModel("Super_HeroShow_1"));
                int toLevelUp = sceptre.CurrentUpgradeNeedValue;
                Tap("UIRoot/HeroInfoUIManager/ArtifactInfoUI/craftButton");
                Assert.Equal(2, sceptre.CurrentLevel);
                Assert.Equal(80 - toUnlock - toLevelUp, sceptre.CurrentValue);
                Assert.Equal("2", Label("UIRoot/HeroInfoUIManager/ArtifactInfoUI/level"));

                // Short of debris for the next level: nothing changes.
                Tap("UIRoot/HeroInfoUIManager/ArtifactInfoUI/craftButton");
                Assert.Equal(2, sceptre.CurrentLevel);

                ReturningPlayer.LogInAgain("tester");
                sceptre = ArtifactManager.SharedInstance.GetArtifactInfoByID(2);
                Assert.Equal(2, sceptre.CurrentLevel);
                Assert.Equal(80 - toUnlock - toLevelUp, sceptre.CurrentValue);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
