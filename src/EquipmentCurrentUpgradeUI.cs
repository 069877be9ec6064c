/*
 * Shows the equipment being upgraded (icon, level, name, grade, attribute value and experience
 * bar) and previews the experience that the selected stuff items would add. It reads the static
 * EquipmentStuffUI.SelectExp and writes EquipmentStuffUI.ReachMax, which the stuff tiles check
 * before they accept another selection. Start wires the upgrade button and subscribes to three
 * EquipmentUIManager events, each of which redraws the panel. AssignCurrentEquip has to run before
 * any of those events fire, because every refresh reads currentEquip. OnDisable clears both owner
 * and currentEquip.
 */
using UnityEngine;

public class EquipmentCurrentUpgradeUI : MonoBehaviour {
	#region Properties
	public EquipmentInfo currentEquip{ get; private set; }
	public HeroInfo owner{ get; private set; }

	#endregion
	#region CacheObject
	#region UIComponent
	[SerializeField]
	private UISprite equipIcon;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private UILabel equipName;
	[SerializeField]
	private UILabel equipGrade;
	[SerializeField]
	private UILabel processLabel;
	[SerializeField]
	private UISprite currentProcess;
	[SerializeField]
	private UILabel selectExp;
	[SerializeField]
	private UILabel attributeDes;
	[SerializeField]
	private UILabel attributeValue;
	#endregion
	#region UI element
	[SerializeField]
	private GameObject upgradeButton;
	#endregion
	#endregion
	#region MonoBehaviour Function

	void Start () {
		UIEventListener.Get (upgradeButton).onClick += UpgradeEquipment;
		InitializeEvent ();
	}
	
	void Update () {
	
	}

	void OnDisable(){
		owner = null;
		currentEquip = null;
	}

	private void InitializeEvent(){
		EquipmentUIManager.SharedInstance.StuffEquipmentSelectEvent += delegate() {
			RefreshEquipUI();
			RefreshSelectExp();
		};
		EquipmentUIManager.SharedInstance.StuffEquipmentCancelSelectEvent += delegate() {
			RefreshEquipUI();
			RefreshSelectExp();
		};
		// SelectExp is reset to 0 before the refresh, so the preview label hides and ReachMax is
		// recomputed from the equipment's new level alone.
		EquipmentUIManager.SharedInstance.UpgradeEquipmentEvent +=delegate(EquipmentInfo equip) {
			EquipmentStuffUI.SelectExp=0;
			RefreshSelectExp();
			RefreshEquipUI ();
		};
	}
	#endregion

	public void AssignCurrentEquip(EquipmentInfo equip,HeroInfo owner){
		currentEquip = equip;
		this.owner = owner;
		// Only the preview label is hidden here; SelectExp itself is left unchanged.
		selectExp.gameObject.SetActive (false);
		RefreshEquipUI ();
	}
	
	private void RefreshSelectExp(){
		if (EquipmentStuffUI.SelectExp != 0) {
			selectExp.gameObject.SetActive(true);
			selectExp.text="+ "+EquipmentStuffUI.SelectExp.ToString();
			// For example, SelectExp 120 shows "+ 120", or "+ 120(Max)" when that amount would
			// reach the level cap, and ReachMax follows the same test.
			if(currentEquip.WillReachMaxLevel(EquipmentStuffUI.SelectExp)){
				selectExp.text="+ "+EquipmentStuffUI.SelectExp.ToString()+ "(Max)";
				EquipmentStuffUI.ReachMax=true;
			}else{
				EquipmentStuffUI.ReachMax=false;
			}
		}
		else {
			selectExp.gameObject.SetActive(false);
			EquipmentStuffUI.ReachMax=false;
		}
	}

	private void RefreshEquipUI(){
		equipIcon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName (currentEquip);
		level.text = currentEquip.CurrentLevel.ToString ();
		equipName.text = currentEquip.EquipentName;
		equipGrade.text = currentEquip.EquipGrade.ToString ()+"级";
		attributeDes.text = GetAttributeDescription (currentEquip.EquipType);
		// Ring values keep one decimal (2.5 shows "2.5"); the other types round to a whole number
		// (123.6 shows "124").
		if (currentEquip.EquipType == EquipmentType.Ring) {
			attributeValue.text=currentEquip.CurrentValue.ToString("0.0");
		} else {
			attributeValue.text=currentEquip.CurrentValue.ToString("0");
		}
		processLabel.text=currentEquip.CurrentExp.ToString("0")+"/"+currentEquip.UpgradeExpNeeded.ToString("0");
		// The fill is the ratio of current to needed experience; for example, 30 of 120 fills a
		// quarter of the bar.
		currentProcess.fillAmount = (float)(currentEquip.CurrentExp / currentEquip.UpgradeExpNeeded);
		// At max level the label reads "Max", the bar is full and ReachMax is true whatever is
		// selected.
		if (currentEquip.ReachMaxLevel) {
			processLabel.text="Max";
			currentProcess.fillAmount=1;
			EquipmentStuffUI.ReachMax=true;
		}else{
			// Below max level, ReachMax is true only when some experience is selected and that
			// amount would reach the cap.
			EquipmentStuffUI.ReachMax=EquipmentStuffUI.SelectExp != 0 && currentEquip.WillReachMaxLevel(EquipmentStuffUI.SelectExp);
		}
	}

	/// <summary>
	/// Maps the equipment type to the attribute label prefix; any other type gets an empty prefix.
	/// </summary>
	private string GetAttributeDescription(EquipmentType type){
		switch (type) {
		case EquipmentType.Armour:
			return "生命值：";
		case EquipmentType.Ring:
			return "生命回复：";
		case EquipmentType.Weapon:
			return "攻击力：";
		default:
			return string.Empty;
		}
	}

	private void UpgradeEquipment(GameObject button){
		// At stage 18 or below the click only shows a message; no sound plays and the manager is
		// not called.
		if (StageManager.SharedInstance.CurrentStage <= 18){
			MessageBox.SharedInstance.ShowShortMessage("通过18关后开启装备强化");
			return;
		}
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
		EquipmentUIManager.SharedInstance.OnEquipmentUpgrade (currentEquip);
	}




}
