/*
 * One cumulative-purchase tier built on SuperActivityBase, which provides ID, TargetValue,
 * RewardList, IsReceived and GiveReward. Receive pays out every reward once, guarded by
 * IsReceived, and only that flag is saved, as a bool string.
 */
using UnityEngine;
using System.Collections.Generic;

public class SumupInfo : SuperActivityBase
{
    public SumupInfo(int id, double targetvalue,List<RewardInfo> rewardlist,string name)
    {
        ID = id;
        TargetValue = targetvalue;
        RewardList = rewardlist;
        ActivityName = name;
    }
    public string ActivityName
    {
        get;
        private set;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SendAllReward()
    {
        for (int i = 0; i < RewardList.Count; i++)
        {
            GiveReward(RewardList[i]);
            // The confirmation is shown once per reward, so a tier with three rewards shows it
            // three times.
            MessageBox.SharedInstance.ShowShortMessage("已领取奖励！");
        }
    }
    public void Receive()
    {
        if (!IsReceived)
        {
            // The flag is set before paying, so a repeated call gets the already-received message
            // instead of more rewards.
            IsReceived = true;
            SendAllReward();
        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("已经领取过奖励");
        }
    }
    public string BuildSaveKey()
    {
        return IsReceived.ToString();
    }
    public void ResolveSaveKey(string key)
    {
        IsReceived = bool.Parse(key);
    }
    public void ResetReceived()
    {
        IsReceived = false;
    }
}
