/*
 * Shows a hero's name, head sprite, grade frame and intro text from a HeroInfo. Both sprite names
 * come from HeroUIUtil, as on the roster screen, so the heads match.
 */
using UnityEngine;

public class HeroIntroUI : MonoBehaviour {
	[SerializeField] private UILabel nameL;
	[SerializeField] private UISprite headS;
	[SerializeField] private UISprite headFrameS;
	[SerializeField] private UILabel heroIntroL;
	[SerializeField] private GameObject exclusiveWeaponItem;
	[SerializeField] private GameObject exclusiveArmourItem;
	// Use this for initialization
	void Start () {
	
	}
	
	void SetUI(HeroInfo _heroInfo)
	{
		nameL.text = _heroInfo.HeroName;
        headS.spriteName = HeroUIUtil.GetHeadSpriteName(_heroInfo.HeroID);
        headFrameS.spriteName = HeroUIUtil.GetHeadFrameSpriteName(_heroInfo.HeroGrade);
		heroIntroL.text = _heroInfo.HeroIntro;
	}

}
