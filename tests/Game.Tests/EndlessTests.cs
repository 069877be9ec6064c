// Endless mode: the start page (bonus items, the random chest, a borrowed hero), a run, and the endless tasks.
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EndlessTests
    {
        // Another player ("lender", whose hero can be borrowed) and then "tester", who has passed stage 10 with
        // its tutorials, has gold and comes back to the main menu.
        private static void ReturningPlayerPastStage10(double gold)
        {
            Assert.True(Player.StartToLoginScreen() && Player.Register("lender", "secret12"), "lender");
            Assert.True(Player.StartToLoginScreen() && Player.Register("tester", "secret12"), "tester");
            TutorialManager.SharedInstance.ResolveFinishSequenceData("Name,FirstBattle,Zodiac,Stage1,Chest,FightList,Stage2,ThirdBattle,Hero,Equipment,EndlessMode,Rank");
            StageManager.SharedInstance.SetCurrentStage(11);
            User.Me.AddGold(gold);
            bool saved = false;
            ServerDataManager.SharedInstance.SaveGameData(delegate { saved = true; }, null);
            Assert.True(GameHost.RunUntil(delegate { return saved; }, 300), "saved");
            Assert.True(Player.StartToLoginScreen() && Player.LogIn("tester", "secret12"), "main menu");
            Assert.True(GameHost.RunUntil(delegate { return FriendsManager.SharedInstance.IsRecommendFriendDataLoaded; }, 300), "recommended players");
        }

        private static void Tap(GameObject widget)
        {
            GameHost.Tap(widget);
            GameHost.Step(10);
        }

        [Fact]
        public void StartPageSellsBonusItemsAndLendsAStrangersHero()
        {
            using (new GameRun())
            {
                ReturningPlayerPastStage10(5000);
                Tap(GameHost.Get("UIRoot/MainMenuUI/EndlessModeButton"));

                Tap(GameHost.Get("EndlessModeStartPage/ExtraGold/purchaseButton"));
                Tap(GameHost.Get("EndlessModeStartPage/RandomChest/purchaseButton"));
                Assert.Equal(5000d - 800 - 500, User.Me.CurrentGold);
                Assert.False(GameHost.IsShown("EndlessModeStartPage/ExtraGold/purchaseButton"));
                Assert.Equal(EndlessModeManager.SharedInstance.CurrentRandomRewardInfo.Description,
                    GameHost.Get("EndlessModeStartPage/RandomChest/randomRewardDes").GetComponent<UILabel>().text);

                FriendHeroListUI heroes = GameHost.Get("EndlessModeStartPage/FriendHeroList").GetComponent<FriendHeroListUI>();
                GameObject lenderRow = heroes.CurrentRecommendList[0];
                Assert.Equal("lender", lenderRow.GetComponent<FriendHeroUI>().ThisFriendHero.Owner.UserName);
                Tap(lenderRow);
                Tap(GameHost.Get("EndlessModeStartPage/StartButton"));

                // A stranger's hero costs twice the first lend price of the day (500).
                Assert.Equal(5000d - 800 - 500 - 2 * 500, User.Me.CurrentGold);
                Assert.Equal(GeneralSettings.IniMedal - 1, User.Me.CurrentMedal);
                Assert.Equal(1, User.Me.LendHeroTimeToday);
                Assert.Equal(2, EndlessModeManager.SharedInstance.CurrentBonusItemList.Count);
                Assert.True(GameHost.RunUntil(delegate { return Application.loadedLevelName == "EndlessModeScene"; }, 300));
            }
        }
    }
}
