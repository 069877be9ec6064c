/*
 * Shows one hero's detail panel and handles its buttons. SetHeroInfo loads the hero from
 * HeroManager and fills the fixed labels. RefreshUI then repaints everything that can change: lock
 * state, equipment bonuses, stats, skill text, stars, soul stone progress and the quick-equip
 * button. The unlock/evolve, level-up, quick-equip and soul stone guide handlers change the hero
 * and then call RefreshUI again. Equipment load, unload and upgrade events from EquipmentUIManager
 * also trigger RefreshUI. RefreshUI reads ThisHeroInfo throughout, so SetHeroInfo has to run
 * before any refresh.
 */
using UnityEngine;

public class HeroInfoUI : MonoBehaviour 
{
	#region Serialize members
	[SerializeField] UILabel nameLabel;
	[SerializeField] UILabel powerLabel; //总战力

	[SerializeField] UISprite typeIcon;
	[SerializeField] UILabel typeLabel;
	[SerializeField] UISprite gradeIcon;
	[SerializeField] UILabel levelLabel;
	[SerializeField] GameObject stars; //星级
	[SerializeField] UILabel levelLimitLabel; //最高强化等级

	[SerializeField] UILabel HPLabel;
	[SerializeField] UILabel damageLabel;
	[SerializeField] UILabel skillName;
	[SerializeField] UILabel skillLevel;
	[SerializeField] UILabel skillIntro;
	[SerializeField] UISprite skillIcon;

	[SerializeField] UILabel HPBonus;
	[SerializeField] UILabel damageBonus;

	[SerializeField] UILabel upgradePrice;
	[SerializeField] UILabel soulStoneProgressLabel;
	[SerializeField] UISprite soulStoneProgressSprite;
	[SerializeField] UILabel unlockButtonLabel; //解锁字样或者进化字样

	[SerializeField] GameObject weapon;
	[SerializeField] GameObject armour;
	[SerializeField] GameObject ring;
	[SerializeField] GameObject artifact; 

	[SerializeField] GameObject unlockState;

	[SerializeField] GameObject soulStoneGuiderPage;
	[SerializeField] GameObject soulStoneGuiderButton;
	[SerializeField] GameObject unlockAndEvoButton;
	[SerializeField] GameObject levelUpButton;
	[SerializeField] GameObject quickEquipButton;


	#endregion

	bool isHeroAssigned = false;
	/// <summary>
	/// Soul stone count cached by RefreshUI; UnlockAndEvolution compares against this cached value
	/// rather than reading User.Me again.
	/// </summary>
	int currentSoulStoneNumber = 0;

	public HeroInfo ThisHeroInfo{ get; private set; }//the HeroInfo this UI belongs to 
	// Use this for initialization
	void Start ()
	{
		InitializeEvent ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Subscribed once from Start. Each handler ignores its equipment and owner arguments, so any
	/// equipment load, unload or upgrade repaints this panel, whichever hero it concerns.
	/// </summary>
	void InitializeEvent()
	{
		// 加载装备响应最高级别与血量攻击力刷新事件
		EquipmentUIManager.SharedInstance.LoadNewEquipmentEvent += (
			delegate(EquipmentInfo equip, HeroInfo owner) {
				RefreshUI();
			});

		EquipmentUIManager.SharedInstance.UnloadEquipmentEvent += (
			delegate(EquipmentInfo equip, HeroInfo owner) {
				RefreshUI();
			});

		EquipmentUIManager.SharedInstance.UpgradeEquipmentEvent += (
			delegate(EquipmentInfo equip){
				RefreshUI();
			});
	}

	public void SetHeroInfo(int heroID)
	{
		ThisHeroInfo = HeroManager.SharedInstance.GetHeroInfoByID (heroID);
		// Called before InitializeUI so the values displayed are the ones after this refresh.
		ThisHeroInfo.RefreshCurrentState ();

		InitializeUI ();
		// Click handlers are set by plain assignment, so calling SetHeroInfo again replaces them
		// rather than stacking them.
		InitializeAllEvent ();

		isHeroAssigned = true;
	}

	/// <summary>
	/// Sets only the fields that do not change with level or equipment (name, type icon, grade
	/// icon, type name), then hands everything else to RefreshUI.
	/// </summary>
	void InitializeUI()
	{
		nameLabel.text = ThisHeroInfo.HeroName;
		typeIcon.spriteName = HeroUIUtil.GetTypeSpriteName (ThisHeroInfo.HeroType);
		gradeIcon.spriteName = HeroUIUtil.GetGradeSpriteName (ThisHeroInfo.HeroGrade);
		typeLabel.text = HeroUIUtil.GetTypeName (ThisHeroInfo.HeroType);

		RefreshUI ();
	}

	public void RefreshUI()
	{
		//resize background
		System.Action delCall = () =>{
			// Width grows with character count times font size plus 5, scaled by the screen X
			// scale: a 4-character name at font size 30 gives (4*30+5)=125 before scaling.
			skillName.gameObject.GetComponent<UIWidget>().width = (int)((skillName.text.Length*skillName.fontSize + 5) * UIHelper.GetScreenXScaleValue());
			skillName.gameObject.GetComponent<UIWidget>().height = (int)UIHelper.GetAdjustValue(50, 35);
			Vector3 pos = skillName.transform.localPosition;
			// Aligns the skill name's x with the skill intro while keeping its own y.
			skillName.transform.localPosition = new Vector3(skillIntro.transform.localPosition.x, pos.y, 0);
		};
		// Runs at the end of the frame so the skillName text assigned further down in this method
		// is already in place when the width is measured.
		StartCoroutine (UIHelper.FrameEndUIAdjust (delCall));
		
		//1.hero unlocked or not 
		if (ThisHeroInfo.IsUnlocked) {
			// A locked hero shows the lock overlay and hides all four equipment slots.
			unlockState.SetActive (false);
			weapon.SetActive (true);
			armour.SetActive (true);
			ring.SetActive (true);
			artifact.SetActive (true);
		} else {
			unlockState.SetActive (true);
			weapon.SetActive (false);
			armour.SetActive (false);
			ring.SetActive (false);
			artifact.SetActive (false);
		}


		//2.damage additional value and HP additional value
		if (ThisHeroInfo.CurrentWeapon != null) {
			damageBonus.gameObject.SetActive(true);
			// The bonus is truncated, not rounded: a weapon value of 12.7 shows as +12. The label
			// is hidden while the slot is empty.
			damageBonus.text = "+" + ((int)ThisHeroInfo.CurrentWeapon.CurrentValue).ToString ();
		} else {
			damageBonus.gameObject.SetActive(false);
		}
		if (ThisHeroInfo.CurrentArmour != null) {
			HPBonus.gameObject.SetActive(true);
			HPBonus.text = "+" + ((int)ThisHeroInfo.CurrentArmour.CurrentValue).ToString ();
		} else {
			HPBonus.gameObject.SetActive(false);
		}

		//3.basic data
		levelLabel.text = ThisHeroInfo.HeroLevel.ToString ();
		// Puts the maximum level in parentheses after the 最高 prefix, e.g. (最高60).
		levelLimitLabel.text = "(最高"+ThisHeroInfo.MaxLevel + ")";
		upgradePrice.text = ThisHeroInfo.CurrentLevelUpPrice.ToString ("0");

		//4.the damage and HP of the hero
		HPLabel.text = ThisHeroInfo.HeroCurrentMaxHP.ToString ("0");
		damageLabel.text = ThisHeroInfo.HeroCurrentDamage.ToString ("0");
		powerLabel.text = ThisHeroInfo.CurrentPower.ToString ("0");

		//5.hero's skill
		skillName.text = ThisHeroInfo.HeroNormalSkill.SkillName;
		skillLevel.text = ThisHeroInfo.HeroNormalSkill.SkillLevel.ToString ();
		// The %ddd placeholder in the intro is replaced by the current value when the delta type
		// is exactly "value", and by the current cooldown for any other type. The number is
		// wrapped in NGUI color tags so only it is colored.
		if (ThisHeroInfo.HeroNormalSkill.SkillDeltaType == "value") {
			skillIntro.text = ThisHeroInfo.HeroNormalSkill.SkillIntro.Replace ("%ddd", "[61FF7C]" + ThisHeroInfo.HeroNormalSkill.SkillCurrentValue + "[-]");
		} else {
			skillIntro.text = ThisHeroInfo.HeroNormalSkill.SkillIntro.Replace ("%ddd", "[61FF7C]" + ThisHeroInfo.HeroNormalSkill.SkillCurrentCD + "[-]");
		}
		// The skill icon's sprite is named by the hero ID itself.
		skillIcon.spriteName = ThisHeroInfo.HeroID.ToString ();
		//6.hero's stars
		RefreshStars (ThisHeroInfo.HeroRank);

		currentSoulStoneNumber = User.Me.GetSoulStoneNumberByHeroID(ThisHeroInfo.HeroID);
		//7.hero's soul stone progress
		soulStoneProgressLabel.text = currentSoulStoneNumber.ToString() + " / " + ThisHeroInfo.HeroSoulStoneNeeded;
		// The ratio is clamped to 1 for the fill: 30 stones of 20 needed fills the bar fully,
		// while the label still reads 30 / 20.
		float progress = (float)currentSoulStoneNumber/(float)ThisHeroInfo.HeroSoulStoneNeeded;
		if(progress > 1) progress = 1;
		soulStoneProgressSprite.fillAmount = progress;
		
		//8.the unlock button
		if (ThisHeroInfo.IsUnlocked) {
			unlockButtonLabel.text = "进化";
			unlockState.SetActive(false);
		}
		else {
			unlockButtonLabel.text = "解锁";
			unlockState.SetActive(true);
		}

		// Each equipment slot item receives the whole hero; the artifact button receives only the
		// hero's artifact.
		weapon.GetComponent<EquipmentItem> ().SetEquipment (ThisHeroInfo);
		armour.GetComponent<EquipmentItem> ().SetEquipment(ThisHeroInfo);
		ring.GetComponent<EquipmentItem> ().SetEquipment (ThisHeroInfo);
		artifact.GetComponent<ArtifactButtonUI> ().SetArtifactInfo (ThisHeroInfo.Artifact);

		// Placed after the soul stone section so that at rank 5 or above, "Max" and a full bar
		// override the count. The unlock/evolve button's parent is also hidden at that rank.
		if (ThisHeroInfo.HeroRank >= 5) {
			unlockButtonLabel.transform.parent.gameObject.SetActive(false);
			soulStoneProgressLabel.text = "Max";
			soulStoneProgressSprite.fillAmount = 1;
		}
		else {
			unlockButtonLabel.transform.parent.gameObject.SetActive(true);
		}
		
		// QuickEquip
		RefreshQuickEquipUI ();
	}

	void RefreshQuickEquipUI()
	{
		// Locked heroes get no quick-equip button, and the label update is skipped.
		if (ThisHeroInfo.IsUnlocked) {
			quickEquipButton.SetActive (true);
		} else {
			quickEquipButton.SetActive (false);
			return;
		}

		// The label follows the same NeedQuickEquip flag that QuickEquip branches on, so it names
		// the action a click will perform.
		if (ThisHeroInfo.NeedQuickEquip) {
			quickEquipButton.transform.FindChild("Label").GetComponent<UILabel>().text = "快速装备";
		} else {
			quickEquipButton.transform.FindChild("Label").GetComponent<UILabel>().text = "快速卸装";
		}
	}

	void RefreshStars(int rank)
	{
		// Children of stars before index rank get GetStarSpriteName(false) and the rest get true:
		// rank 3 with five children gives indices 0 to 2 false and 3 to 4 true.
		for (int i=0; i<stars.transform.childCount; i++) {
			
			if(i < rank)
			{
				stars.transform.GetChild(i).gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetStarSpriteName(false);
			}else
			{
				stars.transform.GetChild(i).gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetStarSpriteName(true);
			}
			
		}
	}

	/// <summary>
	/// With NeedQuickEquip set, fills each slot whose availability flag is true with the first item
	/// of the user's matching list; weapons are matched by the hero's matched weapon type.
	/// Otherwise it unloads every occupied slot. Either way the panel is repainted and game data is
	/// saved through ServerDataManager.
	/// </summary>
	void QuickEquip(GameObject button)
	{
		if (ThisHeroInfo.NeedQuickEquip) {
			// quick Equipment
			if(ThisHeroInfo.HaveAvailableWeapon)
			{
				WeaponInfo newEquip = User.Me.GetWeaponListByWeaponType(ThisHeroInfo.MatchedWeaponType)[0];
				ThisHeroInfo.LoadNewEquipment(newEquip);
			}
			
			if(ThisHeroInfo.HaveAvailableRing)
			{
				EquipmentInfo newEquip = User.Me.GetEquipmentListByEquipType(EquipmentType.Ring)[0];
				ThisHeroInfo.LoadNewEquipment(newEquip);
			}
			
			if(ThisHeroInfo.HaveAvailableArmour)
			{
				EquipmentInfo newEquip = User.Me.GetEquipmentListByEquipType(EquipmentType.Armour)[0];
				ThisHeroInfo.LoadNewEquipment(newEquip);
			}
		} else {
			// quick Unload Equipment
			if(ThisHeroInfo.CurrentWeapon != null)
			{
				ThisHeroInfo.UnloadEquipment(EquipmentType.Weapon);
			}
			
			if(ThisHeroInfo.CurrentArmour != null)
			{
				ThisHeroInfo.UnloadEquipment(EquipmentType.Armour);
			}
			
			if(ThisHeroInfo.CurrentRing != null)
			{
				ThisHeroInfo.UnloadEquipment(EquipmentType.Ring);
			}
		}

		RefreshUI ();
		ServerDataManager.SharedInstance.SaveGameData ();
	}


	void OpenSoulStoneGuiderPage(GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();
		soulStoneGuiderPage.SetActive (true);
		// The soul stone list is indexed by the hero ID.
		soulStoneGuiderPage.GetComponent<SoulStoneGuiderUI>().AssignSoulStoneInfo(SoulStoneManager.SharedInstance.AllSoulStoneList[ThisHeroInfo.HeroID]);
	}

	void InitializeAllEvent()
	{
		UIEventListener.Get (unlockAndEvoButton).onClick = this.UnlockAndEvolution;
		UIEventListener.Get (levelUpButton).onClick = this.LevelUp;

		// Princess heroes get no soul stone guide or quick-equip click handler from this call.
		if (ThisHeroInfo.HeroType != HeroType.Princess) {
			UIEventListener.Get(soulStoneGuiderButton).onClick = this.OpenSoulStoneGuiderPage;
			UIEventListener.Get(quickEquipButton).onClick = this.QuickEquip;	
		}
	}

	void UnlockAndEvolution(GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();
		// Uses the count cached by the last RefreshUI. The same button unlocks a locked hero, also
		// hiding its lock icon in HeroInfoUIManager, or ranks up an unlocked one. Both paths
		// repaint and play the RankUp effect.
		if (currentSoulStoneNumber >= ThisHeroInfo.HeroSoulStoneNeeded) {
			if(!ThisHeroInfo.IsUnlocked)
			{
				ThisHeroInfo.UnlockHero();
				HeroInfoUIManager.SharedInstance.HideLockIcon(ThisHeroInfo.HeroID);
			}else
			{
				ThisHeroInfo.RankUp();
			}
			RefreshUI();
			HeroInfoUIManager.SharedInstance.PlayEffect("RankUp");
		} else {
            Debuger.Log(ThisHeroInfo.HeroName + "魂石不足");
			MessageBox.SharedInstance.ShowShortMessage("魂石不足");
		}
	}

	void LevelUp(GameObject button)
	{
		// Clicks on a locked hero are ignored, without even the click sound.
		if(!ThisHeroInfo.IsUnlocked)
			return;

		GameSoundManager.SharedInstance.GetSound ("BtnClick").Play ();
		// The max-level check comes before SpendGold, so no gold is spent at the cap. The hero
		// levels up only when SpendGold returns true; otherwise a not-enough-gold message is
		// shown.
		if (ThisHeroInfo.HeroLevel >= ThisHeroInfo.MaxLevel) {
            Debuger.Log(ThisHeroInfo.HeroName + "已达到最大等级");
			MessageBox.SharedInstance.ShowShortMessage(ThisHeroInfo.HeroName + "已达到最大等级");
		}
		else if(User.Me.SpendGold(ThisHeroInfo.CurrentLevelUpPrice)){
			ThisHeroInfo.LevelUp();
			RefreshUI();
			HeroInfoUIManager.SharedInstance.PlayEffect("LevelUp");
		} else {
			MessageBox.SharedInstance.ShowShortMessage("金币不足");
		}
	}
}
