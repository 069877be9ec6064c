// Daily sign-in, activities and tasks: a player past the opening taps the main menu's pages and claims rewards.
using System;
using Host;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, never in parallel; every test here
    /// drives the same static singletons (User.Me and the SharedInstance managers) through a
    /// GameRun, so two runs must not overlap.
    /// </summary>
    [Collection("Engine")]
    public class DailyTests
    {
        /// <summary>
        /// The one account every test in this class uses, so LogInAgain(Name) comes back to the
        /// same saved data.
        /// </summary>
        private const string Name = "tester";

        [Fact]
        public void TodaysSignInRewardIsClaimedOnce()
        {
            // The using block disposes the run when the test ends, also when an assertion throws,
            // so the next test starts from a new run.
            using (new GameRun())
            {
                // Brings the player to the main menu, which must be showing before its Daily
                // button can be tapped; "Task" is passed as the second argument as it stands.
                ReturningPlayer.LogIn(Name, "Task");
                Tap("UIRoot/MainMenuUI/Daily");
                // A later day's cell takes no tap.
                Transform days = GameHost.Get("UIRoot/DailyRegisterUI/Days").transform;
                // Tap throws InvalidOperationException on an object that takes no tap. GetChild is
                // zero-based, so child 1 is the second day's cell, which cannot be claimed on day
                // one.
                Assert.Throws<InvalidOperationException>(() => Tap(days.GetChild(1).gameObject));
                // A new account starts with no gold, so every gold figure below is the sum of the
                // rewards claimed.
                Assert.Equal(0d, User.Me.CurrentGold);
                // Claiming day one pays 1000 gold: 0 + 1000.
                Tap("UIRoot/DailyRegisterUI/LoginButton");
                Assert.Equal(1000d, User.Me.CurrentGold);
                Assert.Equal("1", Label("UIRoot/DailyRegisterUI/RegisterDay"));

                // A second tap on the same day pays nothing, so gold stays at 1000.
                Tap("UIRoot/DailyRegisterUI/LoginButton");
                Assert.Equal(1000d, User.Me.CurrentGold);

                // The same server day after a new start: still claimed.
                ReturningPlayer.LogInAgain(Name);
                // The login rebuilds the menu, so the calendar has to be opened again before its
                // button can be tapped.
                Tap("UIRoot/MainMenuUI/Daily");
                Tap("UIRoot/DailyRegisterUI/LoginButton");
                Assert.Equal(1000d, User.Me.CurrentGold);
                // Still day 1: the claim was kept across the new start, not only held in memory.
                Assert.Equal(1, DailyRegesterManager.SharedInstance.GetRewardDay);
                // Any error recorded during the run fails the test, even when every value above
                // matched.
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void EventBannerOpensTheSevenDayPageWhereDayOneIsClaimed()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn(Name, "Task");
                // The event banner is up as soon as the main menu is reached, with no tap needed.
                Assert.True(GameHost.IsShown("UIRoot/Activity/ActivityBG"), "event banner");
                Tap("UIRoot/Activity/ActivityBG/GoButton");
                Assert.Equal("活动期间累计登录即可领取丰厚奖励", Label("UIRoot/SuperActivityUI/Sevenday/Describe"));

                // The row is made from the Day prefab, and Unity adds "(Clone)" to the name of an
                // instantiated object.
                const string dayOne = "UIRoot/SuperActivityUI/Sevenday/List/Day(Clone)/";
                Assert.Equal("第1天", Label(dayOne + "Title"));
                Tap(dayOne + "GetButton");
                // This test claims no daily sign-in, so the 5000 gold all comes from day one of
                // this page, and the medals are the starting count plus 5.
                Assert.Equal(5000d, User.Me.CurrentGold);
                Assert.Equal(GeneralSettings.IniMedal + 5, User.Me.CurrentMedal);
                // Once claimed, the row swaps its GetButton for the Received mark, so day one
                // cannot be tapped a second time.
                Assert.False(GameHost.IsShown(dayOne + "GetButton"));
                Assert.True(GameHost.IsShown(dayOne + "Received"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void SdkLoginScreenShowsTheBulletinsAnnouncement()
        {
            using (new GameRun())
            {
                Assert.True(Player.StartToLoginScreen(), "login screen");
                // A WWW request is done only on a frame after it was made, so a few frames must
                // pass before its result can be read.
                GameHost.Step(5);
                // As the SDK build's login screen does once the update check is done.
                LoginUIManager.SharedInstance.MiLogin();
                GameHost.Step(5);
                // Only the start of the bulletin text is checked, so the rest of the announcement
                // can change without failing the test.
                Assert.StartsWith("欢迎来到游戏！", Label("UIRoot/Bulletin/Text"));
                Tap("UIRoot/Bulletin/CloseButton");
                Assert.False(GameHost.IsShown("UIRoot/Bulletin"));
                Assert.True(GameHost.IsShown("UIRoot/LoginButtons/AndroidLoginButton"), "enter-game button");
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void TasksShowProgressFromPlayAndPayTheirRewards()
        {
            using (new GameRun())
            {
                // Claiming the sign-in first gives task12 its one counted day, and the calendar is
                // closed so the task button can take a tap.
                ReturningPlayer.LogIn(Name, "Task");
                Tap("UIRoot/MainMenuUI/Daily");
                Tap("UIRoot/DailyRegisterUI/LoginButton");
                Tap("UIRoot/DailyRegisterUI/CloseButton");
                Tap("UIRoot/MainMenuUI/TaskButton");

                // Main tasks: sign-in days and friends (none) counted; a new player's pet completes "unlock a pet",
                // whose claim pays 20 diamonds and moves the task on to its next level.
                const string main = "UIRoot/TaskUI/mainbg/List/";
                // task12 counts sign-in days (1 of 7), task11 counts friends (0 of 3) and task9
                // counts unlocked pets (1 of 1).
                Assert.Equal("任务进度(1/7)", Label(main + "task12/GetLabel"));
                Assert.Equal("任务进度(0/3)", Label(main + "task11/GetLabel"));
                Assert.Equal("任务进度(1/1)", Label(main + "task9/GetLabel"));
                Tap(main + "task9/GetButton");
                // Diamonds start at 0, so the claim leaves exactly the task's 20.
                Assert.Equal(20d, User.Me.CurrentDiamond);
                // The claim moves the task on to its next level, whose target is 2.
                Assert.Equal("任务进度(1/2)", Label(main + "task9/GetLabel"));

                // Daily tasks: five drawn; the third (given a diamond first reward, which its row shows) is played to
                // its target (as the game reports each play), shows first, is claimed, and goes to the end of the list
                // as finished.
                DailyTaskInfo drawn = TaskManager.SharedInstance.thisDailyTaskInfo[2];
                // A copy of the drawn task with fixed rewards: 30 diamonds first and then EXP, so
                // the claim below leaves 20 + 30 = 50 diamonds.
                DailyTaskInfo task = new DailyTaskInfo(drawn.TaskID, drawn.TargetValue, RewardType.DIAMOND, 30, RewardType.EXP, drawn.RewardNum, drawn.TaskName, drawn.TaskDescribe);
                task.isstarted = true;
                task.SetPositionID(2);
                // Put back in the slot it came from, index 2, so the list still holds five tasks.
                TaskManager.SharedInstance.thisDailyTaskInfo[2] = task;
                // One report per unit of the target (a target of 4 takes four calls), so progress
                // ends exactly on the target.
                for (int i = 0; i < task.TargetValue; i++)
                {
                    TaskManager.SharedInstance.SetDailyTaskValue(task.TaskID);
                }
                Tap("UIRoot/TaskUI/DailyTab");
                const string daily = "UIRoot/TaskUI/bgdaily/List/";
                double exp = User.Me.TotalExp;
                // A finished task that has not been claimed is listed first, so row task0 is the
                // task set up above.
                Tap(daily + "task0/GetButton");
                Assert.Equal(50d, User.Me.CurrentDiamond);
                Assert.Equal(exp + task.RewardNum2, User.Me.TotalExp);
                // After the claim, the task moves to the last of the five rows, task4, and is
                // marked finished.
                Assert.True(GameHost.IsShown(daily + "task4/Finished"), "finished row last");
                // A finished row puts "*" in front of its description.
                Assert.Equal("*" + task.TaskDescribe, Label(daily + "task4/taskDescribeLabel"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void CalendarIconsShowTheRewardsTheDaysGive()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn(Name, "Task");
                Tap("UIRoot/MainMenuUI/Daily");
                DailyRegesterUIManager calendar = GameHost.Get("UIRoot/DailyRegisterUI").GetComponent<DailyRegesterUIManager>();

                // Day 7: hero 2's soul stones (GetSoulstone, sprites 1-based); day 21: artifact row 1 (GetArtifact),
                // the one GiveArtifact adds pieces to.
                Transform stone = calendar.RegisterUIList[6].transform.Find("Rewardbg/soulstonebg(Clone)");
                // Hero 2's icon is "Hero_3" because the sprite names count from 1 (2 + 1 = 3).
                Assert.Equal("Hero_3", stone.Find("SoulStoneIcon").GetComponent<UISprite>().spriteName);
                // The soul stone row shows its icon but hides its name label.
                Assert.False(stone.Find("SoulStoneName").gameObject.activeSelf);
                Transform artifact = calendar.RegisterUIList[20].transform.Find("Rewardbg/artifactbg(Clone)");
                // The artifact icon's sprite name is the artifact's ID followed by "_3".
                Assert.Equal(ArtifactManager.SharedInstance.ArtifactList[1].ArtifactID + "_3", artifact.Find("ArtifactIcon").GetComponent<UISprite>().spriteName);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void ANewServerDayOpensTheNextSignInDayAndRedrawsDailyTasks()
        {
            using (new GameRun())
            {
                ReturningPlayer.LogIn(Name, "Task");
                Tap("UIRoot/MainMenuUI/Daily");
                Tap("UIRoot/DailyRegisterUI/LoginButton");
                // Gives the first daily task one unit of progress, so a redraw on the new day has
                // something to reset.
                TaskManager.SharedInstance.SetDailyTaskValue(TaskManager.SharedInstance.thisDailyTaskInfo[0].TaskID);
                // The progress is saved to the server, and the frames that follow let the save
                // finish.
                ServerDataManager.SharedInstance.SaveGameData();
                GameHost.Step(5);

                // Must run before LogInAgain, because the game reads the last login time when the
                // player logs in.
                LastLoginWasYesterday();
                ReturningPlayer.LogInAgain(Name);
                Tap("UIRoot/MainMenuUI/Daily");
                Tap("UIRoot/DailyRegisterUI/LoginButton");
                // The second day's claim adds another 1000: 1000 + 1000 = 2000.
                Assert.Equal(2000d, User.Me.CurrentGold);
                Assert.Equal("2", Label("UIRoot/DailyRegisterUI/RegisterDay"));
                // Every task drawn for the new day starts at 0, so the unit added on the previous
                // day is gone.
                Assert.All(TaskManager.SharedInstance.thisDailyTaskInfo, delegate (DailyTaskInfo task) { Assert.Equal(0d, task.CurrentValue); });
                Assert.Equal(2, ActivityManager.SharedInstance.DailyloginDay);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // The server's record of the player's last login moved back a day (as when the player comes back the next
        // day); the game reads it at the next login.
        internal static void LastLoginWasYesterday()
        {
            // Set from inside the save callback; RunUntil below keeps running frames until it
            // turns true.
            bool saved = false;
            // Refers to the stored object by its key in the player's bucket; Refresh then fills it
            // with the server's copy before it is changed.
            KiiObject data = KiiUser.CurrentUser.Bucket("MyUserData").NewKiiObject("UserGameData");
            data.Refresh(delegate (KiiObject stored, Exception e)
            {
                Assert.Null(e);
                // The game's own last login time moved back one day, converted with
                // TimeHelper.GetTimeStamp and stored as a string.
                stored["LastLoginTime"] = TimeHelper.GetTimeStamp(User.Me.LastLoginTime.AddDays(-1)).ToString();
                stored.SaveAllFields(true, delegate (KiiObject done, Exception e2) { saved = e2 == null; });
            });
            // The save's callback runs on a later frame, so the test waits for it, with 30 as the
            // limit.
            Assert.True(GameHost.RunUntil(delegate { return saved; }, 30), "saved");
        }
    }
}
