/*
 * Shows a reward icon with an "x" count label, choosing the icon sprite from the reward's type.
 */
using UnityEngine;

public class RewardDiamondGet : MonoBehaviour {
	
	[SerializeField]
	private UISprite Diamondpic;
	[SerializeField]
	private UILabel RewardNum;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	public void GetRewardNum(RewardInfo thereward,int num)
	{
		// Only diamond, gold and life set a sprite; any other type keeps the sprite already shown.
		switch (thereward.ThisRewardType)
		{
		case RewardType.DIAMOND:
			Diamondpic.spriteName = "UI_v_1_3_2";
			break;
		case RewardType.GOLD:
			Diamondpic.spriteName = "UI_v_1_3_1";
			break;
		case RewardType.LIFE:
			Diamondpic.spriteName = "UI_v_1_3_3";
			break;
		}
		RewardNum.text = "x"+num.ToString();
	}
}
