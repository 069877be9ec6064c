// Stand-in for the game's server functions on friends and their messages: findUserById, findUserByUsername,
// getRecommendUser, sendFriendRequest, addFriend, sendMedal, refreshFriendsMedalSend, heroLendReward.
// A player's friends are objects {Username, IsMedalSendToday} of its "MyFriends" bucket; messages go to "InBox".
using System;
using System.Collections.Generic;
using JsonOrg;
using KiiCorp.Cloud.Storage;

namespace GameServer
{
    internal static class Friends
    {
        private static readonly Random Chance = new Random();

        // The game data fields a player card needs, from the player's saved "UserGameData".
        private static readonly string[] ProfileFields =
        {
            "UserID", "UserTotalExp", "IsReceiveMadalOn", "TeamPower", "EndlessModeHighScore", "LastLoginTime", "BestHero", "HeadIconID"
        };

        // {userId, areaName} -> the player card (see Profile).
        internal static string FindUserById(string callerId, JsonObject argument)
        {
            Record account = ServerData.Account("UserID", argument.GetInt("userId"));
            return InArea(account, argument) ? Profile(account) : ServerData.Fail("用户信息未找到");
        }

        // {username} -> the player card.
        internal static string FindUserByUsername(string callerId, JsonObject argument)
        {
            return Profile(ServerData.Account("Username", argument.GetString("username")));
        }

        // {number, areaName} -> the card of a player picked at random from the caller's area, other than the caller
        // and its friends, among those who have saved game data.
        internal static string GetRecommendUser(string callerId, JsonObject argument)
        {
            HashSet<string> left = new HashSet<string>();
            if (callerId != null)
            {
                foreach (Record friend in ServerData.All(KiiStore.UserBucket(callerId, "MyFriends")))
                {
                    left.Add(friend.Fields.GetString("Username"));
                }
            }
            List<Record> choice = new List<Record>();
            foreach (Record account in ServerData.All(ServerData.Accounts))
            {
                string id = ServerData.UserId(account.Fields.GetString("Username"));
                if (id != callerId && InArea(account, argument) && account.Fields.GetString("UserID") != ServerData.Text(argument, "number", "")
                    && !left.Contains(account.Fields.GetString("Username")) && GameData(id) != null)
                {
                    choice.Add(account);
                }
            }
            return choice.Count == 0 ? ServerData.Fail("没有可推荐的玩家") : Profile(choice[Chance.Next(choice.Count)]);
        }

        // {myUsername, targetUserId, areaName, headIcon} -> {isSuccess} or {isSuccess: false, error}; puts a
        // "FriendRequest" message into the target's inbox.
        internal static string SendFriendRequest(string callerId, JsonObject argument)
        {
            string me = argument.GetString("myUsername");
            Record target = ServerData.Account("UserID", argument.GetInt("targetUserId"));
            if (!InArea(target, argument) || ServerData.UserId(me) == null)
            {
                return ServerData.Fail("该玩家不存在");
            }
            string targetName = target.Fields.GetString("Username");
            if (targetName == me)
            {
                return ServerData.Fail("请不要输入自己的ID");
            }
            if (Friend(me, targetName) != null)
            {
                return ServerData.Fail("你们已经是好友了");
            }
            foreach (Record message in ServerData.All(KiiStore.UserBucket(ServerData.UserId(targetName), "InBox")))
            {
                if (ServerData.Text(message.Fields, "Type", "") == "FriendRequest" && ServerData.Text(message.Fields, "Username", "") == me)
                {
                    return ServerData.Fail("已经发送过好友申请，请等待对方确认");
                }
            }
            ServerData.SendMessage(targetName, "FriendRequest", me, DisplayName(me), argument.GetInt("headIcon"), DisplayName(me) + "请求添加你为好友");
            return ServerData.Success();
        }

        // {myUsername, targetUsername, messageUri} -> {isSuccess}: both become friends (once), and the request
        // message (in the caller's inbox) is deleted.
        internal static string AddFriend(string callerId, JsonObject argument)
        {
            string me = argument.GetString("myUsername");
            string other = argument.GetString("targetUsername");
            if (ServerData.UserId(me) == null || ServerData.UserId(other) == null)
            {
                return ServerData.Fail("该玩家不存在");
            }
            foreach (string[] pair in new[] { new[] { me, other }, new[] { other, me } })
            {
                if (Friend(pair[0], pair[1]) == null)
                {
                    JsonObject friend = new JsonObject().Put("Username", pair[1]).Put("IsMedalSendToday", false);
                    ServerData.Put(KiiStore.UserBucket(ServerData.UserId(pair[0]), "MyFriends"), null, friend);
                }
            }
            string inbox = "kiicloud://" + KiiStore.UserBucket(ServerData.UserId(me), "InBox") + "/objects/";
            string uri = ServerData.Text(argument, "messageUri", "");
            if (uri.StartsWith(inbox, StringComparison.Ordinal))
            {
                KiiStore.DeleteObject(KiiStore.UserBucket(ServerData.UserId(me), "InBox"), uri.Substring(inbox.Length));
            }
            return ServerData.Success();
        }

        // {userDisplayName, myUsername, targetUserID, headIcon} -> {isSuccess}: once a day per friend (the
        // caller's friend row gets IsMedalSendToday), puts a "MedalSend" message into the friend's inbox.
        internal static string SendMedal(string callerId, JsonObject argument)
        {
            string me = argument.GetString("myUsername");
            Record target = ServerData.Account("UserID", argument.GetInt("targetUserID"));
            Record friend = target == null ? null : Friend(me, target.Fields.GetString("Username"));
            if (friend == null)
            {
                return ServerData.Fail("对方不是你的好友");
            }
            if (friend.Fields.GetBoolean("IsMedalSendToday"))
            {
                return ServerData.Fail("今天已经赠送过苹果了");
            }
            friend.Fields.Put("IsMedalSendToday", true);
            ServerData.Put(KiiStore.UserBucket(ServerData.UserId(me), "MyFriends"), friend.Id, friend.Fields);
            string from = argument.GetString("userDisplayName");
            ServerData.SendMessage(target.Fields.GetString("Username"), "MedalSend", me, from, argument.GetInt("headIcon"), from + "送给你苹果");
            return ServerData.Success();
        }

        // {username} -> {isSuccess}: a new day, every friend of the player can be given apples again.
        internal static string RefreshFriendsMedalSend(string callerId, JsonObject argument)
        {
            string id = ServerData.UserId(argument.GetString("username"));
            if (id == null)
            {
                return ServerData.Fail("该玩家不存在");
            }
            string bucket = KiiStore.UserBucket(id, "MyFriends");
            foreach (Record friend in ServerData.All(bucket))
            {
                friend.Fields.Put("IsMedalSendToday", false);
                ServerData.Put(bucket, friend.Id, friend.Fields);
            }
            return ServerData.Success();
        }

        // {myDisplayName, lendHeroName, targetUserID, rewardPrice, myUserID, areaName, headIcon} -> {isSuccess}: puts a
        // "HeroLend" message with RewardPrice (the gold the hero's owner takes) into the owner's inbox.
        internal static string HeroLendReward(string callerId, JsonObject argument)
        {
            Record target = ServerData.Account("UserID", argument.GetInt("targetUserID"));
            Record me = ServerData.Account("UserID", argument.GetInt("myUserID"));
            if (target == null)
            {
                return ServerData.Fail("该玩家不存在");
            }
            string from = argument.GetString("myDisplayName");
            string inbox = KiiStore.UserBucket(ServerData.UserId(target.Fields.GetString("Username")), "InBox");
            JsonObject message = new JsonObject()
                .Put("Type", "HeroLend")
                .Put("Username", me == null ? "" : me.Fields.GetString("Username"))
                .Put("UserDisplayName", from)
                .Put("HeadIcon", argument.GetInt("headIcon"))
                .Put("RewardPrice", argument.GetString("rewardPrice"))
                .Put("Description", from + "借用了你的英雄" + argument.GetString("lendHeroName"))
                .Put("SendTime", ServerData.Now());
            ServerData.Put(inbox, null, message);
            return ServerData.Success();
        }

        // {isSuccess, UserID, UserName (the display name), UserTotalExp, IsReceiveMadalOn, TeamPower,
        // EndlessModeHighScore (when saved), LastLoginTime, BestHero, HeadIconID}, or a failure when the player or
        // its saved game data is missing.
        private static string Profile(Record account)
        {
            string username = account == null ? null : account.Fields.GetString("Username");
            JsonObject data = GameData(ServerData.UserId(username));
            if (data == null)
            {
                return ServerData.Fail("用户信息未找到");
            }
            JsonObject card = new JsonObject().Put("isSuccess", true);
            foreach (string key in ProfileFields)
            {
                if (data.Has(key))
                {
                    card.Put(key, data.Node[key]);
                }
            }
            card.Put("UserID", account.Fields.GetInt("UserID"));
            card.Put("UserName", DisplayName(username));
            return card.ToString();
        }

        private static JsonObject GameData(string userId)
        {
            System.Text.Json.Nodes.JsonObject data = userId == null ? null : KiiStore.GetObject(KiiStore.UserBucket(userId, "MyUserData"), "UserGameData");
            return data == null ? null : new JsonObject((System.Text.Json.Nodes.JsonObject)data["fields"]);
        }

        private static bool InArea(Record account, JsonObject argument)
        {
            return account != null && (!argument.Has("areaName") || ServerData.Text(account.Fields, "AreaName", "") == argument.GetString("areaName"));
        }

        private static string DisplayName(string username)
        {
            return (string)KiiStore.GetUser(ServerData.UserId(username))["displayname"];
        }

        // The row for `friend` in the player's "MyFriends" bucket, or null.
        private static Record Friend(string username, string friend)
        {
            return ServerData.Find(KiiStore.UserBucket(ServerData.UserId(username), "MyFriends"), "Username", friend);
        }
    }
}
