// Equipment, bag and soul stones: a new player's items worn, fed, sold and browsed through the game's pages.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EquipmentTests
    {
        private const string Slots = "UIRoot/HeroInfoUIManager/HeroInfoUI/";
        private const string Select = "UIRoot/EquipmentUIManager/SelectPage/";

        [Fact]
        public void EquipAndUnequipAHeroSlot()
        {
            using (new GameRun())
            {
                StartAsPlayer(1, 4);
                EquipmentInfo wand = User.Me.AllEquipmentList[0];
                HeroInfo mage = HeroManager.SharedInstance.GetHeroInfoByID(1);

                Tap("UIRoot/MainMenuUI/HeroesButton");
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead1");
                Assert.True(GameHost.IsShown(Slots + "Weapon/dot"), "dot: a wand fits the empty slot");

                Tap(Slots + "Weapon");
                Tap(Select + "Available/List/Prefab(Clone)");
                Tap(Select + "Available/loadButton");
                Assert.Same(wand, mage.CurrentWeapon);
                Assert.Empty(User.Me.AllEquipmentList);
                Assert.False(GameHost.IsShown(Slots + "Weapon/dot"));

                Tap(Slots + "Weapon");
                Tap(Select + "Current/unloadButton");
                Assert.Null(mage.CurrentWeapon);
                Assert.Contains(wand, User.Me.AllEquipmentList);
                Assert.True(GameHost.IsShown(Slots + "Weapon/dot"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // Every tutorial of the game, in its order (TutorialInfo's tags).
        private const string AllTutorials = "Name,FirstBattle,Zodiac,Stage1,Chest,FightList,Stage2,ThirdBattle,"
            + "Hero,Equipment,EndlessMode,Rank,Task,Enhance,Pet,Store,RankUp,Artifact,StageFailed,BackToMenu";

        // A player past the tutorials (at the given stage) who owns the given equipment, back at the main menu: a
        // new account is given that progress and saves it, and the game is started again and logged in.
        private static void StartAsPlayer(int stage, params int[] equipmentIds)
        {
            Assert.True(Player.StartToLoginScreen(), "login screen");
            Assert.True(Player.Register("tester", "secret12"), "main menu");
            TutorialManager.SharedInstance.SetCurrentSequenceTutorialID(8);
            TutorialManager.SharedInstance.ResolveFinishSequenceData(AllTutorials);
            StageManager.SharedInstance.SetCurrentStage(stage);
            foreach (int id in equipmentIds)
            {
                User.Me.AddNewEquipment(EquipmentManager.SharedInstance.GetEquipmentInfoByID(id));
            }
            ServerDataManager.SharedInstance.SaveGameData();
            Assert.True(GameHost.RunUntil(delegate { return !ServerDataManager.SharedInstance.IsSaving; }, Player.FrameBudget), "saved");
            Assert.True(Player.StartToLoginScreen(), "login screen again");
            Assert.True(Player.LogIn("tester", "secret12"), "main menu again");
        }

        private static void Tap(string path)
        {
            GameHost.Tap(GameHost.Get(path));
            GameHost.Step(10);
        }
    }
}
