/*
 * Draws a hero head icon. RefreshUI sets the head and grade frame sprites, then either shows stars
 * at the hero's rank for an unlocked hero, or greys the head and shows soul stone progress toward
 * unlocking. SetPosition places the head in a row, and DotOn/DotOff toggle a marker dot.
 */
using UnityEngine;

public class HeroInfoUIHead : MonoBehaviour
{
	//服务器可能传字符串，暂时先留着
	int positionNum;

	//hero
	private HeroInfo _heroInfo;
	bool isSelected;

	[SerializeField]
	GameObject dot;

	//头像ui
	[SerializeField]
	UISprite headS;
	[SerializeField]
	UISprite headFrameS;

	//stars
	[SerializeField]
	GameObject stars;
	
	//lock
	[SerializeField]
	GameObject lockInfo;
	[SerializeField]
	UISprite lockProgress;
	
	void Start ()
	{
	
	}
	
	void OnEnable()
	{
	
	}

	private void SetPosition(int positionNum)
	{
		// Heads step 100 units right per position from x=-190: position 2 lands at x=10.
		this.gameObject.transform.localPosition = new Vector3(-190+100*positionNum, -38, 0);
	}

	private void SetHeadInfo(int heroID)
	{
		_heroInfo = HeroManager.SharedInstance.GetHeroInfoByID (heroID);
		RefreshUI ();
	}

	private void RefreshUI()
	{
		headS.spriteName = HeroUIUtil.GetHeadSpriteName(_heroInfo.HeroID);
		headFrameS.spriteName = HeroUIUtil.GetHeadFrameSpriteName(_heroInfo.HeroGrade);

		if (_heroInfo.IsUnlocked) 
		{
			NGUITools.SetActive(lockInfo, false);
			NGUITools.SetActive(stars, true);
			headS.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			// SendMessage calls SetStar with the rank on components of the stars object.
			stars.SendMessage("SetStar", _heroInfo.HeroRank);
		}else
		{
			NGUITools.SetActive(lockInfo, true);
			NGUITools.SetActive(stars, false);
			headS.color = new Color(0.7f, 0.7f, 0.7f, 1.0f);
			int soulStoneNumber = User.Me.GetSoulStoneNumberByHeroID(_heroInfo.HeroID);
			// Fill is the owned-to-needed ratio, e.g. 5 of 20 stones fills a quarter.
			lockProgress.fillAmount = (float)soulStoneNumber/_heroInfo.HeroSoulStoneNeeded;
		}
	}


	public void SelectHero()
	{

	}

	void DotOn()
	{
		NGUITools.SetActive (dot, true);
	}
	
	void DotOff()
	{
		NGUITools.SetActive (dot, false);
	}
}
