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
		// Head sprite names follow "TX-" plus the hero ID.
		headS.spriteName = "TX-"+heroData.HeroID;
		Grade grade = heroData.HeroGrade;
		// Only grade D sets a frame sprite; other grades keep whatever frame was shown before.
		switch (grade)
		{
		case Grade.D:
			headFrameS.spriteName = "xiaokuang_"+1;
			break;
		}
		levelL.text = "Lv"+heroData.HeroLevel;
		// SendMessage throws when no component on the target has the named method.
		stars.SendMessage("SetStar",heroData.HeroRank);
		weaponItem.SendMessage("SetWeapon",heroData.WeaponID);
		armourItem.SendMessage("SetWeapon",heroData.ArmourID);
		ringItem.SendMessage("SetWeapon",heroData.RingID);

	}
}
