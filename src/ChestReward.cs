/// <summary>
/// Holds one chest reward as a reward type, an integer ID and a double amount, all fixed by the
/// constructor because the setters are private.
/// </summary>
public class ChestReward {
    public ChestRewardType ThisChestRewardType { get; private set; }
    public int RewardID { get; private set; }
    public double RewardNum { get; private set; }

    public ChestReward(ChestRewardType chestrewardtype,int rewardid,double rewardnum)
    {
        ThisChestRewardType = chestrewardtype;
        RewardID = rewardid;
        RewardNum = rewardnum;
    }
}
