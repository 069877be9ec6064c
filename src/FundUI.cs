/*
 * One day's tile in the fund panel. FundUIManager gives it a 1-based ID through SetID. RefreshUI
 * reads TheFundList[ID-1] to pick the claimed, claimable or pending look, the day label and a
 * diamond icon by amount. A click asks SuperActivityManager for the reward only when that entry is
 * complete.
 */
using UnityEngine;

public class FundUI : MonoBehaviour {
	[SerializeField]
	private UILabel theDay;
	[SerializeField]
	private UILabel RewardNum;
	[SerializeField]
	private GameObject Shadow;
	[SerializeField]
	private UISprite DiamondPic;

	public int ID { get; private set;}


	// Use this for initialization
	void Start () {
		UIEventListener.Get(this.gameObject).onClick += delegate(GameObject game) {		
			ReceiveReward();	
		};
	}

	// Update is called once per frame
	void Update () {
	}

	public void RefreshUI(){
		// ID is 1-based, hence ID-1; SetID must run before RefreshUI.
		if(SuperActivityManager.SharedInstance.TheFundList[ID-1].IsReceived)
		{
			Shadow.gameObject.SetActive(true);
			GetComponent<UISprite>().spriteName="UI_s_1";
			GetComponent<UIButton>().normalSprite = "UI_s_1";
			// Disabling the collider stops further clicks on a claimed tile.
			GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			string spriteName = string.Empty;
			if(SuperActivityManager.SharedInstance.TheFundList[ID-1].IsComplete){
				spriteName= "UI_s_6";
			}else{
				spriteName = "UI_s_1";

			}
			GetComponent<UISprite>().spriteName = spriteName;
			Shadow.gameObject.SetActive(false);
			GetComponent<BoxCollider>().enabled = true;
		}

		FundInfo info = SuperActivityManager.SharedInstance.TheFundList[ID-1];
		theDay.text = "第"+info.ID.ToString()+"天";
		RewardNum.text = "x" + info.RewardList[0].RewardNum.ToString();

		// Bands: up to 300, 301 to 599, and 600 or more; for example 450 falls in the middle band.
		if(info.RewardList[0].RewardNum<=300){
			DiamondPic.spriteName = "UI_v_1_3_2";
		}else if(info.RewardList[0].RewardNum>300&&info.RewardList[0].RewardNum<600){
			DiamondPic.spriteName = "UI_v_1_2_2";
		}else{
			DiamondPic.spriteName = "UI_v_1_1_2";

		}
	}

	public void SetID(int id)
	{
		ID = id;
	}
		


	/// <summary>
	/// Receives the reward.
	/// </summary>
	public void ReceiveReward(){
		FundInfo info= SuperActivityManager.SharedInstance.TheFundList[ID-1];
		// Incomplete entries ignore the click; claiming is left to GetFunReward.
		if(info.IsComplete){
			SuperActivityManager.SharedInstance.GetFunReward(ID);
		}
	}
}
