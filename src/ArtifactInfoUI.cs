/*
 * Shows one artifact's details in a popup and lets the player unlock or upgrade it.
 * AssignArtifactInfo stores the artifact and RefreshUI fills every label from it. The craft button
 * calls Unlock or LevelUp on that stored artifact, redraws the popup, then asks the hero info UI
 * and the main menu hero display to refresh. Awake scales the panel once using a factor from
 * UIHelper.
 */
using UnityEngine;
using System;

public class ArtifactInfoUI : MonoBehaviour {

	#region 初始化数据

	[SerializeField]
	private GameObject closeButton;

	[SerializeField]
	private GameObject artifactUI;

	[SerializeField]
	private UILabel artifactName;

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private UILabel level;

	[SerializeField]
	private UILabel currentValue;

	[SerializeField]
	private UILabel ownerName;

	/// <summary>
	/// 进行合成或者升级的按钮
	/// </summary>
	[SerializeField]
	private GameObject craftButton;

	[SerializeField]
	private UILabel artifactSkillName;

	[SerializeField]
	private UILabel artifactSkillDetail;

	/****外部调用信息***/
	public ArtifactInfo ThisArtifact{get;private set;}

	#endregion

	#region 内置回调

	void Awake()
	{
		UIAdjust();
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(closeButton).onClick+=delegate(GameObject button) {
			this.gameObject.SetActive(false);
		};
			
		// ThisArtifact is only set by AssignArtifactInfo, so that call has to happen before this
		// button can be clicked.
		UIEventListener.Get(craftButton).onClick+=CraftAndUpgradeArtifact;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	#endregion
	
	#region UI调整
	
	void UIAdjust()
	{
		float r = UIHelper.GetAdjustValue(1, 0.8f);
		artifactUI.transform.localScale = new Vector3(r, r, r);
	}

	#endregion

	#region 首先赋予显示的数据

	/// <summary>
	/// 首先赋予所对应的圣物信息
	/// </summary>
	/// <param name="artifact">Artifact.</param>
	public void AssignArtifactInfo(ArtifactInfo artifact)
	{
		this.ThisArtifact = artifact;
		RefreshUI();
	}

	void RefreshUI()
	{
		// The button is turned back on at every refresh because the max-level branch below hides
		// it; a popup reused for another artifact would otherwise keep it hidden.
		craftButton.SetActive(true);
		artifactName.text = ThisArtifact.ArtifactName;
		icon.spriteName = ThisArtifact.ArtifactID.ToString();
		level.text = ThisArtifact.CurrentLevel.ToString();
		artifactSkillName.text = ThisArtifact.SkillName;
		// Fills "%value" with the current skill value; the locked branch below overwrites this
		// text with the base value.
		artifactSkillDetail.text = ThisArtifact.SkillDescription.Replace("%value", ThisArtifact.SkillCurrentValue.ToString());

		if(ThisArtifact.IsUnlocked){
			currentValue.text = "碎片(" + ThisArtifact.CurrentValue.ToString() + "/" 
				+ ThisArtifact.CurrentUpgradeNeedValue.ToString() + ")";

			craftButton.transform.FindChild("Label").GetComponent<UILabel>().text = "升级";

			// Level 5 or higher counts as the maximum level: the shard count set above is replaced
			// and the button is hidden.
			if(ThisArtifact.CurrentLevel >= 5)
			{
				currentValue.text = "已达到最大等级";
				craftButton.SetActive(false);
			}
		}else{
			currentValue.text = "碎片(" + ThisArtifact.CurrentValue.ToString() + "/" 
				+ ThisArtifact.CreateDebrisNeeded.ToString() + ")";

			craftButton.transform.FindChild("Label").GetComponent<UILabel>().text = "解锁";
			artifactSkillDetail.text = ThisArtifact.SkillDescription.Replace("%value", ThisArtifact.SkillBaseValue.ToString());
		}

		// OwnerID is used as the key into AllHeroInfo to find the owner's name.
		ownerName.text = HeroManager.SharedInstance.AllHeroInfo[ThisArtifact.OwnerID].HeroName;
	}

	#endregion

	void CraftAndUpgradeArtifact(GameObject button)
	{
		if(!ThisArtifact.IsUnlocked){
			ThisArtifact.Unlock();
			// Redrawing here switches the button label from the unlock text to the upgrade text
			// once the artifact becomes unlocked.
			RefreshUI();
		}else{
			ThisArtifact.LevelUp();
			RefreshUI();
		}

		HeroInfoUIManager.SharedInstance.RefreshCurrentUI();
		MainMenuHeroShow.SharedInstance.ResetHeroStand();
	}
}
