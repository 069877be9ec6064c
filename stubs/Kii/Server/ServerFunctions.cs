// Stand-in for the game's own Kii server (not rebuilt here): the table of its functions by the name the game calls,
// and the store helpers they share. Each function takes the caller's user id (null before login) and the argument,
// and returns the "returnedValue" text the game reads (mostly a JSON object written as text).
using System;
using System.Collections.Generic;
using JsonOrg;
using KiiCorp.Cloud.Storage;
using Nodes = System.Text.Json.Nodes;

namespace GameServer
{
    internal delegate string ServerFunction(string callerId, JsonObject argument);

    internal static class ServerFunctions
    {
        internal static readonly Dictionary<string, ServerFunction> Table = new Dictionary<string, ServerFunction>
        {
            { "register", Accounts.Register },
            { "tryFindUser", Accounts.TryFindUser },
            { "updateDisplayName", Accounts.UpdateDisplayName },
            { "server_time", Activity.ServerTime },
            { "checkActivity", Activity.CheckActivity },
            { "findUserById", Friends.FindUserById },
            { "findUserByUsername", Friends.FindUserByUsername },
            { "getRecommendUser", Friends.GetRecommendUser },
            { "sendFriendRequest", Friends.SendFriendRequest },
            { "addFriend", Friends.AddFriend },
            { "sendMedal", Friends.SendMedal },
            { "refreshFriendsMedalSend", Friends.RefreshFriendsMedalSend },
            { "heroLendReward", Friends.HeroLendReward },
            { "uploadScore", Ranks.UploadScore },
            { "robotUploadScore", Ranks.RobotUploadScore },
            { "exchangeGifts", Shop.ExchangeGifts },
            { "queryOrder", Shop.QueryOrder },
        };
    }

    // One stored object: its id and a live view of its fields (changes go to the store with Put).
    internal class Record
    {
        internal string Id;
        internal JsonObject Fields;
    }

    internal static class ServerData
    {
        // App bucket of every registered player: UserID, Username, DisplayName, AreaName, UserUri.
        internal static readonly string Accounts = KiiStore.AppBucket("AllUserID");

        internal static List<Record> All(string bucketPath)
        {
            List<Record> list = new List<Record>();
            foreach (KeyValuePair<string, Nodes.JsonObject> entry in KiiStore.Objects(bucketPath))
            {
                list.Add(new Record { Id = entry.Key, Fields = new JsonObject((Nodes.JsonObject)entry.Value["fields"]) });
            }
            return list;
        }

        // The first object whose field equals the value (as KiiClause.Equals compares), or null.
        internal static Record Find(string bucketPath, string key, object value)
        {
            return All(bucketPath).Find(r => KiiClause.Compare(r.Fields.Node[key], JsonObject.ToNode(value)) == 0);
        }

        internal static void Put(string bucketPath, string id, JsonObject fields)
        {
            KiiStore.PutObject(bucketPath, id, fields.Node, out id);
        }

        internal static string Text(JsonObject fields, string key, string fallback)
        {
            return fields.Has(key) ? fields.GetString(key) : fallback;
        }

        internal static string Now()
        {
            return KiiStore.Now().ToString();
        }

        internal static string Success()
        {
            return new JsonObject().Put("isSuccess", true).ToString();
        }

        internal static string Fail(string error)
        {
            return new JsonObject().Put("isSuccess", false).Put("error", error).ToString();
        }

        internal static string UserId(string username)
        {
            return KiiStore.FindUser("username", username);
        }

        internal static Record Account(string key, object value)
        {
            return Find(Accounts, key, value);
        }

        // A message into a player's "InBox" bucket, as InBoxManager and the message rows read it.
        internal static void SendMessage(string username, string type, string fromUsername, string fromDisplayName, object headIcon, string description)
        {
            JsonObject message = new JsonObject()
                .Put("Type", type)
                .Put("Username", fromUsername)
                .Put("UserDisplayName", fromDisplayName)
                .Put("HeadIcon", headIcon)
                .Put("Description", description)
                .Put("SendTime", Now());
            Put(KiiStore.UserBucket(UserId(username), "InBox"), null, message);
        }
    }
}
