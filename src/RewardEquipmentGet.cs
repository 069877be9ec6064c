/*
 * Shows an equipment reward: an item sprite named by EquipmentID, a rank frame picked by grade,
 * and an "x" count label.
 */
using UnityEngine;

public class RewardEquipmentGet : MonoBehaviour {
	
	[SerializeField]
	private UISprite Equipment,rank;
	[SerializeField]
	private UILabel RewardNum;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	public void GetEquipment(EquipmentInfo theequip, int num)
	{
		Equipment.spriteName = theequip.EquipmentID.ToString();
		
		// Grades D through S map to UI_d_6_1 through UI_d_6_5; any other grade keeps the previous
		// rank sprite.
		switch(theequip.EquipGrade)
		{
		case Grade.D:
			rank.spriteName = "UI_d_6_1";
			break;
		
		case Grade.C:
			rank.spriteName = "UI_d_6_2";
			break;
				
		case Grade.B:
			rank.spriteName = "UI_d_6_3";
			break;
				
		case Grade.A:
			rank.spriteName = "UI_d_6_4";
			break;
				
		case Grade.S:
			rank.spriteName = "UI_d_6_5";
			break;
		}
		RewardNum.text = "x"+num.ToString();
	}
}
