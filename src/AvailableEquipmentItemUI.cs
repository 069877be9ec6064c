/*
 * Draws one row of the available-equipment list. AssignEquip stores the item and RefreshUI fills
 * the icon, grade, name, stat line, level, experience progress and sell price; the list reads
 * equipment back when the row is clicked.
 */
using UnityEngine;

public class AvailableEquipmentItemUI : MonoBehaviour {

	[SerializeField]
	private UISprite grade;
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel equipName;
	[SerializeField]
	private UILabel attributeDes;
	[SerializeField]
	private UILabel attributeValue;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private UILabel processLabel;
	[SerializeField]
	private UISprite currentProcess;
	[SerializeField]
	private UILabel sellPrice;

	public EquipmentInfo equipment{get;private set;}
	// Use this for initialization

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AssignEquip(EquipmentInfo equip){
		this.equipment = equip;

		RefreshUI();
	}


	void RefreshUI(){
		
		icon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(equipment);
		grade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(equipment.EquipGrade);
		equipName.text = equipment.EquipentName;
		attributeDes.text = GetAttributeDescription(equipment.EquipType);
		if (equipment.EquipType == EquipmentType.Ring) {
			// Ring values are shown with one decimal place; every other type is rounded to a whole
			// number.
			attributeValue.text = equipment.CurrentValue.ToString ("0.0");
		} else {
			attributeValue.text = equipment.CurrentValue.ToString ("0");
		}
        level.text = equipment.CurrentLevel.ToString();
        processLabel.text = equipment.CurrentExp.ToString("0") + "/" + equipment.UpgradeExpNeeded.ToString("0");
        sellPrice.text = equipment.SellPrice.ToString();
        // The bar fills by the ratio of current experience to experience needed; at max level the
        // block below overrides it with full and the label "Max".
        currentProcess.fillAmount = (float)(equipment.CurrentExp / equipment.UpgradeExpNeeded);

		if (equipment.ReachMaxLevel) {
			processLabel.text = "Max";
			currentProcess.fillAmount = 1;
		}
    }

	/// <summary>
	/// Unknown types get an empty stat label.
	/// </summary>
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


}
