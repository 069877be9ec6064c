/*
 * Fills a hero head widget from a HeroInfo: grade frame, head sprite, name and level text. For
 * example, level 12 is shown as "Lv. 12".
 */
using UnityEngine;

public class FriendHeroHead : MonoBehaviour {
	
	[SerializeField] private UISprite headS;
	[SerializeField] private UISprite frameS;
	[SerializeField] private UILabel nameL;
	[SerializeField] private UILabel levelL;
	
	void Start () {
	}
	
	public void SetInfo(HeroInfo _hInfo)
	{
		headS.spriteName = HeroUIUtil.GetHeadSpriteName(_hInfo.HeroID);
		frameS.spriteName = HeroUIUtil.GetHeadFrameSpriteName(_hInfo.HeroGrade);
		nameL.text=_hInfo.HeroName;
		levelL.text = "Lv. "+_hInfo.HeroLevel;
	}
 	
}
