/*
 * Wraps Kii Cloud server-code calls for friend features: sending friend requests, medals and
 * hero-lend rewards, accepting requests and looking up users. It also keeps two shared User lists,
 * the player's friends and recommended users. Each call puts parameters into a JsonObject, runs a
 * named server-code entry asynchronously, and in the callback parses the "returnedValue" string as
 * JSON and checks "isSuccess". Calls that give feedback open the waiting indicator first and close
 * it on each reply branch. The two lists are rebuilt by fanning out one request per entry, with a
 * countdown closure that sets the matching loaded flag and runs the finish callback after the last
 * reply.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonOrg;
using KiiCorp.Cloud.Storage;
using System;

public class FriendsManager
{
    private int friendCount = 0;

    /// <summary>
    /// Private, so instances come only from the static field and SharedInstance.
    /// </summary>
    private FriendsManager() 
    {
        MyFriendList = new List<User>();
        RecommendUserList = new List<User>();
    }

    /// <summary>
    /// Created eagerly when the class is first used; the null check in SharedInstance matters only
    /// if this field becomes null.
    /// </summary>
    private static FriendsManager instance = new FriendsManager();

    public static FriendsManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new FriendsManager();
            }

            return instance;
        }
    }

    /// <summary>
    /// Filled asynchronously by RefreshMyFriendList through CustomFindUserAndAddToFriendList, so
    /// read it only after IsMyFriendDataLoaded is set or the finish callback has run.
    /// </summary>
    public List<User> MyFriendList { get; private set; }
    /// <summary>
    /// Filled by CustomGetRecommendUser, which adds at most one User per call.
    /// </summary>
    public List<User> RecommendUserList { get; private set; }

    public bool IsAllFriendDataLoaded
    {
        get
        {
            return IsMyFriendDataLoaded && IsRecommendFriendDataLoaded;
        }
    }

    /// <summary>
    /// The two loaded flags are only ever set to true in this class. After the first load they stay
    /// true while a later refresh clears and refills the lists.
    /// </summary>
    public bool IsMyFriendDataLoaded { get; private set; }
    public bool IsRecommendFriendDataLoaded { get; private set; }

    /// <summary>
    /// True from the start of RefreshMyFriendList until the bucket query answers. It turns false
    /// before the per-friend lookups have finished.
    /// </summary>
    public bool IsRefreshingFriends { get; private set; }


    /// <summary>
    /// Sends a friend request through the "sendFriendRequest" server code. The reply's "isSuccess"
    /// chooses between the success message plus successAction and showing the server's "error"
    /// text.
    /// </summary>
    public void CustomSendFriendRequest(int userID, Action successAction)
    {
        // A request to one's own ID stops here with a short message, before the waiting indicator
        // opens and without any server call.
        if (userID == User.Me.UserID)
        {
			MessageBox.SharedInstance.ShowShortMessage("\u8bf7\u4e0d\u8981\u8f93\u5165\u81ea\u5df1\u7684ID");
            return;
        }

        // The callback below calls CancelWaitingForResponce on its error, success and refusal
        // branches, so the indicator closes in each case.
        ServerManager.SharedInstance.WaitingForServerResponce();

        KiiServerCodeEntry proc = Kii.ServerCodeEntry("sendFriendRequest");

        JsonObject parameters = new JsonObject();
        parameters.Put("myUsername", KiiUser.CurrentUser.Username);
        parameters.Put("targetUserId", userID);
        parameters.Put("areaName", KiiUser.CurrentUser.GetString("areaName"));
        parameters.Put("headIcon", User.Me.HeadIconID);

        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
            {

                if (e != null)
                {
                    // 记录处理失败异常
                    Debuger.Log(e.ToString());
                    ServerManager.SharedInstance.CancelWaitingForResponce();
                    MessageBox.SharedInstance.ShowNormalMessage("服务器或网络错误");
                    return;
                }

                // 成功
                JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
                bool isSuccess = res.GetBoolean("isSuccess");

                if (isSuccess)
                {
                    MessageBox.SharedInstance.ShowNormalMessage("发送好友申请成功!");
                    ServerManager.SharedInstance.CancelWaitingForResponce();

                    if (successAction != null)
                    {
                        successAction();
                    }
                }
                else
                {
                    string error = res.GetString("error");
                    MessageBox.SharedInstance.ShowNormalMessage(error);
                    ServerManager.SharedInstance.CancelWaitingForResponce();
                }
            }
            );
    }

    /// <summary>
    /// The same request with no follow-up action.
    /// </summary>
    public void CustomSendFriendRequest(int userID)
    {
        CustomSendFriendRequest(userID, null);
    }

	/// <summary>
	/// Sends a lend-reward notice through "heroLendReward" with no waiting indicator and no
	/// message. A failed call is only logged.
	/// </summary>
	public void CustomSendHeroLendRewardMessage(double rewardPrice, string lendHeroName, int targetUserID)
	{
		KiiServerCodeEntry proc = Kii.ServerCodeEntry("heroLendReward");

		JsonObject parameters = new JsonObject();
		parameters.Put("myDisplayName", KiiUser.CurrentUser.Displayname);
		parameters.Put("lendHeroName", lendHeroName);
		parameters.Put("targetUserID", targetUserID);
		// The "0" format rounds to a whole number, so 149.6 is sent as "150".
		parameters.Put("rewardPrice", rewardPrice.ToString("0"));
		parameters.Put("myUserID", User.Me.UserID);
        parameters.Put("areaName", KiiUser.CurrentUser.GetString("areaName"));
        parameters.Put("headIcon", User.Me.HeadIconID);

		KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

		proc.Execute(argument, (retEntry, args, result, e) =>
			{
				if (e != null)
				{
					// 记录处理失败异常
					Debuger.Log(e.ToString());
					return;
				}
			
				// 成功
				JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
				bool isSuccess = res.GetBoolean("isSuccess");
			}
			);
	}

    /// <summary>
    /// Sends a medal through "sendMedal" while the waiting indicator is open. successCallBack is
    /// called after the indicator closes and has no null check, so callers must pass one.
    /// </summary>
    public void CustomSendMedalToFriend(int friendUserID, Action successCallBack)
    {
		ServerManager.SharedInstance.WaitingForServerResponce();

		KiiServerCodeEntry proc = Kii.ServerCodeEntry("sendMedal");

		JsonObject parameters = new JsonObject();
		parameters.Put("userDisplayName", User.Me.UserName.ToString());
        parameters.Put("myUsername", KiiUser.CurrentUser.Username);
        parameters.Put("targetUserID", friendUserID);
        parameters.Put("headIcon", User.Me.HeadIconID);
        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
        {

            if (e != null)
            {
                // 记录处理失败异常
                Debuger.Log(e.ToString());
                ServerManager.SharedInstance.CancelWaitingForResponce();
                MessageBox.SharedInstance.ShowNormalMessage("服务器或网络错误");
                return;
            }

            // 成功
            JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = res.GetBoolean("isSuccess");

            if (isSuccess)
            {
                MessageBox.SharedInstance.ShowNormalMessage("赠送苹果成功!");
                ServerManager.SharedInstance.CancelWaitingForResponce();
                successCallBack();
            }
            else
            {
                MessageBox.SharedInstance.ShowNormalMessage("赠送苹果失败");
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
        });

    }

    /// <summary>
    /// Accepts the request identified by messageUri through "addFriend". On success the callback
    /// runs first, then the message, then RefreshMyFriendList(null) starts reloading the list, and
    /// last the indicator closes. successCallBack must not be null.
    /// </summary>
    public void CustomPassFriendRequest(string targetUsername, string messageUri, Action successCallBack)
    {
        ServerManager.SharedInstance.WaitingForServerResponce();

        KiiServerCodeEntry proc = Kii.ServerCodeEntry("addFriend");

        JsonObject parameters = new JsonObject();
        parameters.Put("myUsername", KiiUser.CurrentUser.Username);
        parameters.Put("targetUsername", targetUsername);
        parameters.Put("messageUri", messageUri);

        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
        {
            if (e != null)
            {
                // 记录处理失败异常
                Debuger.Log(e.ToString());
                ServerManager.SharedInstance.CancelWaitingForResponce();
                MessageBox.SharedInstance.ShowNormalMessage("服务器或网络错误");
                return;
            }

            // 成功
            JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = res.GetBoolean("isSuccess");

            if (isSuccess)
            {
                successCallBack();
                MessageBox.SharedInstance.ShowNormalMessage("添加好友成功!");
                SharedInstance.RefreshMyFriendList(null);
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
            else
            {
                MessageBox.SharedInstance.ShowNormalMessage(res.GetString("error"));
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
        }
        );
    }

    /// <summary>
    /// Sends the current user's "number" and "areaName" values to "getRecommendUser" and, on
    /// success, appends one User to RecommendUserList. callBack runs on error, success and refusal
    /// replies alike, which the countdown in RefreshRecommendUserList depends on. No waiting
    /// indicator is shown.
    /// </summary>
    public void CustomGetRecommendUser(Action callBack)
    {


        KiiServerCodeEntry proc = Kii.ServerCodeEntry("getRecommendUser");

        JsonObject parameters = new JsonObject();
        parameters.Put("number", KiiUser.CurrentUser.GetString("number"));
        parameters.Put("areaName", KiiUser.CurrentUser.GetString("areaName"));

        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
        {

            if (e != null)
            {
                // 记录处理失败异常
                Debuger.Log(e.ToString());
                callBack();
                return;
            }

            // 成功
            JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = res.GetBoolean("isSuccess");

            if (isSuccess)
            {
                int userID = res.GetInt("UserID");
                int userExp = res.GetInt("UserTotalExp");
                string userName = res.GetString("UserName");
                bool isMedalOn = res.GetBoolean("IsReceiveMadalOn");
                double teamPower = res.GetDouble("TeamPower");
                int highScoreEndList;
                // EndlessModeHighScore is the only field read as optional. When it is absent, the
                // fixed default below is stored instead.
                if (res.Has("EndlessModeHighScore"))
                {
                    highScoreEndList = res.GetInt("EndlessModeHighScore");
                }
                else
                {
                    highScoreEndList = 1350;
                }


                string lastLoginTime = res.GetString("LastLoginTime");

                string bestHero = res.GetString("BestHero");

                int headIconID = res.GetInt("HeadIconID");


                User recommendUser = new User();
                recommendUser.InitializeOther(userID, userExp, userName, teamPower, isMedalOn, highScoreEndList, lastLoginTime, bestHero, headIconID);

                RecommendUserList.Add(recommendUser);
                callBack();
            }
            else
            {
                callBack();
            }
        });
    }

    /// <summary>
    /// Replaces RecommendUserList by sending number independent requests that share leftNumber
    /// through the closure. For number 4, four requests go out, and finishCallBack runs after the
    /// fourth reply in any order, with 0 to 4 users in the list. With number 0 nothing is sent, and
    /// neither the flag nor the callback is reached.
    /// </summary>
    public void RefreshRecommendUserList(int number, Action finishCallBack)
    {
        // Cleared before the requests go out, so the list stays empty or partly filled until every
        // reply has arrived.
        RecommendUserList.Clear();

        int leftNumber = number;

        Action countDownCallBack = () =>
        {
            leftNumber--;
            if (leftNumber == 0)
            {
                IsRecommendFriendDataLoaded = true;
                if (finishCallBack != null)
                {
                    finishCallBack();
                }
            }
        };

        for (int i = 0; i < number; i++)
        {
            CustomGetRecommendUser(countDownCallBack);
        }
    }

    /// <summary>
    /// Looks up one user through "findUserById" and passes the built User to successCallBack
    /// without adding it to either list. If no user is found, a message is shown instead.
    /// </summary>
    public void CustomSearchUserByID(int id, Action<User> successCallBack)
    {
        ServerManager.SharedInstance.WaitingForServerResponce();


        KiiServerCodeEntry proc = Kii.ServerCodeEntry("findUserById");

        JsonObject parameters = new JsonObject();
        parameters.Put("userId", id);
        parameters.Put("areaName", KiiUser.CurrentUser.GetString("areaName"));

        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
        {

            if (e != null)
            {
                // 记录处理失败异常
                Debuger.Log(e.ToString());
                ServerManager.SharedInstance.CancelWaitingForResponce();
                MessageBox.SharedInstance.ShowNormalMessage("服务器或网络错误");
                return;
            }

            // 成功
            JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = res.GetBoolean("isSuccess");

            if (isSuccess)
            {

                int userID = res.GetInt("UserID");
                int userExp = res.GetInt("UserTotalExp");
                string userName = res.GetString("UserName");
                bool isMedalOn = res.GetBoolean("IsReceiveMadalOn");
                double teamPower = res.GetDouble("TeamPower");

                int highScoreEndList;
                if (res.Has("EndlessModeHighScore"))
                {
                    highScoreEndList = res.GetInt("EndlessModeHighScore");
                }
                else
                {
                    highScoreEndList = 1350;
                }

                string lastLoginTime = res.GetString("LastLoginTime");

                string bestHero = res.GetString("BestHero");

                int headIconID = res.GetInt("HeadIconID");


                User recommendUser = new User();
                recommendUser.InitializeOther(userID, userExp, userName, teamPower, isMedalOn, highScoreEndList, lastLoginTime, bestHero, headIconID);

                // successCallBack runs before the indicator closes and must not be null.
                successCallBack(recommendUser);
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
            else
            {
                MessageBox.SharedInstance.ShowNormalMessage("用户信息未找到");
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }

        });
    }


    /// <summary>
    /// Reloads MyFriendList in two stages. It first queries the current user's "MyFriends" bucket,
    /// then makes one "findUserByUsername" call per stored friend through
    /// CustomFindUserAndAddToFriendList, counted down by leftFriendsNumber.
    /// </summary>
    public void RefreshMyFriendList(Action finishAction)
    {
        IsRefreshingFriends = true;
        // Cleared at once, so the list is empty until the lookups refill it.
        MyFriendList.Clear();

        KiiBucket bucketFriends = KiiUser.CurrentUser.Bucket("MyFriends");
        // A KiiQuery with no clause applies no filter to the bucket's objects.
        KiiQuery queryFriends = new KiiQuery();

        bucketFriends.Query(queryFriends, (result, e) =>
        {
            // On a query error the method returns without setting IsMyFriendDataLoaded or calling
            // finishAction.
            if (e != null)
            {
                Debuger.Log("refresh friends list error: " + e.ToString());
                IsRefreshingFriends = false;
                return;
            }

            IsRefreshingFriends = false;
            int leftFriendsNumber = result.Count;

            // With no friends the finish step runs here. The loop below then makes no calls, so
            // the countdown never fires and finishAction runs only once.
            if (leftFriendsNumber == 0)
            {
                IsMyFriendDataLoaded = true;
                if (finishAction != null)
                {
                    finishAction();
                }
            }

            // Each lookup calls this once, whether or not it succeeded. When the last one lands,
            // the list is sorted with TeamPowerComparer and then reversed, so it ends in the
            // opposite of that comparer's order.
            Action countDownCallBack = () =>
            {
                leftFriendsNumber--;

                if (leftFriendsNumber == 0)
                {
                    IsMyFriendDataLoaded = true;
                    MyFriendList.Sort(new TeamPowerComparer());
                    MyFriendList.Reverse();
                    if (finishAction != null)
                    {
                        finishAction();
                    }
                }
            };

            foreach (var bucket in result)
            {
                // Each bucket object stores a friend's Username and that day's IsMedalSendToday
                // flag, and the flag is passed on to the User built by the lookup.
                string username = bucket.GetString("Username");
                bool isMedalSend = bucket.GetBoolean("IsMedalSendToday");
                CustomFindUserAndAddToFriendList(username, countDownCallBack, isMedalSend);
            }

        });
    }

    /// <summary>
    /// Runs "refreshFriendsMedalSend" for the current user. On success it reloads the friend list
    /// and four recommended users. A refusal reply shows a message, and a failed call is only
    /// logged.
    /// </summary>
    public void RefreshFriendsMedalSendInfo()
    {

        KiiServerCodeEntry proc = Kii.ServerCodeEntry("refreshFriendsMedalSend");

        JsonObject parameters = new JsonObject();

        parameters.Put("username", KiiUser.CurrentUser.Username);

        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
        {

            if (e != null)
            {
                // 记录处理失败异常
                Debuger.Log(e.ToString());
                return;
            }

            // 成功
            JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = res.GetBoolean("isSuccess");

            if (isSuccess)
            {
                SharedInstance.RefreshMyFriendList(null);
                SharedInstance.RefreshRecommendUserList(4, null);
            }
            else
            {
                MessageBox.SharedInstance.ShowNormalMessage("好友服务器错误，请重启游戏！");
            }
        });
    }

    /// <summary>
    /// Fetches one friend by username and appends the resulting User to MyFriendList.
    /// countDownCallBack runs on every branch, so a failed lookup drops that friend but still
    /// advances the countdown.
    /// </summary>
    public void CustomFindUserAndAddToFriendList(string username, Action countDownCallBack, bool isMedalSend)
    {

        KiiServerCodeEntry proc = Kii.ServerCodeEntry("findUserByUsername");

        JsonObject parameters = new JsonObject();

        parameters.Put("username", username);

        KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(parameters);

        proc.Execute(argument, (retEntry, args, result, e) =>
        {

            if (e != null)
            {
                // 记录处理失败异常
                Debuger.Log(e.ToString());
                countDownCallBack();
                return;
            }

            // 成功
            JsonObject res = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            bool isSuccess = res.GetBoolean("isSuccess");

            if (isSuccess)
            {
                int userID = res.GetInt("UserID");
                int userExp = res.GetInt("UserTotalExp");
                string userName = res.GetString("UserName");
                bool isMedalOn = res.GetBoolean("IsReceiveMadalOn");
                double teamPower = res.GetDouble("TeamPower");
                int highScoreEndList;
                if (res.Has("EndlessModeHighScore"))
                {
                    highScoreEndList = res.GetInt("EndlessModeHighScore");
                }
                else
                {
                    highScoreEndList = 1350;
                }


                string lastLoginTime = res.GetString("LastLoginTime");

                string bestHero = res.GetString("BestHero");

                int headIconID = res.GetInt("HeadIconID");


                User myFriend = new User();
                myFriend.InitializeOther(userID, userExp, userName, teamPower, isMedalOn, highScoreEndList, lastLoginTime, bestHero, headIconID);
                // Set after InitializeOther so that the flag from the bucket object is kept on the
                // User.
                myFriend.IsMedalSendToday = isMedalSend;
                MyFriendList.Add(myFriend);

                countDownCallBack();
            }
            else
            {
                countDownCallBack();
            }
        });
    }
}
