// Endless mode: the start page (bonus items, the random chest, a borrowed hero), a run, and the endless tasks.
using System;
using Host;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    [Collection("Engine")]
    public class EndlessTests
    {
        // Another player ("lender", whose hero can be borrowed) and then "tester", who has passed stage 10 with
        // its tutorials, has gold and comes back to the main menu (more of its past: before).
        private static void ReturningPlayerPastStage10(double gold, Action before = null)
        {
            // The lender has to be registered first so it exists as a recommended player. Because
            // && stops early, Register runs only once the login screen was reached.
            Assert.True(Player.StartToLoginScreen() && Player.Register("lender", "secret12"), "lender");
            // The delegate runs before the player is back at the main menu. Starting from no gold,
            // AddGold(gold) makes gold the exact balance; for example 5000 in the first test.
            ReturningPlayer.LogIn("tester", "Hero,Equipment,EndlessMode,Rank", delegate
            {
                StageManager.SharedInstance.SetCurrentStage(11);
                User.Me.AddGold(gold);
                if (before != null)
                {
                    before();
                }
            });
            // Waits until the recommended players are loaded, since the endless page's hero list
            // is built from them and PickTheLendersHero expects the lender in that list.
            Assert.True(GameHost.RunUntil(delegate { return FriendsManager.SharedInstance.IsRecommendFriendDataLoaded; }, 300), "recommended players");
        }

        // The endless page, with the lender's hero picked.
        private static HeroInfo PickTheLendersHero()
        {
            Tap(GameHost.Get("UIRoot/MainMenuUI/EndlessModeButton"));
            FriendHeroListUI heroes = GameHost.Get("EndlessModeStartPage/FriendHeroList").GetComponent<FriendHeroListUI>();
            // The lender is the only other account, so it should be the first recommended row.
            Assert.Equal("lender", heroes.CurrentRecommendList[0].GetComponent<FriendHeroUI>().ThisFriendHero.Owner.UserName);
            // Tapping the row picks its hero; LendHeroInfo then holds the hero the manager will
            // lend.
            Tap(heroes.CurrentRecommendList[0]);
            return EndlessModeManager.SharedInstance.LendHeroInfo;
        }

        [Fact]
        public void StartPageSellsBonusItemsAndLendsAStrangersHero()
        {
            using (new GameRun())
            {
                ReturningPlayerPastStage10(5000);
                string lentHero = PickTheLendersHero().HeroName;
                Assert.False(GameHost.IsShown("EndlessModeStartPage/ExtraGold/purchasedLabel"), "not bought yet");
                // Both purchases are paid as soon as they are tapped: 800 for the gold bonus and
                // 500 for the chest, so 5000 − 800 − 500 = 3700.
                Tap(GameHost.Get("EndlessModeStartPage/ExtraGold/purchaseButton"));
                Tap(GameHost.Get("EndlessModeStartPage/RandomChest/purchaseButton"));
                Assert.Equal(5000d - 800 - 500, User.Me.CurrentGold);
                // A bought gold bonus hides its buy button and shows its label, so it cannot be
                // bought twice in one run.
                Assert.False(GameHost.IsShown("EndlessModeStartPage/ExtraGold/purchaseButton"));
                Assert.True(GameHost.IsShown("EndlessModeStartPage/ExtraGold/purchasedLabel"), "bought");
                // The random chest can be bought again.
                Assert.False(GameHost.IsShown("EndlessModeStartPage/RandomChest/purchasedLabel"));
                Assert.False(GameHost.IsShown("EndlessModeStartPage/ExtraExp/purchasedLabel"));
                // The chest's label shows the description of the random reward drawn for this
                // page.
                Assert.Equal(EndlessModeManager.SharedInstance.CurrentRandomRewardInfo.Description,
                    Label("EndlessModeStartPage/RandomChest/randomRewardDes"));

                Tap(GameHost.Get("EndlessModeStartPage/StartButton"));

                // A stranger's hero costs twice the first lend price of the day (500).
                Assert.Equal(5000d - 800 - 500 - 2 * 500, User.Me.CurrentGold);
                // Starting a run costs one medal and counts one borrow for the day. Gold is now
                // 5000 − 800 − 500 − 1000 = 2700, and both bought items are on the bonus list.
                Assert.Equal(GeneralSettings.IniMedal - 1, User.Me.CurrentMedal);
                Assert.Equal(1, User.Me.LendHeroTimeToday);
                Assert.Equal(2, EndlessModeManager.SharedInstance.CurrentBonusItemList.Count);
                // The run takes the gold bonus (+20%) on its coins.
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");
                // The third argument is the precision: the gold rate is compared to 1.2 to three
                // decimal places.
                Assert.Equal(1.2f, GameStateManager.goldRate, 3);

                // The lender finds the borrow in its inbox.
                ReturningPlayer.LogInAgain("lender");
                // The lender logs in and waits for a HeroLend message that names the borrowed
                // hero.
                Assert.True(GameHost.RunUntil(delegate
                {
                    return InBoxManager.SharedInstance.FriendsMessages.Exists(delegate (KiiObject message)
                    {
                        return message.GetString("Type") == "HeroLend" && message.GetString("Description").Contains(lentHero);
                    });
                }, 300), "lend message");
            }
        }

        [Fact]
        public void ShortOfGoldNeitherABonusItemNorAStrangersHeroIsTaken()
        {
            using (new GameRun())
            {
                // 600 gold: less than the gold bonus (800) and a stranger's hero (2 x 500).
                ReturningPlayerPastStage10(600);
                // Picking the hero is free; the borrow is charged only when the run starts.
                PickTheLendersHero();
                // Kept so the same row can be tapped again below to give the hero back.
                GameObject lendersHero = GameHost.Get("EndlessModeStartPage/FriendHeroList").GetComponent<FriendHeroListUI>().CurrentRecommendList[0];
                Tap(GameHost.Get("EndlessModeStartPage/ExtraGold/purchaseButton"));
                // The short-of-gold notice is found in the text of the whole UI tree, because 600
                // is less than 800.
                Assert.Contains("金币不足", GameHost.Describe(GameHost.Get("UIRoot")));
                // The failed purchase leaves nothing on the bonus list.
                Assert.Empty(EndlessModeManager.SharedInstance.CurrentBonusItemList);
                Tap("EndlessModeStartPage/StartButton");
                // The start is refused because a stranger's hero costs 2 × 500 = 1000 and only 600
                // is held; the notice offers to go and exchange.
                Assert.Contains("金币不足，立即前往兑换？", GameHost.Describe(GameHost.Get("UIRoot")));
                // Gold, medals and the day's borrow count have not changed, so the refused start
                // charged nothing.
                Assert.Equal(600d, User.Me.CurrentGold);
                Assert.Equal(GeneralSettings.IniMedal, User.Me.CurrentMedal);
                Assert.Equal(0, User.Me.LendHeroTimeToday);

                // With the hero given back (a second tap), the run starts for an apple alone.
                Tap(lendersHero);
                // A second tap on the row takes the hero off the run.
                Assert.False(EndlessModeManager.SharedInstance.HasLendHero);
                Tap("EndlessModeStartPage/StartButton");
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");
                // Without the hero only the medal is spent: gold stays at 600 and medals drop by
                // one.
                Assert.Equal(600d, User.Me.CurrentGold);
                Assert.Equal(GeneralSettings.IniMedal - 1, User.Me.CurrentMedal);
            }
        }

        [Fact]
        public void AFriendsHeroCostsTheDaysLendPricesAndPaysTheLender()
        {
            using (new GameRun())
            {
                // "tester" asks "lender" to be friends, and "lender" accepts.
                ReturningPlayer.Register("lender");
                // Same past as ReturningPlayerPastStage10, but with no wait for recommended
                // players, because the friend is found through the friend page instead.
                ReturningPlayer.LogIn("tester", "Hero,Equipment,EndlessMode,Rank", delegate
                {
                    StageManager.SharedInstance.SetCurrentStage(11);
                    User.Me.AddGold(5000);
                });
                Tap("UIRoot/MainMenuUI/FriendButton");
                Tap("FriendUIManager/SearchButton");
                // The lender is the recommended row, so this sends it the friend request.
                Tap("recomfFriendList/BetterGrid/recomFriendItemPrefab(Clone)/addFriendButton");
                ReturningPlayer.LogInAgain("lender");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                // The lender accepts in its inbox, so both sides are friends from then on.
                Tap("friendMessages/friendsMessagePrefab(Clone)/acceptButton");
                // The lender's gold before any lend reward, the base for the checks at the end.
                double lendersGold = User.Me.CurrentGold;

                // Two runs with the friend's hero: the first and second borrows of the day cost the table's first
                // and second prices (500, 1000), not doubled for a friend.
                ReturningPlayer.LogInAgain("tester");
                // A few frames so the friend data is loaded before the endless page is opened.
                GameHost.Step(10);
                // Kept outside the loop for the reward check; both runs lend the same hero.
                HeroInfo lent = null;
                // The day's first and second borrow prices; with 5000 gold, the balance goes 5000
                // → 4500 → 3500.
                foreach (double price in new[] { 500d, 1000d })
                {
                    double gold = User.Me.CurrentGold;
                    Tap("UIRoot/MainMenuUI/EndlessModeButton");
                    FriendHeroListUI heroes = GameHost.Get("EndlessModeStartPage/FriendHeroList").GetComponent<FriendHeroListUI>();
                    // As a friend, the lender now shows under CurrentFriendList, and the
                    // recommended list is empty.
                    Assert.Empty(heroes.CurrentRecommendList);
                    lent = heroes.CurrentFriendList[0].GetComponent<FriendHeroUI>().ThisFriendHero;
                    Assert.Equal("lender", lent.Owner.UserName);
                    Tap(heroes.CurrentFriendList[0]);
                    Tap("EndlessModeStartPage/StartButton");
                    Assert.Equal(gold - price, User.Me.CurrentGold);
                    Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");
                    // A borrowed hero is in the run's hero list under its ID made negative; hero
                    // 4, for example, is listed as -4.
                    Assert.True(GameHeroManager.SharedInstance.curHeroIDList.Contains(-lent.HeroID), "the friend's hero runs");
                    // The run ends by itself, so the test only waits for the end screen's buttons
                    // (up to 1500).
                    Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/EndM/EndButtons"); }, 1500), "end of the run");
                    Tap("UIRoot/EndM/EndButtons/BackToMenuButton");
                    Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, 600), "main menu");
                }
                // The count shows both borrows were made on the same day.
                Assert.Equal(2, User.Me.LendHeroTimeToday);

                // The lender takes a borrow's reward (the hero's power in gold) from its inbox.
                ReturningPlayer.LogInAgain("lender");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                // One HeroLend message for each run.
                Assert.Equal(2, InBoxManager.SharedInstance.FriendsMessages.FindAll(delegate (KiiObject message) { return message.GetString("Type") == "HeroLend"; }).Count);
                // Accepts the first message only, so one reward is paid.
                Tap("friendMessages/friendsMessagePrefab(Clone)/acceptButton");
                // The reward is the hero's power rounded half away from zero, for example 1234.5 →
                // 1235.
                Assert.Equal(lendersGold + Math.Round(lent.CurrentPower, MidpointRounding.AwayFromZero), User.Me.CurrentGold);
                Assert.Empty(HeadlessEngine.Errors);
                // The reward is kept after a new start.
                ReturningPlayer.LogInAgain("lender");
                // Logging in again rereads the saved data, so this checks the reward was saved and
                // not only shown.
                Assert.Equal(lendersGold + Math.Round(lent.CurrentPower, MidpointRounding.AwayFromZero), User.Me.CurrentGold);
            }
        }

        [Fact]
        public void ARunScoresAndEndsWithTheRankUpAndTheOfferToBefriendTheLender()
        {
            using (new GameRun())
            {
                // The player's score (0) is on the rank list, one place under a robot's.
                ReturningPlayerPastStage10(5000);
                // Set by the upload callback, which RunUntil waits for.
                bool uploaded = false;
                // Puts a robot entry in the player's own area (read from the Kii user), so both
                // are on the same rank list.
                RankManager.SharedInstance.RobotUploadNewHighScore(1, "robot", 1, 100, KiiUser.CurrentUser.GetString("areaName"), 0, "robot1", 0, delegate { });
                // Uploads the player's current score, 0, so it is ranked below the robot.
                RankManager.SharedInstance.UploadNewHighScore(delegate { uploaded = true; });
                Assert.True(GameHost.RunUntil(delegate { return uploaded; }, 300), "score uploaded");
                PickTheLendersHero();
                Tap(GameHost.Get("EndlessModeStartPage/StartButton"));
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");
                // Gold before the run, so coin income can be checked at the end.
                double gold = User.Me.CurrentGold;

                // The party runs (and, with no ground here, falls until it is down); the princess's collector
                // takes the coins it touches. Short of diamonds, the revive offer is refused and its countdown leads
                // on to the end screen.
                GameObject collector = GameHost.Get("Hero_0(Clone)/CoinCollector");
                // Set on the first revive offer, after the short-of-diamonds notice has been
                // checked; later offers are left alone.
                bool refused = false;
                // The loop stops when the rank-up panel shows, or after 1500 frames.
                for (int frame = 0; frame < 1500 && !GameHost.IsShown("UIRoot/RankupM"); frame++)
                {
                    GameHost.Step(1);
                    if (!refused && GameHost.IsShown("UIRoot/RebornM"))
                    {
                        GameHost.Tap(GameHost.Get("UIRoot/RebornM/RebornButton"));
                        // With too few diamonds, the revive tap only brings up the
                        // short-of-diamonds notice.
                        refused = GameHost.Describe(GameHost.Get("UIRoot")).Contains("钻石不足");
                        Assert.True(refused, "refused");
                        Assert.True(GameHost.IsShown("UIRoot/RebornM") && Princess.SharedInstance.isDie, "still down");
                    }
                    // For each active coin within 1.5 units of the collector, the test raises the
                    // coin's OnTriggerEnter itself and passes the collector's Collider.
                    foreach (GameObject coin in GameHost.FindAll("SilverCoin(Clone)"))
                    {
                        if (coin.activeInHierarchy && Vector3.Distance(coin.transform.position, collector.transform.position) < 1.5f)
                        {
                            coin.SendMessage("OnTriggerEnter", collector.GetComponent<Collider>());
                        }
                    }
                }
                // The score is made a float and then cut to an int, so 12.9 counts as 12.
                int score = (int)(float)GameMenuManager.SharedInstance.score;
                Assert.True(score > 1, "score " + score);
                Assert.True(User.Me.CurrentGold > gold, "gold");
                // The run's score is saved as the new endless high score, as the best mark on the
                // end screen shows.
                Assert.Equal(score, User.Me.EndlessModeHighScore);
                Assert.True(GameHost.IsShown("UIRoot/EndM/BestS"), "new best");
                // Beating the robot's entry moves the player from second place to first, as the
                // labels show.
                Assert.Equal(1, User.Me.EndlessModeHighRank);
                Assert.Equal("2", Label("UIRoot/RankupM/oldRankL"));
                Assert.Equal("1", Label("UIRoot/RankupM/newRankL"));
                // The gold reward for ranking up; it must be above zero and match the panel's
                // label.
                int reward = RankManager.SharedInstance.GoldReward;
                Assert.True(reward > 0, "reward");
                Assert.Equal(reward.ToString(), Label("UIRoot/RankupM/rewardL"));

                Assert.True(refused, "revive offered");
                // After the countdown, the revive panel is gone.
                Assert.False(GameHost.IsShown("UIRoot/RebornM"));

                Tap("UIRoot/RankupM/CloseButton");
                // Closing the rank-up panel leads to the offer to add the lender as a friend.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/AddFriendM"); }, 60), "befriend offer");
                Assert.Equal("lender", Label("UIRoot/AddFriendM/friendName"));
                Tap("UIRoot/AddFriendM/AddButton");
                Assert.True(GameHost.RunUntil(delegate { return GameHost.Describe(GameHost.Get("UIRoot")).Contains("发送好友申请成功!"); }, 60), "request sent");
                // The end of the run also gives the borrowed hero back.
                Assert.False(EndlessModeManager.SharedInstance.HasLendHero);
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/EndM/EndButtons"); }, 300), "end buttons");
                Tap("UIRoot/EndM/EndButtons/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, 600), "main menu");

                // The server has put the rank-up reward into the inbox as a system gift: claimed there, kept after a
                // new start.
                ReturningPlayer.LogInAgain("tester");
                // Gold before the claim, read after a new start.
                gold = User.Me.CurrentGold;
                Tap("UIRoot/MainMenuUI/InBoxButton");
                Tap("InBox/SystemMessageButton");
                // The first row in the system message list is expected to be the rank-up gift.
                Transform row = GameHost.Get("InBox/systemMessages").transform.GetChild(0);
                // The row shows the same amount as the rank-up panel, written as "x " and the
                // number.
                Assert.Equal("x " + reward, row.Find("gold/Label").GetComponent<UILabel>().text);
                Tap(row.Find("getRewardButton").gameObject);
                Assert.Equal(gold + reward, User.Me.CurrentGold);
                ReturningPlayer.LogInAgain("tester");
                // The claimed gold is still there after a new start.
                Assert.Equal(gold + reward, User.Me.CurrentGold);
                // Unlike Assert.Empty, this lists every recorded error, one per line, when it
                // fails.
                Assert.True(HeadlessEngine.Errors.Count == 0, string.Join("\n", HeadlessEngine.Errors));
            }
        }

        [Fact]
        public void TheRunsButtonsStandPauseResumeAndLeadBackToTheMenu()
        {
            using (new GameRun())
            {
                // No gold is needed: nothing is bought and no hero is borrowed, so the start only
                // costs a medal.
                ReturningPlayerPastStage10(0);
                Tap(GameHost.Get("UIRoot/MainMenuUI/EndlessModeButton"));
                Tap(GameHost.Get("EndlessModeStartPage/StartButton"));
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");

                // The stand button sets the party's shared state to Stand.
                GameHost.Tap(GameHost.Get("UIRoot/StandB"));
                Assert.Equal(Princess.TeamState.Stand, Princess._teamState);

                // Paused, the game stands still and the controls take no taps; resumed, it counts 3, 2, 1 first.
                GameHost.Tap(GameHost.Get("UIRoot/PauseB"));
                // Pausing stops scaled time.
                Assert.Equal(0f, Time.timeScale);
                // The jump button takes no tap while the game is paused; GameHost.Tap throws, as
                // it does for any object that takes no tap.
                Assert.Throws<InvalidOperationException>(delegate { GameHost.Tap(GameHost.Get("UIRoot/JumpB")); });
                Tap("UIRoot/PauseM/ResumeButton");
                Assert.False(GameHost.IsShown("UIRoot/PauseM"));
                // Resume first shows a 3, 2, 1 countdown, with time still stopped.
                Assert.Equal("3", Label("UIRoot/PauseL"));
                // Time runs at normal speed once the countdown ends, and the label is hidden.
                Assert.True(GameHost.RunUntil(delegate { return Time.timeScale == 1f; }, 200), "resumed");
                Assert.False(GameHost.IsShown("UIRoot/PauseL"));
                // After resuming, the jump button takes a tap again without throwing.
                GameHost.Tap(GameHost.Get("UIRoot/JumpB"));

                Tap("UIRoot/PauseB");
                Tap("UIRoot/PauseM/BackToMenuButton");
                Assert.True(GameHost.RunUntil(delegate { return Player.InMainMenu; }, 600), "main menu");
                // Going back to the menu from the pause panel sets time back to normal speed, so
                // the menu is not left frozen.
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void ARunsTaskStartsAndFailsWhenTheTeamIsDownAndARetryResetsIt()
        {
            using (new GameRun())
            {
                // The 30 diamonds are added before the menu opens, so the run can pay for revives.
                ReturningPlayerPastStage10(0, delegate { User.Me.AddDiamond(30); });
                Tap(GameHost.Get("UIRoot/MainMenuUI/EndlessModeButton"));
                Tap(GameHost.Get("EndlessModeStartPage/StartButton"));
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");

                // The player takes the revive offers (diamonds: the party is back) until the run's first task (after
                // 20 s) is over.
                EndlessModeTaskManager tasks = EndlessModeTaskManager.SharedInstance;
                // Set on the first frame a task is on; the loop ends once that task is over.
                bool taskShown = false;
                int revives = 0;
                // Stops when a task has been shown and is no longer on, or after 3000 frames.
                for (int frame = 0; frame < 3000 && !(taskShown && !tasks.IsTaskOn); frame++)
                {
                    GameHost.Step(1);
                    if (GameHost.IsShown("UIRoot/RebornM"))
                    {
                        // Each revive brings the party back at once and costs
                        // GameSceneSetting.RebornPrice diamonds.
                        double diamonds = User.Me.CurrentDiamond;
                        GameHost.Tap(GameHost.Get("UIRoot/RebornM/RebornButton"));
                        revives++;
                        Assert.False(GameHost.IsShown("UIRoot/RebornM"));
                        Assert.False(Princess.SharedInstance.isDie);
                        Assert.True(GameStateManager.isGamePlaying);
                        Assert.Equal(diamonds - GameSceneSetting.RebornPrice, User.Me.CurrentDiamond);
                    }
                    // On the task's first frame, its title should show after the "new task"
                    // prefix.
                    if (tasks.IsTaskOn && !taskShown)
                    {
                        taskShown = true;
                        Assert.Equal("新任务:" + tasks.CurrentEndlessModeTask.TaskTitle, Label("EndlessTaskUIManager/TaskName"));
                    }
                }
                // With no ground here the team keeps falling (hurt, dropped, soon down): the task ends failed, no buff.
                Assert.True(taskShown, "task");
                // A failed task gives no buff.
                Assert.True(tasks.CurrentEndlessModeTask.IsTaskFailed);
                Assert.Equal(0, tasks.CurrentBuffNum);
                // The failed mark uses sprite UI_battle_4_4_2, while a finished task uses
                // UI_battle_4_4_1.
                Assert.Equal("UI_battle_4_4_2", GameHost.Get("EndlessTaskUIManager/Complete").GetComponent<UISprite>().spriteName);

                // The end screen comes once the diamonds run out and the party stays down.
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/EndM"); }, 1500), "end of the run");
                Assert.True(revives > 0, "revived");
                // Medals before the replay, to check the second run also costs one.
                int medals = User.Me.CurrentMedal;
                Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("UIRoot/EndM/EndButtons"); }, 300), "end buttons");
                // Replay starts a new run straight from the end screen.
                Tap("UIRoot/EndM/EndButtons/ReplayButton");
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "second run started");
                Assert.Equal(medals - 1, User.Me.CurrentMedal);
                // Tasks are reset for the new run: none on, none failed and no progress.
                Assert.False(tasks.IsTaskOn);
                Assert.False(tasks.CurrentEndlessModeTask.IsTaskFailed);
                Assert.Equal(0d, tasks.CurrentEndlessModeTask.TaskCurrentNum);
            }
        }

        [Fact]
        public void ADoubleJumpTaskIsDoneForItsBuffAndTheNextTaskStartsAfresh()
        {
            using (new GameRun())
            {
                // With no ground here the party never lands: every few seconds it falls, hurt by a third of its life,
                // and the pet lifts it back. The princess wears a dragon ring at its top level and heals faster than
                // that (43 a second), so the run goes on.
                ReturningPlayerPastStage10(0, delegate
                {
                    User.Me.AddNewEquipment(EquipmentManager.SharedInstance.GetEquipmentInfoByID(30));
                    // The ring just added is the last entry in the player's equipment list.
                    EquipmentInfo ring = User.Me.AllEquipmentList[User.Me.AllEquipmentList.Count - 1];
                    ring.Upgrade(1e9);
                    // Puts the ring on hero 0.
                    HeroManager.SharedInstance.GetHeroInfoByID(0).LoadNewEquipment(ring);
                });
                Tap(GameHost.Get("UIRoot/MainMenuUI/EndlessModeButton"));
                Tap(GameHost.Get("EndlessModeStartPage/StartButton"));
                Assert.True(GameHost.RunUntil(delegate { return GameStateManager.gameStarted; }, 600), "run started");

                // Tasks come a minute apart, drawn at random; the player keeps tapping jump (each lift puts the
                // princess in the air, where a tap jumps again) until a double-jump task is done.
                EndlessModeTaskManager tasks = EndlessModeTaskManager.SharedInstance;
                // Found by its own name, with no UIRoot path in front.
                GameObject jump = GameHost.Get("JumpB");
                // Stops at the first buff, or after 150000 frames.
                for (int frame = 0; frame < 150000 && tasks.CurrentBuffNum == 0; frame++)
                {
                    GameHost.Step(1);
                    // Taps on every third frame, and only while the button is showing.
                    if (frame % 3 == 0 && jump.activeInHierarchy)
                    {
                        GameHost.Tap(jump);
                    }
                }
                EndlessModeTaskInfo task = tasks.CurrentEndlessModeTask;
                // The loop stopped on the first buff, so the task that gave it must be the
                // double-jump one.
                Assert.Equal(EndlessModeTaskType.DoubleJump, task.TaskType);
                Assert.False(task.IsTaskFailed);
                Assert.Equal(task.TaskGoalNum, task.TaskCurrentNum);
                // The finished task's progress reached its goal, and it gave its reward's number
                // of buffs.
                Assert.Equal(task.TaskRewardBuffNum, tasks.CurrentBuffNum);
                Assert.Equal("UI_battle_4_4_1", GameHost.Get("EndlessTaskUIManager/Complete").GetComponent<UISprite>().spriteName);
                int buffs = tasks.CurrentBuffNum;
                // The buff label is checked by waiting, up to 300 frames, until it shows "x" and
                // the count, for example "x2".
                Assert.True(GameHost.RunUntil(delegate { return Label("EndlessTaskUIManager/Buffnum") == "x" + buffs; }, 300), "buff shown");

                // The next task starts a minute later from nothing; the buff stays for the run.
                Assert.True(GameHost.RunUntil(delegate { return tasks.IsTaskOn || GameHost.IsShown("UIRoot/EndM"); }, 4000), "next task");
                // The failure message says whether the run ended first, so a failed wait shows
                // which way it went.
                Assert.True(tasks.IsTaskOn, "next task (the run ended first: " + GameHost.IsShown("UIRoot/EndM") + ")");
                Assert.Equal(0d, tasks.CurrentEndlessModeTask.TaskCurrentNum);
                Assert.False(tasks.CurrentEndlessModeTask.IsTaskFailed);
                // Starting the new task leaves the buff count unchanged.
                Assert.Equal(buffs, tasks.CurrentBuffNum);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }
    }
}
