//奖励类


public class RewardBaseClass{

	/// <summary>
	/// Type, ID and amount are set only in the constructor and exposed through read-only
	/// properties, so a reward keeps its values after creation.
	/// </summary>
	private RewardType  thisrewardtype;
	private int rewardid;
	private int rewardnum;
	public RewardBaseClass (RewardType thisrewardtype ,int thisid, int thisnum)
	{
		this.thisrewardtype=thisrewardtype;
		this.rewardid=thisid;
		this.rewardnum=thisnum;
	}

	public RewardType ThisRewardType{
		get{
			return thisrewardtype;
		}
	}
	public int RewardID{
		get{
			return rewardid;
		}
	}
	public int RewardNum{
		get{
			return rewardnum;
		}
	}
}
