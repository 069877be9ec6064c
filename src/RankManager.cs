/*
 * Keeps the client-side copy of the endless-mode leaderboards stored in Kii Cloud and sends the
 * player's new high score to server code. The overall and zodiac boards both read one bucket,
 * named by the current Kii user's "areaName" attribute plus "Rank", sorted by HighScore
 * descending. Results are rebuilt into the two public RankUser lists through the private Add
 * helpers, which number entries from 1. The player's own rank on each board is counted separately,
 * and the upload stores the server's old rank, new rank and gold reward in properties. Every Kii
 * call is asynchronous, so these values change only once the matching callback has run.
 */
using KiiCorp.Cloud.Storage;
using JsonOrg;
using System.Collections.Generic;
using System;
using UnityEngine;

public class RankManager {
    /// <summary>
    /// Backing field for SharedInstance, created on first access.
    /// </summary>
    static RankManager instance;

    public static RankManager SharedInstance {
        get {
            if (instance == null) {
                instance = new RankManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Filled by RefreshTotalRankList in descending HighScore order and cleared only when a query
    /// succeeds, so a failed refresh leaves the previous entries in place.
    /// </summary>
    public List<RankUser> TotalRankUserList = new List<RankUser>();
    /// <summary>
    /// Same as TotalRankUserList but holds only players of the current player's zodiac; filled by
    /// RefreshZodiacRankUserList.
    /// </summary>
    public List<RankUser> ZodiacRankUserList = new List<RankUser>();

    /// <summary>
    /// -1 until GetMyTotalRankValue or GetMyZodiacRankValue succeeds; after that they hold 1-based
    /// ranks.
    /// </summary>
    public int MyTotalRankValue = -1;
    public int MyZodiacRankValue = -1;

    /// <summary>
    /// Set only when the uploadScore server code reports success, so they keep their earlier values
    /// after a failed upload.
    /// </summary>
    public int LastRank { get; private set; }
    public int CurrentRank { get; private set; }
    public int GoldReward { get; private set; }

    /// <summary>
    /// 刷新服务器上排行榜
    /// </summary>
    public void RefreshTotalRankList(Action finishAction) {
        // The bucket name is the user's areaName plus "Rank", so an area "A" reads bucket "ARank";
        // every query here uses the same bucket, so scores are ranked per area.
        KiiBucket bucket = Kii.Bucket(KiiUser.CurrentUser.GetString("areaName") + "Rank");
        KiiQuery query = new KiiQuery();
        query.SortByDesc("HighScore");
        // Up to 200 objects are requested, but the loop below adds only the first 100 and passes
        // over the rest.
        query.Limit = 200;

        bucket.Query(query, delegate(KiiQueryResult<KiiObject> result, Exception e) {
            // On a query error the callback still runs, and the list keeps its old contents.
            if (e != null) {
                finishAction();
                return;
            }

            TotalRankUserList.Clear();

            // count is both the 1-based rank given to each entry and the cutoff at 100, so equal
            // HighScores still get different, consecutive ranks in the server's sort order.
            int count = 1;
            foreach (KiiObject obj in (List<KiiObject>)result) {
                if(count <= 100)
                {
                    AddRankUserToLocalList(obj, count);
                    count++;
                }
            }
            finishAction();
        });
    }

	/// <summary>
	/// 刷新服务器上生肖排行榜
	/// </summary>
	public void RefreshZodiacRankUserList(Action finishAction) {
        KiiBucket bucket = Kii.Bucket(KiiUser.CurrentUser.GetString("areaName") + "Rank");
        // Same query as the total board, filtered to objects whose Zodiac equals the player's
        // ZodiacID.
        KiiQuery query = new KiiQuery(KiiClause.Equals("Zodiac", User.Me.ZodiacID));
        query.SortByDesc("HighScore");
        query.Limit = 200;

        bucket.Query(query, delegate(KiiQueryResult<KiiObject> result, Exception e) {
            if (e != null) {
                finishAction();
                return;
            }
            ZodiacRankUserList.Clear();

            int count = 1;
            foreach (KiiObject obj in (List<KiiObject>)result) { 
                if(count <= 100)
                {
                    AddZodiacRankUserToLocalList(obj, count);
                    count++;
                }
            }

            finishAction();
        });
    }

    public void UploadNewHighScore(Action callBack) {
        // The score is read from User.Me when the request is built, not passed in by the caller.
        int newHighScore = User.Me.EndlessModeHighScore;
        // A waiting state starts here, and every path through the callback below ends it with
        // CancelWaitingForResponce.
        ServerManager.SharedInstance.WaitingForServerResponce();

        KiiServerCodeEntry entry = Kii.ServerCodeEntry("uploadScore");
        JsonObject json = new JsonObject();
        // These field names match the object keys that the queries and Add helpers read
        // (HighScore, Zodiac, HeadIcon and so on).
        json.Put("Uri", KiiUser.CurrentUser.Uri.ToString());
        json.Put("HeroNumber", HeroManager.SharedInstance.UnlockedHeroNumber);
        json.Put("DisplayName", User.Me.UserName);
        json.Put("HighScore", newHighScore);
        json.Put("TeamPower", HeroManager.SharedInstance.GetCurrentTeamPower());
        json.Put("AreaName", KiiUser.CurrentUser.GetString("areaName"));
        json.Put("Zodiac", User.Me.ZodiacID);
        json.Put("UserID", User.Me.UserID);
        json.Put("HeadIcon", User.Me.HeadIconID);

        KiiServerCodeEntryArgument arguments = KiiServerCodeEntryArgument.NewArgument(json);
        entry.Execute(arguments, delegate(KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args,
        KiiServerCodeExecResult result, Exception e) {
            if (e != null) {
                Debuger.Log(e.ToString());
                ServerManager.SharedInstance.CancelWaitingForResponce();
                MessageBox.SharedInstance.ShowNormalMessage("服务器或网络错误");
                return;
            }

            // The server code's return value holds a JSON string under "returnedValue", which is
            // parsed again to reach isSuccess and the rank fields.
            JsonObject resultJson = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = resultJson.GetBoolean("isSuccess");
            if (isSuccess) {
                LastRank = resultJson.GetInt("oldRankNum");
                CurrentRank = resultJson.GetInt("newRankNum");
                GoldReward = resultJson.GetInt("rewardGold");
                // The new rank is also stored on User.Me; callBack is optional and runs only on
                // success, before the waiting state ends.
                User.Me.SetEndlessModeHighRank(CurrentRank);
                if (callBack != null) {
                    callBack();
                }
            }
            else {
                // On a reported failure the player sees a message and callBack is not called.
                MessageBox.SharedInstance.ShowNormalMessage("上传最高分失败!");
            }

            ServerManager.SharedInstance.CancelWaitingForResponce();
        });

    }

    /// <summary>
    /// Sends a score for a given robot through the separate "robotUploadScore" entry. Unlike
    /// UploadNewHighScore, it shows no waiting state or message and sends RobotID instead of the
    /// user URI and UserID. It calls callBack only when execution raised no exception, without
    /// reading the returned value.
    /// </summary>
    public void RobotUploadNewHighScore(int newHighScore, string displayName, int heroNumber, double teamPower, 
        string areaName,int zodiacID,string robotID,int headIcon,Action callBack) {
        KiiServerCodeEntry entry = Kii.ServerCodeEntry("robotUploadScore");
        JsonObject json = new JsonObject();

        json.Put("HeroNumber", heroNumber);
        json.Put("DisplayName", displayName);
        json.Put("HighScore", newHighScore);
        json.Put("TeamPower", teamPower);
        json.Put("AreaName", areaName);
        json.Put("Zodiac", zodiacID);
        json.Put("RobotID", robotID);
        json.Put("HeadIcon", headIcon);

        KiiServerCodeEntryArgument arguments = KiiServerCodeEntryArgument.NewArgument(json);
        entry.Execute(arguments, delegate(KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args,
        KiiServerCodeExecResult result, Exception e) {
            if (e != null) {
                Debuger.Log(e.ToString());
                return;
            }

            callBack();
        });
    }

	/// <summary>
	/// 获取玩家总排名
	/// </summary>
	public void GetMyTotalRankValue(Action finishCallBack) {
        KiiBucket bucket = Kii.Bucket(KiiUser.CurrentUser.GetString("areaName") + "Rank");
        // Counts objects with a strictly greater HighScore, and the rank is that count plus one.
        // With 3 higher scores the player is rank 4, and players with equal scores share a rank.
        KiiClause clause = KiiClause.GreaterThan("HighScore", User.Me.EndlessModeHighScore);
        KiiQuery query = new KiiQuery(clause);
        bucket.Count(query, delegate(KiiBucket b, KiiQuery q, int count, Exception e) {
            string message = null;
            // On error MyTotalRankValue keeps its previous value.
            if (e != null) {
                message = "Execution failed : " + e.ToString();
                Debuger.Log(message);
                return;
            }
            MyTotalRankValue = count + 1;

            finishCallBack();
        });
    }

	/// <summary>
	/// 获取玩家生肖排名
	/// </summary>
	public void GetMyZodiacRankValue(Action finishCallBack) {
        KiiBucket bucket = Kii.Bucket(KiiUser.CurrentUser.GetString("areaName") + "Rank");
        // Same count as the total rank, limited to the player's zodiac; on error finishCallBack
        // still runs and MyZodiacRankValue keeps its previous value.
        KiiQuery query = new KiiQuery(
            KiiClause.And(KiiClause.GreaterThan("HighScore", User.Me.EndlessModeHighScore), KiiClause.Equals("Zodiac", User.Me.ZodiacID))
        );

        bucket.Count(query, delegate(KiiBucket b, KiiQuery q, int count, Exception e) {
            string message = null;
            if (e != null) {
                message = "Execution failed : " + e.ToString();
                Debuger.Log(message);
                finishCallBack();
                return;
            }
            MyZodiacRankValue = count + 1;
            finishCallBack();
        });
    }

    /// <summary>
    /// Copies one leaderboard object into a RankUser with the given rank and appends it to
    /// TotalRankUserList; when HeadIcon is absent, icon 0 is used.
    /// </summary>
    private void AddRankUserToLocalList(KiiObject obj, int rankValue) {
        string displayName = obj.GetString("DisplayName");
        int heroNumber = obj.GetInt("HeroNumber");
        double teamPower = obj.GetDouble("TeamPower");
        int highScore = obj.GetInt("HighScore");
        int zodiac = obj.GetInt("Zodiac");

        int headIconID = 0;
        if (obj.Has("HeadIcon")) {
            headIconID = obj.GetInt("HeadIcon");
        }

        RankUser rankUser = new RankUser();
        rankUser.AssignRankUserInfo(displayName, heroNumber, teamPower, highScore, zodiac, rankValue,headIconID);
        TotalRankUserList.Add(rankUser);
    }

    /// <summary>
    /// Same copy as AddRankUserToLocalList, but appends to ZodiacRankUserList.
    /// </summary>
    private void AddZodiacRankUserToLocalList(KiiObject obj, int rankValue) {
        string displayName = obj.GetString("DisplayName");
        int heroNumber = obj.GetInt("HeroNumber");
        double teamPower = obj.GetDouble("TeamPower");
        int highScore = obj.GetInt("HighScore");
        int zodiac = obj.GetInt("Zodiac");

        int headIconID = 0;
        if (obj.Has("HeadIcon")) {
            headIconID = obj.GetInt("HeadIcon");
        }

        RankUser rankUser = new RankUser();
        rankUser.AssignRankUserInfo(displayName, heroNumber, teamPower, highScore, zodiac, rankValue, headIconID);
        ZodiacRankUserList.Add(rankUser);
    }
}
