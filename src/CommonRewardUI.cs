/*
 * Reward popup that displays gold, diamond and soul-stone amounts and, when GetReward is called,
 * credits them to User.Me, notifies OnGetReward and queues staggered confirmation messages. The
 * setters only store and display amounts; nothing is granted until GetReward runs.
 */
using UnityEngine;
using System.Collections;
using System;

public class CommonRewardUI : MonoBehaviour {

	[SerializeField]
	private UILabel titleL;

	[SerializeField]
	private UILabel goldL;

	[SerializeField]
	private UILabel diamondL;
	
	[SerializeField]
	private GameObject soulStoneItem;

	[SerializeField]
	private GameObject Quitbutton;

	private int goldAmount;
	private int diamondAmount;

	public Action OnGetReward;

	private int soulStoneID;
	private int soulStoneAmount;
	// Use this for initialization
	void Start () {
		// The quit button only hides the panel; it grants nothing and does not fire OnGetReward.
		UIEventListener.Get (Quitbutton).onClick += delegate(GameObject game) {
			gameObject.SetActive(false);
		};
	}

	public void SetTitle(string name){
		titleL.text = name;
	}

	public void SetReward(int gold, int crystal){
		goldAmount = gold;
		diamondAmount = crystal;
		goldL.text = "x" + goldAmount;
		diamondL.text = "x" + diamondAmount;

	}

	/// <summary>
	/// If soulStoneItem is unassigned, the ID and amount keep their previous values (0 on a fresh
	/// panel), so GetReward passes those to AddSoulStone and shows no soul-stone message.
	/// </summary>
	public void SetSoulStoneReward(int heroID, int amount){
		if (soulStoneItem) {
			soulStoneItem.GetComponent<SimpleSoulStoneItem>().SetID(heroID);
			soulStoneItem.GetComponent<SimpleSoulStoneItem>().SetNum(amount);
			soulStoneID = heroID;
			soulStoneAmount = amount;		
		}
	}

	public void GetReward(){
		//--------------give user the reward
		User.Me.AddGold (goldAmount);
		User.Me.AddDiamond (diamondAmount);
		User.Me.AddSoulStone (soulStoneID, soulStoneAmount);

		if (OnGetReward != null) {
						OnGetReward ();
				}

		//-------------- message box
		string soulStoneString = null;
		// The soul-stone message appears only for a positive amount; the messages then arrive at
		// 1.0, 1.8 and 2.6 seconds so each short message gets its own slot.
		if (soulStoneAmount > 0) {
			SoulStoneInfo soulSInfo = SoulStoneManager.SharedInstance.AllSoulStoneList[soulStoneID];
			soulStoneString = "已获得" + soulSInfo.SoulStoneName.ToString () + "x" + soulStoneAmount.ToString () + "!";
		}
		
		if (soulStoneString != null) {
			StartCoroutine(ShowRewardMessage(1.0f, soulStoneString));
		}
		StartCoroutine(ShowRewardMessage(1.8f, "已获得钻石x" + diamondAmount.ToString() + "!"));
		StartCoroutine(ShowRewardMessage(2.6f, "已获得金币x" + goldAmount.ToString() + "!"));

	}

	IEnumerator ShowRewardMessage(float time1, string thestring){

		yield return new WaitForSeconds(time1);
		MessageBox.SharedInstance.ShowShortMessage (thestring);
	}
}
