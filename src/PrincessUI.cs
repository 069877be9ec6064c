/*
 * Displays the princess panel. SetHeroInfo loads the HeroInfo, and InitializeUI sets the name and
 * the hidden level bonus labels. RefreshUI then fills level, stats, power, experience, stars and
 * artifact. Because RefreshUI reads heroInfo, SetHeroInfo must run before it.
 */
using UnityEngine;

//声明其类型为勇女的UI界面
//其中需要的元素：名字、战斗力、等级、星级、等级解锁（现仅第一次突破时），
//属性区（生命值，伤害，当前等级的自增部分），
//神器信息区
public class PrincessUI : MonoBehaviour {

	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel powerLabel;
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private GameObject stars;
	[SerializeField]
	private UILabel levelLimitLabel;
	[SerializeField]
	private UILabel HPLabel;
	[SerializeField]
	private UILabel damageLabel;
	[SerializeField]
	private UILabel HPBonus;
	[SerializeField]
	private UILabel damageBonus;
	[SerializeField]
	private GameObject artifact;

	[SerializeField]
	private UILabel expProgress;
	[SerializeField]
	private UISprite expCureentProgress;

	private bool isHeroAssigned = false;

	// 当前正在查看的勇女的信息
	public HeroInfo heroInfo
	{
		get;
		private set;
	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// 从外部获得heroID
	public void SetHeroInfo(int heroID)
	{
		heroInfo = HeroManager.SharedInstance.GetHeroInfoByID(heroID);
		InitializeUI();
		isHeroAssigned = true;
	}

	// 初始化并刷新UI
	private void InitializeUI()
	{
		// The name comes from the player account rather than from the HeroInfo.
		nameLabel.text = User.Me.UserName;
		HPBonus.gameObject.SetActive(false);
		damageBonus.gameObject.SetActive(false);
        HPBonus.text = "+" + heroInfo.HeroLevelHPDelta.ToString();
        damageBonus.text = "+" + heroInfo.HeroLevelDamageDelta.ToString();
		RefreshUI();
	}

	// 只刷新UI
	public void RefreshUI()
	{
		levelLabel.text = User.Me.CurrentLevel.ToString();


		levelLimitLabel.text = string.Empty;

		HPLabel.text = heroInfo.HeroCurrentMaxHP.ToString();
		damageLabel.text = heroInfo.HeroCurrentDamage.ToString();

		powerLabel.text = heroInfo.CurrentPower.ToString("0");
		expProgress.text = User.Me.CurrentExp.ToString() + "/" + LevelUpData.LevelUpTable[User.Me.CurrentLevel].ToString();
		// The bar fill is current experience over the table entry for the current level, e.g. 50 /
		// 200 gives 0.25.
		expCureentProgress.fillAmount =  (float)User.Me.CurrentExp / (float)LevelUpData.LevelUpTable[User.Me.CurrentLevel];
		RefreshStars(heroInfo.HeroRank);

		artifact.GetComponent<ArtifactButtonUI>().SetArtifactInfo(heroInfo.Artifact);
	}

	private void RefreshStars(int rank)
	{
		for(int i = 0; i < stars.transform.childCount; i++)
		{
			// Children before rank get GetStarSpriteName(false) and the rest get true, so rank 3
			// with five children gives three and two.
			if (i < rank)
			{
				stars.transform.GetChild(i).gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetStarSpriteName(false);
			}
			else
			{
				stars.transform.GetChild(i).gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetStarSpriteName(true);
			}
			
		}
	}
}
