// Stand-in for the game's server functions on time: server_time, checkActivity.
using JsonOrg;
using KiiCorp.Cloud.Storage;

namespace GameServer
{
    internal static class Activity
    {
        // {} -> this machine's time, in milliseconds since 1970 (UTC), as TimeHelper.GetDateTime parses it.
        internal static string ServerTime(string callerId, JsonObject argument)
        {
            return ServerData.Now();
        }

        // {username} -> {isSuccess, removed}: deletes the player's "System" inbox messages whose "EndTime"
        // (milliseconds since 1970) has passed; messages without EndTime stay.
        internal static string CheckActivity(string callerId, JsonObject argument)
        {
            string id = ServerData.UserId(argument.GetString("username"));
            if (id == null)
            {
                return ServerData.Fail("用户不存在");
            }
            string inbox = KiiStore.UserBucket(id, "InBox");
            long now = KiiStore.Now();
            int removed = 0;
            foreach (Record message in ServerData.All(inbox))
            {
                if (ServerData.Text(message.Fields, "Type", "") == "System" && message.Fields.Has("EndTime")
                    && message.Fields.GetLong("EndTime") < now)
                {
                    KiiStore.DeleteObject(inbox, message.Id);
                    removed++;
                }
            }
            return new JsonObject().Put("isSuccess", true).Put("removed", removed).ToString();
        }
    }
}
