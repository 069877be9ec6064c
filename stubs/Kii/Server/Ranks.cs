// Stand-in for the game's server functions on the endless-mode rank: uploadScore, robotUploadScore. Scores are
// objects of the app bucket <AreaName>"Rank" (DisplayName, HeroNumber, HighScore, TeamPower, Zodiac, HeadIcon, and
// UserID + Uri for players or RobotID for robots), as RankManager queries them.
using JsonOrg;
using KiiCorp.Cloud.Storage;

namespace GameServer
{
    internal static class Ranks
    {
        // Gold for each place a player climbs.
        private const int GoldPerPlace = 10;

        // {Uri, HeroNumber, DisplayName, HighScore, TeamPower, AreaName, Zodiac, UserID, HeadIcon} ->
        // {isSuccess, oldRankNum (-1 when the player had no score), newRankNum, rewardGold}. The stored score only grows;
        // a reward is paid into the player's inbox (the Uri's) as a system message with that gold, claimed there.
        internal static string UploadScore(string callerId, JsonObject argument)
        {
            string bucket = KiiStore.AppBucket(argument.GetString("AreaName") + "Rank");
            Record row = ServerData.Find(bucket, "UserID", argument.GetInt("UserID"));
            int oldRank = row == null ? -1 : Rank(bucket, row.Fields.GetInt("HighScore"));
            JsonObject score = Score(argument, row).Put("UserID", argument.GetInt("UserID")).Put("Uri", argument.GetString("Uri"));
            ServerData.Put(bucket, row == null ? null : row.Id, score);
            int newRank = Rank(bucket, score.GetInt("HighScore"));
            int reward = oldRank == -1 || newRank >= oldRank ? 0 : (oldRank - newRank) * GoldPerPlace;
            if (reward > 0)
            {
                string uri = argument.GetString("Uri");
                ServerData.Put(KiiStore.UserBucket(uri.Substring(uri.LastIndexOf('/') + 1), "InBox"), null, new JsonObject()
                    .Put("Type", "System")
                    .Put("Title", "排名提升奖励")
                    .Put("Content", "你的排名从第" + oldRank + "名升到第" + newRank + "名，获得金币" + reward)
                    .Put("SendTime", ServerData.Now())
                    .Put("Attachment", true)
                    .Put("Special", false)
                    .Put("Gold", reward)
                    .Put("Diamond", 0));
            }
            return new JsonObject().Put("isSuccess", true).Put("oldRankNum", oldRank).Put("newRankNum", newRank)
                .Put("rewardGold", reward).ToString();
        }

        // {HeroNumber, DisplayName, HighScore, TeamPower, AreaName, Zodiac, RobotID, HeadIcon} -> {isSuccess}.
        internal static string RobotUploadScore(string callerId, JsonObject argument)
        {
            string bucket = KiiStore.AppBucket(argument.GetString("AreaName") + "Rank");
            Record row = ServerData.Find(bucket, "RobotID", argument.GetString("RobotID"));
            ServerData.Put(bucket, row == null ? null : row.Id, Score(argument, row).Put("RobotID", argument.GetString("RobotID")));
            return ServerData.Success();
        }

        private static JsonObject Score(JsonObject argument, Record row)
        {
            int best = argument.GetInt("HighScore");
            if (row != null && row.Fields.GetInt("HighScore") > best)
            {
                best = row.Fields.GetInt("HighScore");
            }
            return new JsonObject()
                .Put("DisplayName", argument.GetString("DisplayName"))
                .Put("HeroNumber", argument.GetInt("HeroNumber"))
                .Put("HighScore", best)
                .Put("TeamPower", argument.GetDouble("TeamPower"))
                .Put("Zodiac", argument.GetInt("Zodiac"))
                .Put("HeadIcon", argument.GetInt("HeadIcon"));
        }

        // 1 + the number of scores above, as RankManager counts a player's place.
        private static int Rank(string bucket, int highScore)
        {
            int above = 0;
            foreach (Record row in ServerData.All(bucket))
            {
                if (row.Fields.Has("HighScore") && row.Fields.GetDouble("HighScore") > highScore)
                {
                    above++;
                }
            }
            return above + 1;
        }
    }
}
