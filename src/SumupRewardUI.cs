/*
 * A reward row for the sum-up activity: it reads its task from TheSumUpList by one-based
 * ActivityID and claims through GetSumUpReward.
 */
using UnityEngine;

public class SumupRewardUI : SingleActivityUI
{

    public SumupRewardUI()
    {

    }

    void Start ()
    {

    }

    void Update()
    {

    }

    public override void AddEvent()
    {
        SuperActivityManager.SharedInstance.GetSumUpReward(ActivityID);
    }

    public override void RefreshUI()
    {
        SumupInfo info=SuperActivityManager.SharedInstance.TheSumUpList[ActivityID-1];
        RefreshUI(info);

        SetTitle(info.ActivityName);
    }
}
