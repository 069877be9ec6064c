/*
 * Forwards game analytics to the TalkingDataGA SDK, and most methods act only when running on
 * Android, returning without effect elsewhere. Start and OnApplicationPause(false) open a session
 * with APP_ID, and OnApplicationQuit and OnApplicationPause(true) close it. Other code reaches the
 * component through SharedInstance. SetAccount must run before SetLevel does anything, because
 * both use the static _Account. Level, endless and tutorial methods report missions by a name
 * built from a fixed prefix plus an ID, while the diamond and save methods send custom events with
 * a small key/value dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataAnalysisManager : MonoBehaviour
{
    private static DataAnalysisManager instance;
    /// <summary>
    /// Created by SetAccount and updated by SetLevel; stays null until SetAccount has run on
    /// Android.
    /// </summary>
    public static TDGAAccount _Account;

    public string APP_ID = "YOUR_TALKINGDATA_APP_ID";

    public static DataAnalysisManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // Lazily caches the component found on a scene object named exactly
                // "DataAnalysisManager"; if no such object exists, Find returns null and
                // GetComponent throws a NullReferenceException.
                instance = GameObject.Find("DataAnalysisManager").GetComponent<DataAnalysisManager>();
            }

            return instance;
        }
    }
    
    void Start ()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TalkingDataGA.OnStart(APP_ID, "xiaomi");
        }
    }

    void OnApplicationQuit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TalkingDataGA.OnEnd();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing ends the session and resuming starts it again with the same APP_ID and channel
        // as Start, so the session is closed while the app is paused.
        if (pauseStatus){
            // do on app exit  
            if (Application.platform == RuntimePlatform.Android) 
            {
                TalkingDataGA.OnEnd();
            }
        }else{
            // do on app enter  
            if (Application.platform == RuntimePlatform.Android) 
            {
                TalkingDataGA.OnStart(APP_ID, "xiaomi");
            }
        }
    }

    public void SetAccount(string accountId, string accountName, int level, string serverName)
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            // SetAccount returns the account object that the three setters then fill in, so it
            // must come first; calling this method again replaces _Account with the new ID's
            // account.
            _Account = TDGAAccount.SetAccount(accountId);
            _Account.SetAccountName(accountName);
            _Account.SetLevel(level);
            _Account.SetGameServer(serverName);
        }
    }

    public void SetLevel(int level)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Skipped silently when SetAccount has not yet run, since _Account is still null.
            if (_Account != null) _Account.SetLevel(level);
        }
    }

    public void OnChargeRequest(string orderId, string iapId, double currencyAmount, String currencyType, double virtualCurrencyAmount, String paymentType)
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
    }

    public void OnChargeSuccess(string orderId)
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            // Identifies the charge only by orderId, the same key passed to OnChargeRequest.
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
    }

    public void OnReward(double virtualCurrencyAmount, string reason)
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }
    }

    public void OnRewardDiamond(double amount, string reason)
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            // Amount and reason go into a two-entry dictionary sent as one custom event;
            // OnUseDiamond uses the same shape with its own keys.
            Dictionary<string, object> dict = new Dictionary<string,object>();
            dict.Add("获赠数量", amount);
            dict.Add("获赠原因", reason);
            TalkingDataGA.OnEvent("获赠钻石", dict);
        }
    }

    public void OnPurchase(String itemName, int itemNumber, double priceInVirutalCurrency)
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            TDGAItem.OnPurchase(itemName, itemNumber, priceInVirutalCurrency);
        }
    }

    public void OnUse(String itemName, int itemNum)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAItem.OnUse(itemName, itemNum);
        }
    }

    public void OnUseDiamond(double amount, string reason)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("消耗数量", amount);
            dict.Add("消耗原因", reason);
            TalkingDataGA.OnEvent("消耗钻石", dict); 
        }
    }

    public void OnLevelBegin(int levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The mission name is the prefix followed by the number, e.g. levelID 3 gives the
            // prefix then "3"; OnLevelCompleted and OnLevelFailed build it the same way, so all
            // three name one mission.
            TDGAMission.OnBegin("关卡" + levelID);
        }
    }

    public void OnLevelCompleted(int levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("关卡" + levelID);
        }
    }

    public void OnLevelFailed(int levelID, string reason)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnFailed("关卡" + levelID, reason);
        }
    }

    public void SetCurrentMaxLevel(int levelID)
    {
        // Sends levelID as the single value of a custom event.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("最远关卡", levelID);
        TalkingDataGA.OnEvent("最远关卡", dict); 
    }

    public void OnEndlessBegin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnBegin("无尽模式");
        }
    }

    public void OnEndlessCompleted()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("无尽模式");
        }
    }

    public void OnTutorialBegin(string tutorialTag)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The tag is appended as-is, so the begin, completed and failed calls must pass the
            // same tutorialTag to match.
            TDGAMission.OnBegin("教程" + tutorialTag);
        }
    }

    public void OnTutorialCompleted(string tutorialTag)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("教程" + tutorialTag);
        }
    }


    public void OnTutorialFailed(string tutorialTag, string reason)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnFailed("教程" + tutorialTag, reason);
        }
    }

    public void OnSaveData()
    {
        if (Application.platform == RuntimePlatform.Android) 
        {
            Dictionary<string, object> dict = new Dictionary<string,object>();
            // Each save sends one custom event whose only value is the constant 1.
            dict.Add("保存次数", 1);
            TalkingDataGA.OnEvent("保存数据", dict);
        }
    }
}
