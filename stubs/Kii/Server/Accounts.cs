// Stand-in for the game's server functions on accounts: register, tryFindUser, updateDisplayName.
using JsonOrg;
using KiiCorp.Cloud.Storage;
using Nodes = System.Text.Json.Nodes;

namespace GameServer
{
    internal static class Accounts
    {
        // The area every player registers in: its rank bucket is AreaName + "Rank".
        internal const string AreaName = "default";

        // Game ids are given in order from this one.
        private const int FirstUserId = 10001;

        // {username, password} -> {isSuccess, UserID} or {isSuccess: false, error}. Makes the Kii user (display
        // name = username; fields areaName and number = the game id) and its row in the AllUserID bucket.
        internal static string Register(string callerId, JsonObject argument)
        {
            string username = ServerData.Text(argument, "username", "");
            string password = ServerData.Text(argument, "password", "");
            if (username.Length == 0 || password.Length == 0)
            {
                return ServerData.Fail("用户名和密码不能为空");
            }
            if (ServerData.UserId(username) != null)
            {
                return ServerData.Fail("该用户名已被注册");
            }
            int userId = FirstUserId;
            foreach (Record account in ServerData.All(ServerData.Accounts))
            {
                userId = System.Math.Max(userId, account.Fields.GetInt("UserID") + 1);
            }
            Nodes.JsonObject fields = new Nodes.JsonObject();
            fields["areaName"] = AreaName;
            fields["number"] = userId.ToString();
            string id = KiiStore.CreateUser(username, password, username, fields);
            ServerData.Put(ServerData.Accounts, null, new JsonObject()
                .Put("UserID", userId)
                .Put("Username", username)
                .Put("DisplayName", username)
                .Put("AreaName", AreaName)
                .Put("UserUri", "kiicloud://users/" + id));
            return new JsonObject().Put("isSuccess", true).Put("UserID", userId).ToString();
        }

        // {username} -> {isExisted}.
        internal static string TryFindUser(string callerId, JsonObject argument)
        {
            bool found = ServerData.UserId(argument.GetString("username")) != null;
            return new JsonObject().Put("isExisted", found).ToString();
        }

        // {newDisplayName, username} -> {isSuccess} or {isSuccess: false, error} when empty or another player's name.
        internal static string UpdateDisplayName(string callerId, JsonObject argument)
        {
            string name = argument.GetString("newDisplayName");
            string username = argument.GetString("username");
            Record account = ServerData.Account("Username", username);
            Record other = ServerData.Account("DisplayName", name);
            if (name.Trim().Length == 0)
            {
                return ServerData.Fail("昵称不能为空");
            }
            if (account == null)
            {
                return ServerData.Fail("用户不存在");
            }
            if (other != null && other.Id != account.Id)
            {
                return ServerData.Fail("该昵称已存在");
            }
            account.Fields.Put("DisplayName", name);
            ServerData.Put(ServerData.Accounts, account.Id, account.Fields);
            Nodes.JsonObject user = KiiStore.GetUser(ServerData.UserId(username));
            user["displayname"] = name;
            user["modified"] = KiiStore.Now();
            KiiStore.Save();
            return ServerData.Success();
        }
    }
}
