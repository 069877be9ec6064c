// Friends, inbox, rank list, gift codes and sharing: two players of one Kii store act on each other through the
// main menu's pages.
using System.IO;
using Host;
using KiiCorp.Cloud.Storage;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// The players act through one Kii store, the folder GameRun made for this test, so accounts
    /// registered here can find one another.
    /// </summary>
    [Collection("Engine")]
    public class SocialTests
    {
        [Fact]
        public void FindAPlayerBefriendAndSendApples()
        {
            using (new GameRun())
            {
                // Both accounts are registered and saved before either logs in again, so each
                // already exists in the store when the other looks it up.
                Newcomer("bob", 0);
                Newcomer("alice", 0);
                LogIn("alice");
                Tap("UIRoot/MainMenuUI/FriendButton");
                Tap("FriendUIManager/SearchButton");
                // This is read before any search: the recommended list's first row is the other
                // account.
                Assert.Equal("bob", Label("recomfFriendList/BetterGrid/recomFriendItemPrefab(Clone)/userName"));
                // The found player's page comes with a search.
                Assert.False(GameHost.IsShown("RecomFriend/findFriendPage"));
                // GameHost.Type fills the ID field. The find page stays hidden until the search
                // button is tapped, and then it must show bob.
                GameHost.Type(Get("RecomFriend/inputID"), "10001");
                Tap("RecomFriend/searchButton");
                Assert.True(GameHost.IsShown("RecomFriend/findFriendPage"));
                Assert.Equal("bob", Label("findFriendPage/nameLabel"));
                Tap("findFriendPage/addFriendButton");

                // Changing player means a new start logged in as the other account; alice's
                // request reaches bob's inbox this way.
                LogIn("bob");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                Assert.Equal("alice", Label("friendMessages/friendsMessagePrefab(Clone)/senderName"));
                Tap("friendMessages/friendsMessagePrefab(Clone)/acceptButton");
                Tap("InBox/closeButton");
                Tap("UIRoot/MainMenuUI/FriendButton");
                Assert.Equal("alice", Label("MyFriend/friendList/BetterGrid/friendItemPrefab(Clone)/userName"));
                // The medal button on the friend's row marks that friend as sent today. Alice only
                // sees the apples after her own new start.
                Tap("friendItemPrefab(Clone)/medalButton");
                Assert.True(FriendsManager.SharedInstance.MyFriendList[0].IsMedalSendToday);

                LogIn("alice");
                // The count is taken before accepting, so the check is on the gain: accepting
                // bob's message adds 2 and leaves no friend messages.
                int apples = User.Me.CurrentMedal;
                Assert.Equal("bob", FriendsManager.SharedInstance.MyFriendList[0].UserName);
                Tap("UIRoot/MainMenuUI/InBoxButton");
                Tap("friendMessages/friendsMessagePrefab(Clone)/acceptButton");
                Assert.Equal(apples + 2, User.Me.CurrentMedal);
                Assert.Empty(InBoxManager.SharedInstance.FriendsMessages);
                // The main task "广交好友" counts the one friend.
                Tap("InBox/closeButton");
                Tap("UIRoot/MainMenuUI/TaskButton");
                // With one friend, task11's label must read progress 1 of 3.
                Assert.Equal("任务进度(1/3)", Label("UIRoot/TaskUI/mainbg/List/task11/GetLabel"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void ARefusedRequestIsGoneAndMakesNoFriends()
        {
            using (new GameRun())
            {
                Newcomer("bob", 0);
                Newcomer("alice", 0);
                LogIn("alice");
                Tap("UIRoot/MainMenuUI/FriendButton");
                Tap("FriendUIManager/SearchButton");
                Tap("recomfFriendList/BetterGrid/recomFriendItemPrefab(Clone)/addFriendButton");

                LogIn("bob");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                // Refusing is the cancel button. Closing and reopening the inbox rebuilds its
                // list, which must then have no row, no pending message and no friend.
                Tap("friendMessages/friendsMessagePrefab(Clone)/cancelButton");
                Tap("InBox/closeButton");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                Assert.Null(GameHost.Find("friendMessages/friendsMessagePrefab(Clone)"));
                Assert.Empty(InBoxManager.SharedInstance.FriendsMessages);
                Assert.Empty(FriendsManager.SharedInstance.MyFriendList);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void SystemMessageGiftIsClaimedOnceAndExpiredOnesGo()
        {
            using (new GameRun())
            {
                Newcomer("carol", 0);
                // The operator's messages: one past its end time, one with gold and gems.
                PutSystemMessage("old", "Expired", 1000, 1, 1);
                // An endTime of 0 makes PutSystemMessage leave EndTime unset, so this gift has no
                // end time. Both messages go into carol's bucket, as she is the current Kii user.
                PutSystemMessage("gift", "Welcome", 0, 500, 20);
                LogIn("carol");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                Tap("InBox/SystemMessageButton");
                // Both were listed when the main menu came up, before the expired one was removed (checkActivity):
                // claiming it gives nothing.
                Transform rows = Get("InBox/systemMessages").transform;
                Assert.Equal(2, rows.childCount);
                // Both claim buttons are found before either tap, so neither lookup depends on
                // what the other tap does to the rows.
                GameObject[] claims = { rows.GetChild(0).Find("getRewardButton").gameObject, rows.GetChild(1).Find("getRewardButton").gameObject };
                foreach (GameObject claim in claims)
                {
                    Tap(claim);
                }
                // Both were tapped, yet the totals are only the gift's 500 gold and 20 diamonds;
                // the expired message's 1 gold and 1 diamond were not added.
                Assert.Equal(500d, User.Me.CurrentGold);
                Assert.Equal(20d, User.Me.CurrentDiamond);

                Tap("InBox/closeButton");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                // After reopening, no system message is left. The new start after it keeps the
                // same totals, so the gift is not paid a second time.
                Assert.Empty(InBoxManager.SharedInstance.SystemMessages);
                LogIn("carol");
                Assert.Equal(500d, User.Me.CurrentGold);
                Assert.Equal(20d, User.Me.CurrentDiamond);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void DetailPanelsGiveTheirAttachments()
        {
            using (new GameRun())
            {
                Newcomer("carol", 0);
                PutSystemMessage("gold", "Gold", 0, 300, 0);
                // This message is first saved with an attachment of no gold and no diamonds. It is
                // then turned into a special one carrying stones and saved again.
                KiiObject stones = PutSystemMessage("stones", "Stones", 0, 0, 0);
                stones["Attachment"] = false;
                stones["Special"] = true;
                stones["SpeType"] = "Stone";
                // The assertions below expect this message to give 3 soul stones of hero 4.
                stones["SpeValue"] = "4#3";
                Save(stones);
                LogIn("carol");
                Tap("UIRoot/MainMenuUI/InBoxButton");
                Tap("InBox/SystemMessageButton");
                // Rows are picked by title. A plain attachment opens detailSystemMessage and a
                // special one opens specialSystemMessageDetail, each with its own claim button.
                Tap(SystemMessageRow("Gold"));
                Tap("InBox/detailSystemMessage/getRewardButton");
                Tap(SystemMessageRow("Stones"));
                Tap("InBox/specialSystemMessageDetail/getRewardButton");

                Assert.Equal(300d, User.Me.CurrentGold);
                Assert.Equal(3, User.Me.GetSoulStoneNumberByHeroID(4));
                Assert.Empty(InBoxManager.SharedInstance.SystemMessages);
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void RankListShowsTheAreaAndTheZodiac()
        {
            using (new GameRun())
            {
                // Zodiacs 3 and 5 differ, so the total list holds both players and the zodiac list
                // only the viewer.
                Newcomer("bob", 3);
                Newcomer("alice", 5);
                LogIn("bob");
                // Each score is uploaded while its own player is logged in, because
                // UploadHighScore sends User.Me's score.
                UploadHighScore(3000);
                LogIn("alice");
                UploadHighScore(5000);
                Tap("UIRoot/MainMenuUI/RankButton");
                // The list puts the higher score first: alice's 5000 above bob's 3000, and alice's
                // own entry has rank value 1.
                Assert.Equal(new[] { "alice", "bob" }, RowNames("totalRankUserList/BetterGrid"));
                Assert.Equal(1, Get("RankList/myRankInfo").GetComponent<RankItemUI>().ThisRankUser.RankValue);
                Tap("RankList/zodiacRankButton");
                // Only players sharing alice's zodiac, 5, are listed here, so bob with zodiac 3 is
                // left out.
                Assert.Equal(new[] { "alice" }, RowNames("zodiacRankUserList/BetterGrid"));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        [Fact]
        public void GiftCodeGivesOnceAndAScreenshotIsShared()
        {
            using (new GameRun())
            {
                Newcomer("dan", 0);
                LogIn("dan");
                // The activities page's code button opens the gift code window.
                Tap("UIRoot/MainMenuUI/Activity");
                // The same code goes in twice, but only the first round checks the reward windows.
                // The totals after the loop equal one gift, so the second entry gives nothing.
                for (int i = 0; i < 2; i++)
                {
                    Tap("SuperActivityUI/CodeButton");
                    GameHost.Type(Get("ChangeCode/Input"), "WELCOME2026");
                    Tap("ChangeCode/ChangeButton");
                    if (i == 0)
                    {
                        // The window closes; the gift's window stays, and its messages follow one another.
                        Assert.False(GameHost.IsShown("UIRoot/ChangeCode"));
                        Assert.Equal("新手礼包", Label("UIRoot/RewardUI/titleL"));
                        // Each RunUntil waits up to 100 frames. The diamond message must appear
                        // first, and the gold message replaces it later.
                        Assert.True(GameHost.RunUntil(delegate { return GameHost.IsShown("ShortMessage(Clone)") && Label("ShortMessage(Clone)/content") == "已获得钻石x50!"; }, 100), "diamonds message");
                        Assert.True(GameHost.RunUntil(delegate { return Label("ShortMessage(Clone)/content") == "已获得金币x1000!"; }, 100), "gold message");
                        Tap("UIRoot/RewardUI/Quitbutton");
                        Assert.False(GameHost.IsShown("UIRoot/RewardUI"));
                    }
                }
                Assert.Equal(1000d, User.Me.CurrentGold);
                Assert.Equal(50d, User.Me.CurrentDiamond);
                // Besides the gold and diamonds announced, the gift holds 5 soul stones of hero 2.
                Assert.Equal(5, User.Me.GetSoulStoneNumberByHeroID(2));
                // The gift is kept after a new start.
                LogIn("dan");
                Assert.Equal(1000d, User.Me.CurrentGold);
                Assert.Equal(50d, User.Me.CurrentDiamond);
                Assert.Equal(5, User.Me.GetSoulStoneNumberByHeroID(2));

                Tap("UIRoot/MainMenuUI/RankButton");
                Tap("RankList/ShareButton");
                // Sharing from the rank list counts one share for the tasks and writes the
                // screenshot file under the persistent data path, which GameRun set to this test's
                // folder.
                Assert.Equal(1, TaskManager.SharedInstance.ShareTimes);
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, ShareManager.STATISTIC_SCREENSHOT)));
                Assert.Empty(HeadlessEngine.Errors);
            }
        }

        // A new player registered from the start, with the opening played (zodiac chosen, tutorials saved as done).
        private static void Newcomer(string name, int zodiac)
        {
            // Every newcomer also has the Rank tutorial done. The zodiac is set in beforeSave so
            // the saved account holds it.
            ReturningPlayer.Register(name, "Rank", delegate { User.Me.SetZodiac(zodiac); });
        }

        // A new start of the game, logged in, with the main menu's first answers in.
        private static void LogIn(string name)
        {
            ReturningPlayer.LogInAgain(name);
            // Ten more frames after LogInAgain's own waits, so the main menu's first answers are
            // in before the test taps.
            GameHost.Step(10);
        }

        // As the end of an endless run does.
        private static void UploadHighScore(int score)
        {
            // The score is stored on the user, then uploaded. The callback sets done, and the test
            // fails if that doesn't happen within 100 frames.
            User.Me.SetEndlessModeHighScore(score);
            bool done = false;
            RankManager.SharedInstance.UploadNewHighScore(delegate { done = true; });
            Assert.True(GameHost.RunUntil(delegate { return done; }, 100), "uploaded");
        }

        private static KiiObject PutSystemMessage(string id, string title, long endTime, int gold, int diamond)
        {
            // The object is created in the current Kii user's InBox bucket under the given id, so
            // a user must be logged in; callers here use the last one registered.
            KiiObject message = KiiUser.CurrentUser.Bucket("InBox").NewKiiObject(id);
            message["Type"] = "System";
            message["Title"] = title;
            message["Content"] = title;
            message["SendTime"] = "1765670400000";
            message["Attachment"] = true;
            message["Special"] = false;
            message["Gold"] = gold;
            message["Diamond"] = diamond;
            // EndTime is written only when endTime is above zero; 0 or less leaves the message
            // without one.
            if (endTime > 0)
            {
                message["EndTime"] = endTime;
            }
            Save(message);
            return message;
        }

        private static void Save(KiiObject message)
        {
            bool done = false;
            // The callback sets done once the save finishes. RunUntil steps the engine until then,
            // failing the test after 100 frames.
            message.SaveAllFields(true, delegate { done = true; });
            Assert.True(GameHost.RunUntil(delegate { return done; }, 100), "message put");
        }

        private static GameObject SystemMessageRow(string title)
        {
            // Goes by the message's Title field, not by row order; it returns null if no row
            // matches.
            foreach (SystemMessageUI row in Get("InBox/systemMessages").GetComponentsInChildren<SystemMessageUI>())
            {
                if (row.ThisMessage.GetString("Title") == title)
                {
                    return row.gameObject;
                }
            }
            return null;
        }

        private static string[] RowNames(string list)
        {
            Transform rows = Get(list).transform;
            string[] names = new string[rows.childCount];
            for (int i = 0; i < rows.childCount; i++)
            {
                // Names are returned in the grid's child order, so callers can compare the ranking
                // order itself.
                names[i] = rows.GetChild(i).GetComponent<RankItemUI>().ThisRankUser.DisplayName;
            }
            return names;
        }

        private static GameObject Get(string path)
        {
            // As a member of this class, this Get takes priority over any Get brought in by the
            // using static of Ui.
            return GameHost.Get(path);
        }
    }
}
