/*
 * Keeps an estimate of the server clock and shows or hides a waiting overlay. A server-code call
 * named server_time supplies the clock; Update then adds elapsed frame time to the last reading,
 * so CurrentServerTime advances locally between fetches. Each fetch compares the day of year with
 * the player's last login, refreshes friend data to match, raises TimeRelatedEvent, stamps the
 * login time and saves. LateUpdate counts down medal recovery once the first fetch has finished.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using JsonOrg;
using System;

public class ServerManager : MonoBehaviour {
    private static ServerManager instance;
    /// <summary>
    /// Logs and returns null when no ServerManager object is in the scene, so callers get null
    /// rather than an exception here.
    /// </summary>
    public static ServerManager SharedInstance {
        get
        {
            if (instance == null)
            {
                GameObject serverManagerObj = GameObject.Find("ServerManager");
                if (serverManagerObj != null)
                    instance = serverManagerObj.GetComponent<ServerManager>();
                else
                    Debuger.Log("ServerManager GameObject Not found");
            }
            return instance;
        }
    }

    public delegate void TimeRelatedEventHandler();
    public event TimeRelatedEventHandler TimeRelatedEvent;

    /// <summary>
    /// Must be supplied through LoadWaitingObject before WaitingForServerResponce is called.
    /// </summary>
    private GameObject WaitingResponcePrefab; //prefab
    private GameObject WaitingResponceObj;      //prefab instance

    public bool IsAnotherDay { get; private set; }
    public bool TimeDetectionDone { get; private set; }
    /// <summary>
    /// Server time at the latest fetch; CurrentServerTime is this value plus timeCount.
    /// </summary>
    private DateTime gameStartTime; //the serverTime when game start
    public DateTime CurrentServerTime { get; private set; }
    private bool startCountTime = false;  // whether count the game time
    /// <summary>
    /// Seconds of frame time since the latest fetch; RefreshServerTime resets it to 0.
    /// </summary>
    private double timeCount = 0;
    // Use this for initialization
    void Start () {
    }
	public void LoadWaitingObject(GameObject waitingObj)
	{
		WaitingResponcePrefab = waitingObj;
	}

	// Update is called once per frame
	void Update () {

        if(startCountTime)
        {
            timeCount += Time.deltaTime;
            // Truncates to whole seconds and splits them into hours, minutes and seconds, e.g.
            // 3725.6 s gives 1 h 2 min 5 s, so sub-second time never reaches CurrentServerTime.
            int timeSec = (int)timeCount;
            int hourCount = timeSec / 3600;
            int minCount = (timeSec - hourCount * 3600) / 60;
            int secCount = timeSec - hourCount * 3600 - minCount * 60;

            CurrentServerTime = gameStartTime + new TimeSpan(hourCount, minCount, secCount);
        }
	}

    void LateUpdate()
    {
        if (TimeDetectionDone)
        {
            // Medal recovery ticks only below the cap and only after the first server time fetch;
            // one medal is added when the countdown reaches zero.
            if (User.Me.CurrentMedal < User.Me.MaxMedal)
            {
                User.Me.LeftTimeToNextMedalRecover -= Time.deltaTime;
                if (User.Me.LeftTimeToNextMedalRecover <= 0)
                {
                    User.Me.AddMedal(1, false);
                }
            }
        }
    }

    public void GetServerTimeWhenEnterGame()
    {
        var entry = Kii.ServerCodeEntry("server_time");
        JsonObject jsonObject = new JsonObject();
        KiiServerCodeEntryArgument arg = KiiServerCodeEntryArgument.NewArgument(jsonObject);
        entry.Execute(arg, (retEntry, args, result, e) =>
            {
                if (e != null)
                {
                    Debuger.Log("get current time error: " + e.Message);
                    return;
                }
                else
                {
                    JsonObject retJSON = result.ReturnedValue;
                    CurrentServerTime = TimeHelper.GetDateTime(retJSON.GetString("returnedValue"));
                    gameStartTime = this.CurrentServerTime;
                    startCountTime = true;

                    Debuger.Log("currentServerTime = " + CurrentServerTime);

                    // Compared before UpdateLastLoginTime runs below, so it still sees the
                    // previous login; only the day of year is compared.
                    if (this.CurrentServerTime.DayOfYear != User.Me.LastLoginTime.DayOfYear)
                    {
                        this.IsAnotherDay = true;
                        FriendsManager.SharedInstance.RefreshFriendsMedalSendInfo();
                    }
                    else
                    {
                        this.IsAnotherDay = false;
                        FriendsManager.SharedInstance.RefreshMyFriendList(null);
                        FriendsManager.SharedInstance.RefreshRecommendUserList(4, null);
                    }
                    if (TimeRelatedEvent != null)
                        TimeRelatedEvent();

                    InBoxManager.SharedInstance.CheckActivity();
                    // Enables the medal countdown in LateUpdate.
                    this.TimeDetectionDone = true;
                    User.Me.UpdateLastLoginTime();
                    ServerDataManager.SharedInstance.SaveGameData();
                }
            });
    }

    /// <summary>
    /// Re-reads the server time mid-session. Unlike the entry call it resets timeCount so the local
    /// clock restarts from the new reading, and on the same day it leaves the friend lists alone.
    /// </summary>
    public void RefreshServerTime()
    {
        var entry = Kii.ServerCodeEntry("server_time");
        JsonObject jsonObject = new JsonObject();
        KiiServerCodeEntryArgument arg = KiiServerCodeEntryArgument.NewArgument(jsonObject);
        entry.Execute(arg, (retEntry, args, result, e) =>
            {
                if (e != null)
                {
                    Debuger.Log("get current time error: " + e.Message);
                    return;
                }
                else
                {
                    JsonObject retJSON = result.ReturnedValue;

                    CurrentServerTime = TimeHelper.GetDateTime(retJSON.GetString("returnedValue"));
                    timeCount = 0;
                    gameStartTime = this.CurrentServerTime;

                    Debuger.Log("currentServerTime = " + CurrentServerTime);

                    if (this.CurrentServerTime.DayOfYear != User.Me.LastLoginTime.DayOfYear)
                    {
                        this.IsAnotherDay = true;
                        FriendsManager.SharedInstance.RefreshFriendsMedalSendInfo();
                    }
                    else
                    {
                        this.IsAnotherDay = false;
                    }
                    if (TimeRelatedEvent != null)
                        TimeRelatedEvent();
                    User.Me.UpdateLastLoginTime();
                    ServerDataManager.SharedInstance.SaveGameData();
                }
            });
    }

    /// <summary>
    /// Builds the overlay from the prefab once, parents it under the UIRoot object at unit scale
    /// and the origin, then reuses it on later calls.
    /// </summary>
    public void WaitingForServerResponce()
    {
        if (WaitingResponceObj == null) 
		{
			this.WaitingResponceObj = (GameObject)(Instantiate (WaitingResponcePrefab));

			GameObject UIRoot = GameObject.Find ("UIRoot");

			WaitingResponceObj.transform.parent = UIRoot.transform;
			WaitingResponceObj.transform.localScale = new Vector3 (1, 1, 1);
			WaitingResponceObj.transform.localPosition = new Vector3 (0, 0, 0);
		}

		WaitingResponceObj.SetActive (true);
    }

    /// <summary>
    /// Hides rather than destroys the overlay, so the next wait reuses it.
    /// </summary>
    public void CancelWaitingForResponce()
    {
		if(WaitingResponceObj != null)
		{
            WaitingResponceObj.SetActive(false);
        }
    }

    public void DetectNetworkInfo()
    { 
    }
}
