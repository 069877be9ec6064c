/*
 * Fills a compact hero card from a HeroData. It sets a head sprite named TX- plus the ID, a
 * grade-based frame and the level label, then updates the stars and three equipment slots through
 * SendMessage.
 */
using UnityEngine;


public class HeroInfoUISimple : MonoBehaviour {

	[SerializeField] private UILabel nameL;
	[SerializeField] private UILabel levelL;
	[SerializeField] private UISprite headS;
	[SerializeField] private UISprite headFrameS;
	[SerializeField] private GameObject stars;

	[SerializeField] private GameObject weaponItem;
	[SerializeField] private GameObject armourItem;
	[SerializeField] private GameObject ringItem;



	// Use this for initialization
	void Start () {
	
	}
	
	void SetUI(HeroData heroData){
		headS.spriteName = "TX-"+heroData.HeroID;
		// Grades outside D to S leave the frame sprite unchanged.
		Grade grade = heroData.HeroGrade;
		// Small frames are numbered from 1 in grade order, D to S.
		switch (grade)
		{
		case Grade.D:
			headFrameS.spriteName = "xiaokuang_"+1;
			break;
		case Grade.C:
			headFrameS.spriteName = "xiaokuang_"+2;
			break;
		case Grade.B:
			headFrameS.spriteName = "xiaokuang_"+3;
			break;
		case Grade.A:
			headFrameS.spriteName = "xiaokuang_"+4;
			break;
		case Grade.S:
			headFrameS.spriteName = "xiaokuang_"+5;
			break;
		}
		levelL.text = "Lv"+heroData.HeroLevel;
		// Receivers need SetStar and SetWeapon handlers. The armour and ring slots are also sent
		// SetWeapon, with their own IDs.
		stars.SendMessage("SetStar",heroData.HeroRank);
		weaponItem.SendMessage("SetWeapon",heroData.WeaponID);
		armourItem.SendMessage("SetWeapon",heroData.ArmourID);
		ringItem.SendMessage("SetWeapon",heroData.RingID);

	}
}
