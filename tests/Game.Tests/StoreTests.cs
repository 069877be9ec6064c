// Store, wish well and purchases: a player past the tutorials opens them from the main menu and buys.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// This is the same collection as the start tests, so these tests also run one at a time
    /// against the shared engine state.
    /// </summary>
    [Collection("Engine")]
    public class StoreTests
    {
        [Fact]
        public void StoreSellsEquipmentAndStonesAndRefreshesForDiamonds()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("veteran", "Store");
                StoreManager store = StoreManager.SharedInstance;
                Tap("MainMenuUI/StoreButton");
                // Once the store is open, every equipment slot and every stone slot must hold an
                // item.
                Assert.All(store.CurrentStoreEquip, Assert.NotNull);
                Assert.All(store.CurrentStoreStone, Assert.NotNull);

                // The button names count from 1 and the array counts from 0, so Equip2 shows
                // CurrentStoreEquip[1].
                EquipmentInfo equip = store.CurrentStoreEquip[1];
                Tap("StoreUIManager/Equip2");
                Assert.Equal(equip.EquipentName, Label("StoreUIManager/EquipDetail/equipName"));
                // The check below expects 0 gold, so buying must use up all the gold added here,
                // which is exactly BasePrice.
                User.Me.AddGold(equip.BasePrice);
                Tap("StoreUIManager/EquipDetail/purchaseButton");
                Assert.Equal(0d, User.Me.CurrentGold);
                Assert.Contains(equip, User.Me.AllEquipmentList);
                // A bought slot is left empty (null) and its button shows the soldOut marker,
                // rather than being refilled.
                Assert.Null(store.CurrentStoreEquip[1]);
                Assert.True(GameHost.IsShown("StoreUIManager/Equip2/soldOut"));

                SoulStoneInfo stone = store.CurrentStoreStone[0];
                Tap("StoreUIManager/Stone1");
                // The stone is paid for in the currency its IsDiamondPurchase flag names, topped
                // up by exactly StorePrice.
                if (stone.IsDiamondPurchase) User.Me.AddDiamond(stone.StorePrice); else User.Me.AddGold(stone.StorePrice);
                Tap("StoreUIManager/StoneDetail/purchaseButton");
                // A count of 1 after one purchase means the account held none of this hero's
                // stones before.
                Assert.Equal(1, User.Me.GetSoulStoneNumberByHeroID(stone.SoulStoneID));
                Assert.Null(store.CurrentStoreStone[0]);

                // A stone chosen, then the store closed and opened again: its first piece of equipment is shown, and bought.
                Tap("StoreUIManager/Stone2");
                Tap("StoreUIManager/CloseButton");
                Tap("MainMenuUI/StoreButton");
                // After reopening, the detail panel shows slot 0, the one behind Equip1, not the
                // stone chosen before closing.
                equip = store.CurrentStoreEquip[0];
                Assert.Equal(equip.EquipentName, Label("StoreUIManager/EquipDetail/equipName"));
                User.Me.AddGold(equip.BasePrice);
                Tap("StoreUIManager/EquipDetail/purchaseButton");
                Assert.Contains(equip, User.Me.AllEquipmentList);

                // The paid refresh: 25 diamonds, refused without them.
                Tap("StoreUIManager/refreshButton");
                Assert.Equal("25钻", Label("StoreUIManager/SpendDiamondConfirm/diamond"));
                // Slot 1 was sold earlier, so if it is still null after confirming, the refresh
                // was refused for lack of diamonds.
                Tap("StoreUIManager/SpendDiamondConfirm/confirmButton");
                Assert.Null(store.CurrentStoreEquip[1]);
                User.Me.AddDiamond(30);
                Tap("StoreUIManager/SpendDiamondConfirm/confirmButton");
                // 30 diamonds were added and the refresh costs 25, so 5 remain: 0 + 30 - 25.
                Assert.Equal(5d, User.Me.CurrentDiamond);
                // A paid refresh refills every slot, including the ones sold out above.
                Assert.All(store.CurrentStoreEquip, Assert.NotNull);
                Assert.All(store.CurrentStoreStone, Assert.NotNull);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void StoreRefusesWithoutGoldAndRestocksFreeOnlyInANewPeriod()
        {
            // The player's clock reads 8:xx: the game reads the server's time in the device's time zone, here the
            // one where it is 8 o'clock now (taken at least half a minute before the hour ends, so the run stays in it).
            // CultureInfo's ClearCachedData drops the cached TimeZone.CurrentTimeZone that TimeHelper reads, besides
            // TimeZoneInfo's cache.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // In the last 30 seconds of an hour, the test waits until just past the hour. For
            // example, at 10:59:45 UTC it sleeps 61 - 45 = 16 seconds, to 11:00:01.
            if (DateTime.UtcNow.Minute == 59 && DateTime.UtcNow.Second >= 30)
            {
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(61 - DateTime.UtcNow.Second));
            }
            // The offset is the number of hours to add to UTC to make the local hour 8. It falls
            // in -12..11, and the +36 keeps the left side of % non-negative. For example, UTC hour
            // 3 gives (8 - 3 + 36) % 24 - 12 = 5, and 3 + 5 = 8. UTC hour 20 gives 24 % 24 - 12 =
            // -12, and 20 - 12 = 8.
            int offset = (8 - DateTime.UtcNow.Hour + 36) % 24 - 12;
            // Etc/GMT zone names invert the sign, so a zone ahead of UTC by 5 hours is Etc/GMT-5.
            // That is why a positive offset is written with "-". An offset of 0 gives Etc/GMT+0.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset <= 0 ? "+" : "-") + Math.Abs(offset));
            CultureInfo.CurrentCulture.ClearCachedData();
            // The try/finally is the body of the using statement, so the time zone is restored
            // before the GameRun is disposed.
            using (new GameRun())
            try
            {
                ReturningPlayer.LogIn("veteran", "Store");
                StoreManager store = StoreManager.SharedInstance;
                Tap("MainMenuUI/StoreButton");
                EquipmentInfo equip = store.CurrentStoreEquip[0];
                Tap("StoreUIManager/Equip1");
                // The account has no gold, so this purchase is refused: the slot keeps the same
                // instance and no equipment is owned.
                Tap("StoreUIManager/EquipDetail/purchaseButton");
                Assert.Same(equip, store.CurrentStoreEquip[0]);
                Assert.Empty(User.Me.AllEquipmentList);

                // Back in the game (the server's time is asked again) within the same period: the same stock.
                ReturnToTheGame();
                // Same here means the very same object is still in the slot, so nothing was
                // restocked.
                Assert.Same(equip, store.CurrentStoreEquip[0]);
                // Last restocked two days ago: a free restock.
                store.SetLastFreeRefreshTime(ServerManager.SharedInstance.CurrentServerTime.AddDays(-2).ToString());
                ReturnToTheGame();
                // NotSame shows the slot was refilled, and the date check shows the restock moved
                // LastFreeRefreshTime to today's server date.
                Assert.NotSame(equip, store.CurrentStoreEquip[0]);
                Assert.Equal(ServerManager.SharedInstance.CurrentServerTime.Date, store.LastFreeRefreshTime.Date);
                // Last restocked yesterday evening: the 8 o'clock restock.
                equip = store.CurrentStoreEquip[0];
                // Midnight of the server date minus 5 hours is 19:00 the day before, which is
                // earlier than today's 8:00 restock time.
                store.SetLastFreeRefreshTime(ServerManager.SharedInstance.CurrentServerTime.Date.AddHours(-5).ToString());
                ReturnToTheGame();
                // This holds because of the TZ chosen above: the server time, read in the device's
                // zone, falls in the 8 o'clock hour.
                Assert.Equal(8, ServerManager.SharedInstance.CurrentServerTime.Hour);
                Assert.NotSame(equip, store.CurrentStoreEquip[0]);
                Assert.Empty(HeadlessEngine.Errors);
            }
            finally
            {
                // The saved value may be null, and setting null removes the variable, so an unset
                // TZ is restored as unset.
                Environment.SetEnvironmentVariable("TZ", zone);
                CultureInfo.CurrentCulture.ClearCachedData();
            }
        }

        [Fact]
        public void WishWellRefusesPullsItCannotChargeAndRetriesTheSameChest()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("veteran", "Store");
                TreasureBoxManager chest = TreasureBoxManager.SharedInstance;
                Tap("MainMenuUI/ChestButton");
                // These ten-pull taps cannot be paid for, so they must give no rewards and must
                // not start the silver effect.
                Tap("TreasureBoxUI/GoldTence");
                Tap("TreasureBoxUI/SilverTence");
                Assert.Empty(chest.TheChestRewardList);
                Assert.False(GameHost.IsShown("TreasureBoxUI/rewardmanager/silvereffect"));

                // The free gold pull, then "again" pays for another gold pull.
                Tap("TreasureBoxUI/GoldOnce");
                // Taking the free gold pull clears GoldisFree, so the retry below has to be paid.
                Assert.False(chest.GoldisFree);
                // The result screen and its retry button appear only after the reward display,
                // which can take up to 300 of RunUntil's bound.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("TreasureBoxUI/rewardmanager/RewardResult/retry"); }, 300));
                // The diamonds are topped up by exactly GoldOncePrice, so the 0 check after the
                // retry shows the whole price was charged.
                User.Me.AddDiamond(chest.GoldOncePrice);
                Tap("TreasureBoxUI/rewardmanager/RewardResult/retry");
                Assert.Equal(0d, User.Me.CurrentDiamond);
                // The retry repeats the same chest type and replaces the reward list with one new
                // reward.
                Assert.Equal("GoldOnce", chest.ThisChestType_s);
                Assert.Single(chest.TheChestRewardList);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void WishWellsNewHeroCardSharesTheHero()
        {
            using (new GameRun())
            {
                // Past stage 15 with one priest: the gold pull gives another priest, shown on the new hero's card.
                ReturningPlayer.LogIn("veteran", "Store", delegate
                {
                    // The delegate passed to LogIn changes the account as part of logging in,
                    // before the main menu is used here.
                    HeroManager.SharedInstance.AllHeroInfo[2].UnlockHero();
                    StageManager.SharedInstance.SetCurrentStage(16);
                });
                Tap("MainMenuUI/ChestButton");
                Tap("TreasureBoxUI/GoldOnce");
                const string share = "TreasureBoxUI/rewardmanager/heroframe/share";
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown(share); }, 300), "the card's share button");
                // Tapped in a frame after the one that showed it.
                GameHost.Step(1);
                Tap(share);
                // The tap on the card's share button counts one share and writes the screenshot
                // file into persistentDataPath.
                Assert.Equal(1, TaskManager.SharedInstance.ShareTimes);
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, ShareManager.STATISTIC_SCREENSHOT)));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void WishWellGivesAFreePullThenTenForTheirPrice()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("veteran", "Store");
                TreasureBoxManager chest = TreasureBoxManager.SharedInstance;
                Tap("MainMenuUI/ChestButton");
                // Before any pull, the silver single-pull label must show the free text.
                Assert.Equal("免费", Label("TreasureBoxUI/silverone"));

                Tap("TreasureBoxUI/SilverOnce");
                Assert.Single(chest.TheChestRewardList);
                // This is the counter's value after the first free silver pull.
                Assert.Equal(2, chest.SilverFreeTimes);
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("TreasureBoxUI/rewardmanager/RewardResult/QuitButton"); }, 300));
                Tap("TreasureBoxUI/rewardmanager/RewardResult/QuitButton");

                // The counts before the ten-pull are kept so the checks below compare only the
                // growth each reward type causes.
                int equipBefore = User.Me.AllEquipmentList.Count;
                int stonesBefore = User.Me.SoulStoneList.Values.Sum();
                // Gold equal to SilverTenPrice, with the later check for 0, shows the ten-pull
                // charges exactly that price.
                User.Me.AddGold(chest.SilverTenPrice);
                Tap("TreasureBoxUI/SilverTence");
                Assert.Equal(0d, User.Me.CurrentGold);
                Assert.Equal(10, chest.TheChestRewardList.Count);
                Assert.All(chest.TheChestRewardList, Assert.NotNull);
                // Each Equipment reward adds one item to the equipment list.
                Assert.Equal(equipBefore + chest.TheChestRewardList.Count(r => r.ThisChestRewardType == ChestRewardType.Equipment),
                    User.Me.AllEquipmentList.Count);
                // Soul stones grow by RewardNum for SoulStone rewards, and also for Hero rewards
                // with RewardNum above 1; a Hero reward of 1 adds no stones. For example, stones
                // of 5 and 3 plus a hero of 10 add 18, while a hero of 1 adds 0.
                Assert.Equal(stonesBefore + (int)chest.TheChestRewardList.Where(r => r.ThisChestRewardType == ChestRewardType.SoulStone
                    || r.ThisChestRewardType == ChestRewardType.Hero && r.RewardNum > 1).Sum(r => r.RewardNum),
                    User.Me.SoulStoneList.Values.Sum());
                // The ten rewards are displayed one after another, so the wait allows 3000, ten
                // times the single pull's 300.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("TreasureBoxUI/rewardmanager/RewardResult/QuitButton"); }, 3000));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void DiamondPackGivesDiamondsOnlyWhenPaid()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("veteran", "Store");
                PurchaseDiamondInfo pack = PurchaseManager.SharedInstance.PurchaseDiamondList[0];
                Tap("PurchaseUIManager/diamondButton");
                // The test treats the cell whose PurchaseID is 1 as the cell for list entry 0,
                // whose BuyTimes and amounts it checks.
                GameObject cell = GameHost.Get("UIRoot/PurchaseDiamondUI/Purchasebg").GetComponentsInChildren<PurchaseDiamondUI>()
                    .First(c => c.PurchaseID == 1).gameObject;

                Tap(cell);
                // No pay result has been set for this tap, so no diamonds are given.
                Assert.Equal(0d, User.Me.CurrentDiamond);
                // The billing SDK says paid, but the payment service has no such order.
                UnityPlayerActivity.NextPayResult = true;
                Tap(cell);
                Assert.Equal(0d, User.Me.CurrentDiamond);

                UnityPlayerActivity.NextPayResult = true;
                // Only with the pack's purchase string registered as a paid order on the test
                // server does the paid result lead to diamonds.
                GameServer.Shop.SetPaidOrder(pack.GetPurchaseString(), null);
                // On the first buy, the pack gives its Targetnum plus its Rewardnum bonus.
                double first = pack.Targetnum + pack.Rewardnum;
                Tap(cell);
                Assert.Equal(first, User.Me.CurrentDiamond);
                Assert.True(first > pack.Targetnum, "first buy's bonus");
                Assert.Equal(1, pack.BuyTimes);
                Assert.False(PurchaseManager.SharedInstance.IsFirstBuy);
                Assert.Empty(HeadlessEngine.Errors);
                // The purchase is kept after a new start.
                ReturningPlayer.LogInAgain("veteran");
                Assert.Equal(first, User.Me.CurrentDiamond);
                Assert.False(PurchaseManager.SharedInstance.IsFirstBuy);
            }
        }

        [Fact]
        public void GoldAndLivesAreBoughtWithDiamondsUpToTheDailyLimits()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("veteran", "Store");
                PurchaseManager purchase = PurchaseManager.SharedInstance;
                User.Me.AddDiamond(10000);
                Tap("PurchaseUIManager/goldButton");
                // ShopBuyGoldInfo is indexed by the purchase number of the day, starting at 1: x
                // is its diamond price and y its gold. The single buy below uses entry 1.
                double gold = GeneralSettings.ShopBuyGoldInfo[1].y;
                double price = GeneralSettings.ShopBuyGoldInfo[1].x;
                Tap("UIRoot/PurchaseGoldUI/Purchasebutton");
                // The five-pack covers purchases 2 to 6, so its gold and price are the sum of
                // those entries. The counter then shows 6 of 20.
                for (int i = 2; i <= 6; i++)
                {
                    gold += GeneralSettings.ShopBuyGoldInfo[i].y;
                    price += GeneralSettings.ShopBuyGoldInfo[i].x;
                }
                Tap("UIRoot/PurchaseGoldUI/Purchase5Button");
                Assert.Equal(gold, User.Me.CurrentGold);
                Assert.Equal(10000 - price, User.Me.CurrentDiamond);
                Assert.Equal("(6/20)", Label("UIRoot/PurchaseGoldUI/Goldtimes"));
                // Ten single buys, purchases 7 to 16, bring the day's total to 16.
                for (int i = 7; i <= 16; i++)
                {
                    Tap("UIRoot/PurchaseGoldUI/Purchasebutton");
                }
                // 16 bought: five more no longer fit, four singles do.
                Assert.Throws<System.InvalidOperationException>(() => Tap("UIRoot/PurchaseGoldUI/Purchase5Button"));
                // Four singles, purchases 17 to 20, reach the limit exactly, and the 21st single
                // is refused.
                for (int i = 17; i <= 20; i++)
                {
                    Tap("UIRoot/PurchaseGoldUI/Purchasebutton");
                }
                Assert.Throws<System.InvalidOperationException>(() => Tap("UIRoot/PurchaseGoldUI/Purchasebutton"));
                Assert.Equal(20, purchase.GoldTimes);

                Tap("PurchaseUIManager/medalButton");
                int lives = User.Me.CurrentMedal;
                // Each of the five life purchases adds the y of its entry in ShopBuyMedalInfo,
                // counted from 1, and a sixth is refused.
                for (int i = 1; i <= 5; i++)
                {
                    lives += (int)GeneralSettings.ShopBuyMedalInfo[i].y;
                    Tap("UIRoot/PurchaseLifeUI/PurchaseLifeButton");
                }
                Assert.Equal(lives, User.Me.CurrentMedal);
                Assert.Throws<System.InvalidOperationException>(() => Tap("UIRoot/PurchaseLifeUI/PurchaseLifeButton"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void FirstBuyFundSpendingAndLivesRewardsAreClaimedByTheirRules()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn("veteran", "Store");
                PurchaseManager purchase = PurchaseManager.SharedInstance;
                // Before any purchase the first-buy page leads to the diamond packs.
                Tap("MainMenuUI/FirstCharge");
                // Before any purchase, the first-buy button carries its go-to-top-up label and
                // leads to the diamond packs.
                Assert.Equal("前往充值", Label("UIRoot/FirstBuyUI/ButtonName"));
                Tap("UIRoot/FirstBuyUI/GoButton");
                UnityPlayerActivity.NextPayResult = true;
                GameServer.Shop.SetPaidOrder(purchase.PurchaseDiamondList[0].GetPurchaseString(), null);
                Tap(GameHost.Get("UIRoot/PurchaseDiamondUI/Purchasebg").GetComponentsInChildren<PurchaseDiamondUI>().First(c => c.PurchaseID == 1).gameObject);
                Tap("UIRoot/PurchaseDiamondUI/CloseButton");
                // The balance after the pack purchase is kept so the first-buy reward can be
                // measured on its own.
                double diamonds = User.Me.CurrentDiamond;
                Tap("MainMenuUI/FirstCharge");
                Assert.Equal("点击领取", Label("UIRoot/FirstBuyUI/ButtonName"));
                Tap("UIRoot/FirstBuyUI/GoButton");
                // As checked here, first-buy entry 1 is diamonds, entry 0 is gold (so gold must
                // have been 0) and entry 2 is stones for the hero with RewardID.
                Assert.Equal(diamonds + purchase.firstBuyList[1].RewardNum, User.Me.CurrentDiamond);
                Assert.Equal(purchase.firstBuyList[0].RewardNum, User.Me.CurrentGold);
                Assert.Equal(purchase.firstBuyList[2].RewardNum, User.Me.GetSoulStoneNumberByHeroID(purchase.firstBuyList[2].RewardID));
                Assert.False(GameHost.IsShown("MainMenuUI/FirstCharge"));

                // The growth fund: bought with diamonds, then the first day's reward only.
                SuperActivityManager activity = SuperActivityManager.SharedInstance;
                Tap("MainMenuUI/Activity");
                Assert.True(GameHost.IsShown("UIRoot/SuperActivityUI/TitleUI/MonthCard"));
                Tap("UIRoot/SuperActivityUI/TitleUI/FundTitle");
                // Adding the difference leaves exactly FundPrice, so the fund purchase brings the
                // balance to 0.
                User.Me.AddDiamond(activity.FundPrice - User.Me.CurrentDiamond);
                Tap("UIRoot/SuperActivityUI/Fund/PurchaseButton");
                Transform days = GameHost.Get("UIRoot/SuperActivityUI/Fund/ButtomBG").transform;
                // Only day 0's reward can be claimed. With a balance of 0 after buying, the
                // balance must equal that reward alone, which shows day 1 gave nothing.
                Tap(days.GetChild(0).gameObject);
                Tap(days.GetChild(1).gameObject);
                Assert.Equal(activity.TheFundList[0].RewardList[0].RewardNum, User.Me.CurrentDiamond);

                // Total spending: the 6 paid reach the first goal only.
                diamonds = User.Me.CurrentDiamond;
                Tap("UIRoot/SuperActivityUI/TitleUI/SumupTitle");
                Transform goals = GameHost.Get("UIRoot/SuperActivityUI/Sumup/ButtomBg").transform;
                Tap(GameHost.PathOf(goals.GetChild(0).gameObject) + "/GetButton");
                Assert.True(activity.TheSumUpList[0].IsReceived);
                Assert.True(User.Me.CurrentDiamond > diamonds);
                // The second spending goal has not been reached, so its claim is expected to
                // throw.
                Assert.Throws<System.InvalidOperationException>(() => Tap(GameHost.PathOf(goals.GetChild(1).gameObject) + "/GetButton"));

                // Lives for diamonds: one diamond per life spent.
                diamonds = User.Me.CurrentDiamond;
                // Spending 12 lives must turn into 12 diamonds when claimed.
                User.Me.CostMedal(12, false);
                Tap("UIRoot/SuperActivityUI/TitleUI/LifetoDiamondTitle");
                Tap("UIRoot/SuperActivityUI/LifeToDiamond/GetButton");
                Assert.Equal(diamonds + 12, User.Me.CurrentDiamond);

                // The month card: unpaid, nothing; paid, its 300 diamonds; then its daily 100, once a day.
                MonthCardManager card = MonthCardManager.SharedInstance;
                diamonds = User.Me.CurrentDiamond;
                Tap("UIRoot/SuperActivityUI/TitleUI/MonthCard");
                Tap("UIRoot/SuperActivityUI/MonthCardUI/MonthCardPurchase");
                // Without a pay result set, the card stays unbought and no diamonds are given.
                Assert.Equal(diamonds, User.Me.CurrentDiamond);
                Assert.False(card.IsMonthCardPurchase);
                UnityPlayerActivity.NextPayResult = true;
                GameServer.Shop.SetPaidOrder(card.GetPurchaseString(), null);
                Tap("UIRoot/SuperActivityUI/MonthCardUI/MonthCardPurchase");
                Assert.Equal(diamonds + 300, User.Me.CurrentDiamond);
                // The card is kept after a new start.
                ReturningPlayer.LogInAgain("veteran");
                card = MonthCardManager.SharedInstance;
                Assert.True(card.IsMonthCardPurchase);
                Assert.Equal(diamonds + 300, User.Me.CurrentDiamond);
                Tap("MainMenuUI/Activity");
                Tap("UIRoot/SuperActivityUI/TitleUI/MonthCard");
                Tap("UIRoot/SuperActivityUI/MonthCardUI/MonthCardGet");
                // The daily claim adds 100 and leaves 29 days. A second claim on the same day is
                // expected to throw.
                Assert.Equal(diamonds + 400, User.Me.CurrentDiamond);
                Assert.Equal("剩余可领29天", Label("UIRoot/SuperActivityUI/MonthCardUI/LeftDays"));
                Assert.Throws<System.InvalidOperationException>(() => Tap("UIRoot/SuperActivityUI/MonthCardUI/MonthCardGet"));
                // The next day (the card kept in the save): today's 100 again.
                DailyTests.LastLoginWasYesterday();
                ReturningPlayer.LogInAgain("veteran");
                Tap("MainMenuUI/Activity");
                Tap("UIRoot/SuperActivityUI/TitleUI/MonthCard");
                Tap("UIRoot/SuperActivityUI/MonthCardUI/MonthCardGet");
                Assert.Equal(diamonds + 500, User.Me.CurrentDiamond);
                Assert.Equal("剩余可领28天", Label("UIRoot/SuperActivityUI/MonthCardUI/LeftDays"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // The player leaves the game and comes back: the game asks the server's time again.
        private static void ReturnToTheGame()
        {
            // Losing focus and regaining it is what makes the game ask the server's time again.
            // The three steps give the game frames to act on that before the caller checks the
            // store.
            HeadlessEngine.SendApplicationFocus(false);
            HeadlessEngine.SendApplicationFocus(true);
            GameHost.Step(3);
        }
    }
}
