/// <summary>
/// Adds message text to a reward: GetRewardMessage builds the text, and ShowMessage displays it as
/// a short message box.
/// </summary>
public class RewardInfo :RewardBaseClass
{
	public RewardInfo (RewardType thisrewardtype, int rewardid, int rewardnum):base (thisrewardtype,rewardid,rewardnum){
	}

	public void ShowMessage(){
		MessageBox.SharedInstance.ShowShortMessage (GetRewardMessage());
	}

	public string GetRewardMessage(){
		string rewardmessage=string.Empty;
		switch(ThisRewardType){
		case RewardType.DIAMOND:
			rewardmessage+="已获得钻石x";
			break;
		case RewardType.Equipment:
			EquipmentInfo thisequipment=EquipmentManager.SharedInstance.AllEquipmentInfo[RewardID];
			rewardmessage+="已获得"+thisequipment.EquipentName+"x";
			break;
		}
		// The count is appended for every type, so a DIAMOND reward of 50 ends in "50!".
		rewardmessage+=RewardNum+"!";
		return rewardmessage;
	}
}
