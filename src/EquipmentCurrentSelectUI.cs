/*
 * Shows the item that a hero wears in the slot being edited, with unload and upgrade buttons.
 * AssignCurrentEquip stores the item and owner and redraws the panel. It is called directly by
 * EquipmentSelectUI and is also subscribed to the load event, so equipping an item from the list
 * updates this panel. A null item shows the empty state.
 */
using UnityEngine;

public class EquipmentCurrentSelectUI : MonoBehaviour {

	[SerializeField]
	private GameObject HaveEquipment;
	[SerializeField]
	private GameObject NoEquipment;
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
	private UILabel attributeDes;
	[SerializeField]
	private UILabel attributeValue;
	[SerializeField]
	private GameObject unloadButton;
	[SerializeField]
	private GameObject upgradeButton;

	public EquipmentInfo currentEquip{get;private set;}
	public HeroInfo owner{get;private set;}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(unloadButton).onClick += UnloadCurrentEquipment;
		UIEventListener.Get(upgradeButton).onClick += UpgradeCurrentEquipment;
		// Subscribing in Start means load events raised before Start do not reach this panel.
		InitializeEvent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#region 初始化事件
	void InitializeEvent()
	{
		EquipmentUIManager.SharedInstance.LoadNewEquipmentEvent += AssignCurrentEquip;
	}
	#endregion

	#region 展示相关
	public void AssignCurrentEquip(EquipmentInfo equip, HeroInfo owner){
		this.currentEquip = equip;
		this.owner = owner;

		RefreshEquipUI();
	}

	void RefreshEquipUI(){
		if (currentEquip != null) {
			HaveEquipment.SetActive(true);
			NoEquipment.SetActive(false);	

			equipIcon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(currentEquip);
			level.text = currentEquip.CurrentLevel.ToString();
			equipName.text = currentEquip.EquipentName;
			// Wraps the grade in the color code from EquipmentUIUtil and closes it with NGUI's
			// "[-]" tag; grade 3 becomes the color code followed by "3级[-]".
			equipGrade.text = EquipmentUIUtil.GetEquipmentGradeColor(currentEquip.EquipGrade) + currentEquip.EquipGrade.ToString() + "级" + "[-]";
			attributeDes.text = GetAttributeDescription(currentEquip.EquipType) + ": " ;
			if (currentEquip.EquipType == EquipmentType.Ring) {
				attributeValue.text = currentEquip.CurrentValue.ToString("0.0");
			} else {
				attributeValue.text = currentEquip.CurrentValue.ToString("0");
			}
            processLabel.text = currentEquip.CurrentExp.ToString("0") + "/" + currentEquip.UpgradeExpNeeded.ToString("0");
            // At max level the block below overrides this ratio with full and the label "Max".
            currentProcess.fillAmount = (float)(currentEquip.CurrentExp / currentEquip.UpgradeExpNeeded);
            if(currentEquip.ReachMaxLevel){
				processLabel.text = "Max";
				currentProcess.fillAmount = 1;
			}
		} else {
			HaveEquipment.SetActive(false);
			NoEquipment.SetActive(true);
		}
	}

	string GetAttributeDescription(EquipmentType type){
		switch (type) {
		case EquipmentType.Armour:
				return "生命值";

		case EquipmentType.Ring:
				return "生命回复";

		case EquipmentType.Weapon:
				return "攻击力";
		default:
			return string.Empty;
		}
	}
	#endregion
	void UnloadCurrentEquipment(GameObject button){
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play ();
		// The manager unequips the item and raises the unload event, which rebuilds the list. This
		// panel is not subscribed to that event, so it switches to the empty state itself, while
		// currentEquip keeps its old value.
		EquipmentUIManager.SharedInstance.OnUnloadEquipment(this.currentEquip, this.owner);

		HaveEquipment.SetActive(false);
		NoEquipment.SetActive(true);
	}

	void UpgradeCurrentEquipment(GameObject button){
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play ();
		// The manager hides the select page and shows the upgrade page for this item.
		EquipmentUIManager.SharedInstance.OpenUpgradePage (this.currentEquip,this.owner);
	}
}
