// Equipment, bag and soul stones: a player's items worn, fed, sold and browsed through the game's pages.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EquipmentTests
    {
        private const string Slots = "UIRoot/HeroInfoUIManager/HeroInfoUI/";
        private const string Select = "UIRoot/EquipmentUIManager/SelectPage/";
        private const string Upgrade = "UIRoot/EquipmentUIManager/UpgradePage/";
        private const string Bag = "UIRoot/BagUIManager/";
        private const string Detail = Bag + "HaveEquipment/EquipDetail/";
        private const string StoneDetail = Bag + "HaveSoulStone/SoulStoneDetail/";

        [Fact]
        public void EquipAndUnequipAHeroSlot()
        {
            using (new GameRun())
            {
                // A grade D wand, the mage's (hero 1) weapon type.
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
                Tap(Select + "Current/HaveEquipment/unloadButton");
                Assert.Null(mage.CurrentWeapon);
                Assert.Contains(wand, User.Me.AllEquipmentList);
                Assert.False(GameHost.IsShown(Select + "Current/HaveEquipment/unloadButton"));
                Assert.True(GameHost.IsShown(Slots + "Weapon/dot"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void UpgradeByFeedingOtherItems()
        {
            using (new GameRun())
            {
                // Past stage 18, where upgrading opens; a grade D wand on the mage and four grade D items in the bag.
                StartAsPlayer(19, 4, 1, 2, 3, 5);
                EquipmentInfo wand = User.Me.AllEquipmentList[0];
                HeroManager.SharedInstance.GetHeroInfoByID(1).LoadNewEquipment(wand);
                Tap("UIRoot/MainMenuUI/HeroesButton");
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead1");
                Tap(Slots + "Weapon");
                Tap(Select + "Current/HaveEquipment/upgradeButton");

                // Grade D: a new item has 40 exp (level 1) and offers 10 when fed; levels cost 40, 20, 20; max level 3.
                GameObject[] stuff = Shown(Upgrade + "Stuff/List", "StuffItem(Clone)");
                Assert.Equal(4, stuff.Length);
                Tap(stuff[0]);
                Tap(stuff[1]);
                Tap(stuff[2]);
                Tap(Upgrade + "Current/upgradeButton");
                Assert.Equal(70d, wand.TotalExp);
                Assert.Equal(2, wand.CurrentLevel);
                Assert.Equal("10/20", Label(Upgrade + "Current/processLabel"));
                Assert.False(wand.ReachMaxLevel);
                Assert.Equal(new[] { stuff[3] }, Shown(Upgrade + "Stuff/List", "StuffItem(Clone)"));
                Assert.Single(User.Me.AllEquipmentList);

                Tap(stuff[3]);
                Tap(Upgrade + "Current/upgradeButton");
                Assert.Equal(3, wand.CurrentLevel);
                Assert.True(wand.ReachMaxLevel);
                Assert.Equal("Max", Label(Upgrade + "Current/processLabel"));
                Assert.Empty(User.Me.AllEquipmentList);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void SellEquipmentForHalfItsPrice()
        {
            using (new GameRun())
            {
                StartAsPlayer(1, 4, 10);
                Tap("UIRoot/MainMenuUI/HeroesButton");
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead1");
                Tap(Slots + "Weapon");
                // The list puts the higher grade first: the grade C wand, price 1500.
                Tap(Shown(Select + "Available/List", "Prefab(Clone)")[0]);
                Tap(Select + "Available/sellButton");
                Tap("UIRoot/EquipmentUIManager/SelectPage/sellConfirmPrefab(Clone)/confirmButton");
                Assert.Equal(750d, User.Me.CurrentGold);
                Assert.Single(User.Me.AllEquipmentList);
                Assert.Equal(4, User.Me.AllEquipmentList[0].EquipmentID);
                Assert.Single(Shown(Select + "Available/List", "Prefab(Clone)"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void BagBrowseUpgradeAndSell()
        {
            using (new GameRun())
            {
                // A grade D sword (price 500), armour and ring, and a grade C sword.
                StartAsPlayer(1, 1, 5, 6, 7);
                Tap("UIRoot/MainMenuUI/BagButton");
                Assert.Equal(2, Shown(Bag + "ItemList/List", "BagEquipmentItem(Clone)").Length);
                Tap(Bag + "ItemList/ArmourButton");
                Assert.Single(Shown(Bag + "ItemList/List", "BagEquipmentItem(Clone)"));
                Assert.Equal("布甲", Label(Detail + "equipName"));

                // Weapons again, higher grade first; the wooden sword is the second cell.
                Tap(Bag + "ItemList/WeaponButton");
                Tap(Shown(Bag + "ItemList/List", "BagEquipmentItem(Clone)")[1]);
                Assert.Equal("木剑", Label(Detail + "equipName"));
                EquipmentInfo sword = User.Me.AllEquipmentList[0];
                // Grade D: a new item has 40 exp (level 1), the next level costs 20, and it offers 10 when fed.
                Tap(Detail + "upgradeButton");
                GameObject[] stuff = Shown(Bag + "UpgradePage/Stuff/List", "StuffItem(Clone)");
                Assert.Equal(3, stuff.Length);
                Tap(System.Array.Find(stuff, c => c.transform.Find("Equipicon").GetComponent<UISprite>().spriteName == "5"));
                Tap(Bag + "UpgradePage/Current/upgradeButton");
                Assert.Equal(50d, sword.TotalExp);
                Assert.Equal("10/20", Label(Detail + "expLabel"));
                Assert.Equal(2, Shown(Bag + "UpgradePage/Stuff/List", "StuffItem(Clone)").Length);
                Assert.DoesNotContain(User.Me.AllEquipmentList, e => e.EquipmentID == 5);

                Tap(Bag + "UpgradePage/closeButton");
                Tap(Detail + "sellButton");
                Tap(Bag + "sellConfirmPrefab(Clone)/confirmButton");
                Assert.Equal(250d, User.Me.CurrentGold);
                Assert.DoesNotContain(sword, User.Me.AllEquipmentList);
                Assert.Single(Shown(Bag + "ItemList/List", "BagEquipmentItem(Clone)"));
                // The armour was fed: its category is empty, with no detail to sell from.
                Tap(Bag + "ItemList/ArmourButton");
                Assert.Empty(Shown(Bag + "ItemList/List", "BagEquipmentItem(Clone)"));
                Assert.False(GameHost.IsShown(Detail + "sellButton"));
                Assert.Empty(HeadlessEngine.Errors);

                // The sale is kept after a new start.
                ReturningPlayer.LogInAgain("tester");
                Assert.Equal(250d, User.Me.CurrentGold);
                Assert.Equal(new[] { 6, 7 }, User.Me.AllEquipmentList.ConvertAll(e => e.EquipmentID).OrderBy(id => id));
            }
        }

        [Fact]
        public void SellSoulStonesAndGoToTheirHero()
        {
            using (new GameRun())
            {
                StartAsPlayer(1);
                // Three soul stones of hero 2 (grade C: 2000, sold for half).
                User.Me.AddSoulStone(2, 3);
                Tap("UIRoot/MainMenuUI/BagButton");
                Tap(Bag + "ItemList/SoulStoneButton");
                Assert.Single(Shown(Bag + "ItemList/SoulStoneList", "SoulStoneItem(Clone)"));
                Assert.Equal("3/" + HeroManager.SharedInstance.GetHeroInfoByID(2).HeroSoulStoneNeeded, Label(StoneDetail + "expLabel"));

                Tap(StoneDetail + "sellButton");
                Tap(Bag + "SoulStoneSell/minusButton");
                Assert.Equal("1", Label(Bag + "SoulStoneSell/sellNumber"));
                for (int i = 0; i < 3; i++)
                {
                    Tap(Bag + "SoulStoneSell/addButton");
                }
                Assert.Equal("3", Label(Bag + "SoulStoneSell/sellNumber"));
                Tap(Bag + "SoulStoneSell/minusButton");
                Tap(Bag + "SoulStoneSell/confirmButton");
                Assert.Equal(2000d, User.Me.CurrentGold);
                Assert.Equal(1, User.Me.GetSoulStoneNumberByHeroID(2));
                Assert.Equal("1/" + HeroManager.SharedInstance.GetHeroInfoByID(2).HeroSoulStoneNeeded, Label(StoneDetail + "expLabel"));

                Tap(StoneDetail + "heroButton");
                Assert.False(GameHost.IsShown("UIRoot/BagUIManager"));
                Assert.True(GameHost.IsShown(Slots));
                Assert.Equal(2, GameHost.Get(Slots).GetComponent<HeroInfoUI>().ThisHeroInfo.HeroID);
                Assert.Empty(HeadlessEngine.Errors);

                // The sale is kept after a new start.
                ReturningPlayer.LogInAgain("tester");
                Assert.Equal(2000d, User.Me.CurrentGold);
                Assert.Equal(1, User.Me.GetSoulStoneNumberByHeroID(2));
            }
        }

        // Items chosen to feed are refused once their exp would take the item to its max level (so none is wasted).
        [Fact]
        public void FeedingStopsAtTheMaxLevel()
        {
            using (new GameRun())
            {
                // Grade D: a new item has 40 exp, max level 3 at 80; each fresh grade D item offers 10.
                StartAsPlayer(19, 1, 2, 3, 4, 5, 6);
                HeroInfo mage = HeroManager.SharedInstance.GetHeroInfoByID(1);
                EquipmentInfo wand = User.Me.AllEquipmentList[3];
                mage.LoadNewEquipment(wand);
                Tap("UIRoot/MainMenuUI/HeroesButton");
                Tap("UIRoot/HeroInfoUIManager/heroHeadsParentT/HeroHead1");
                Tap(Slots + "Weapon");
                Tap(Select + "Current/HaveEquipment/upgradeButton");
                GameObject[] stuff = Shown(Upgrade + "Stuff/List", "StuffItem(Clone)");
                foreach (GameObject cell in stuff)
                {
                    Tap(cell);
                }
                Assert.Equal(40d, EquipmentStuffUI.SelectExp);
                Assert.False(stuff[4].GetComponent<EquipmentStuffItemUI>().IsSelect);
                Tap(Upgrade + "Current/upgradeButton");
                Assert.True(wand.ReachMaxLevel);
                Assert.Equal(new[] { stuff[4] }, Shown(Upgrade + "Stuff/List", "StuffItem(Clone)"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void FeedingInTheBagStopsAtTheMaxLevel()
        {
            using (new GameRun())
            {
                StartAsPlayer(1, 1, 2, 3, 4, 5, 6);
                Tap("UIRoot/MainMenuUI/BagButton");
                Tap(Detail + "upgradeButton");
                GameObject[] stuff = Shown(Bag + "UpgradePage/Stuff/List", "StuffItem(Clone)");
                foreach (GameObject cell in stuff)
                {
                    Tap(cell);
                }
                Assert.Equal(40d, BagUpgradeStuffUI.SelectExp);
                Assert.False(stuff[4].GetComponent<BagUpgradeStuffItemUI>().IsSelect);
                Tap(Bag + "UpgradePage/Current/upgradeButton");
                Assert.True(GameHost.Get(Detail).GetComponent<BagEquipDetailUI>().SelectEquipment.ReachMaxLevel);
                Assert.Equal(2, User.Me.AllEquipmentList.Count);
                Assert.Empty(HeadlessEngine.Errors);

                // The upgrade is kept after a new start.
                ReturningPlayer.LogInAgain("tester");
                Assert.Equal(2, User.Me.AllEquipmentList.Count);
                Assert.Contains(User.Me.AllEquipmentList, e => e.ReachMaxLevel);
            }
        }

        // A worn item's exp is kept as saved, halves too (an item fed to another offers half the exp it was fed).
        [Fact]
        public void WornItemKeepsItsExpWithHalves()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("tester", LaterTutorials, delegate
                {
                    Own(1, 4);
                    HeroInfo mage = HeroManager.SharedInstance.GetHeroInfoByID(1);
                    mage.LoadNewEquipment(User.Me.AllEquipmentList[0]);
                    mage.CurrentWeapon.Upgrade(17.5);
                });
                Assert.Equal(57.5, HeroManager.SharedInstance.GetHeroInfoByID(1).CurrentWeapon.TotalExp);
            }
        }

        // Every tutorial of the game after the opening, in its order (TutorialInfo's tags).
        private const string LaterTutorials = "Hero,Equipment,EndlessMode,Rank,Task,Enhance,Pet,Store,RankUp,Artifact,StageFailed,BackToMenu";

        // A player past the tutorials (at the given stage) who owns the given equipment, back at the main menu.
        private static void StartAsPlayer(int stage, params int[] equipmentIds)
        {
            ReturningPlayer.LogIn("tester", LaterTutorials, delegate { Own(stage, equipmentIds); });
        }

        // That progress and equipment, as rewards give them.
        private static void Own(int stage, params int[] equipmentIds)
        {
            StageManager.SharedInstance.SetCurrentStage(stage);
            foreach (int id in equipmentIds)
            {
                User.Me.AddNewEquipment(EquipmentManager.SharedInstance.GetEquipmentInfoByID(id));
            }
        }

        // The shown objects of that name right below a list.
        private static GameObject[] Shown(string listPath, string name)
        {
            Transform list = GameHost.Get(listPath).transform;
            System.Collections.Generic.List<GameObject> shown = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < list.childCount; i++)
            {
                GameObject child = list.GetChild(i).gameObject;
                if (child.name == name && child.activeInHierarchy)
                {
                    shown.Add(child);
                }
            }
            return shown.ToArray();
        }
    }
}
