using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One fund tier: a target value, its rewards, and a received flag that is saved as a string.
/// </summary>
public class FundInfo : SuperActivityBase {

	/// <summary>
	/// Initializes a new instance of the <see cref="FundInfo"/> class.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="targetvalue">Targetvalue.</param>
	/// <param name="rewardtype">Rewardtype.</param>
	/// <param name="rewardid">Rewardid.</param>
	/// <param name="rewardnum">Rewardnum.</param>
	public FundInfo(int id, double targetvalue,RewardType rewardtype, int rewardid, int rewardnum) : base(){
		ID = id;
		TargetValue = targetvalue;
		RewardInfo info = new RewardInfo(rewardtype, rewardid, rewardnum);
		RewardList = new List<RewardInfo>();
		RewardList.Add(info);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FundInfo"/> class.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="targetvalue">Targetvalue.</param>
	/// <param name="rewardlist">Rewardlist.</param>
	public FundInfo(int id,double targetvalue , List<RewardInfo> rewardlist) : base(){
		ID = id;
		TargetValue = targetvalue;
		RewardList = rewardlist;
	}

	/// <summary>
	/// Sends the all reward.
	/// </summary>
	public void SendAllReward(){
		// Each reward is granted and then its message shown, in list order.
		int max = RewardList.Count;
		for(int i =0; i <max ;i++){
			GiveReward(RewardList[i]);
			RewardList[i].ShowMessage();
		}
	}

	/// <summary>
	/// Receive this instance.
	/// </summary>
	public void Receive(){
		// The flag is set before sending, so rewards go out once until ResetIsreceived clears it.
		if(IsReceived==false){
			IsReceived = true;
			SendAllReward();
		}else{
			MessageBox.SharedInstance.ShowShortMessage("已经领取过奖励");
		}
	}


	/// <summary>
	/// Builds the save key.
	/// </summary>
	/// <returns>The save key.</returns>
	public string BuildSaveKey(){
		// The key is bool.ToString(), "True" or "False", which ResolveSaveKey parses back.
		string key = string.Empty;
		key+= IsReceived;
		return key;
	}

	/// <summary>
	/// Resolves the save key.
	/// </summary>
	/// <param name="key">Key.</param>
	public void ResolveSaveKey(string key){		
		// bool.Parse throws on anything other than true or false.
		IsReceived = bool.Parse(key);
	}

	public void ResetIsreceived(){
		IsReceived=false;
	}
}
