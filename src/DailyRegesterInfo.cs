/*
 * Holds one daily login reward read from data: its type, item ID and amount, fixed at
 * construction. It also holds completed, received and holiday flags, which the Set methods can
 * only turn on and never turn back off.
 */
using UnityEngine;
public class DailyRegesterInfo  {

    private bool iscompleted;
    private bool isreceived;
    private bool isholiday;
   
    public DailyRegesterInfo(RewardType rewardtype, int rewardid, int rewardnum)
    {
        TheRewardType = rewardtype;
        rewardID = rewardid;
        RewardNum = rewardnum;
    }

    public bool isCompleted
    {
        get { return iscompleted; }
    }
    public bool isReceived
    {
        get { return isreceived; }
    }
    public bool isHoliday
    {
        get { return isholiday; }
    }

    public void SetComplete()
    {
        iscompleted = true;
    }
    public void SetReceive()
    {
        isreceived = true;
    }
    public void SetHoliday()
    {
        isholiday = true;
    }

    public RewardType TheRewardType { get; private set; }
    public int RewardNum { get; private set; }

    public int rewardID { get; private set; }
}
