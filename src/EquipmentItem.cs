/*
 * Drives one equipment slot button (armour, ring or weapon, set by EquipType) on the hero screen.
 * SetEquipment takes the hero's item for that slot and switches between the empty look and the
 * filled look. Update shows a dot while the hero reports available gear for the slot, and a click
 * opens the select page through EquipmentUIManager.
 */
using UnityEngine;

public class EquipmentItem : MonoBehaviour {

	public EquipmentType EquipType;
	[SerializeField]
	private GameObject addIcon;
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel levelLabel;

	private EquipmentInfo equipmentInfo;
	private HeroInfo owner;
	private GameObject dot;
    // Use this for initialization
    void Start () {
		// The dot is found in Start; Update only uses it once an owner has been set.
		dot = transform.FindChild("dot").gameObject;
    }
	
	// Update is called once per frame
	void Update () {
		// Checked every frame; until SetEquipment provides an owner, the dot is left unchanged.
		if(owner != null){
			switch(EquipType) {
				case EquipmentType.Armour:
					if(owner.HaveAvailableArmour){
						dot.SetActive(true);
					}else{
						dot.SetActive(false);
					}
				break;

				case EquipmentType.Ring:
					if(owner.HaveAvailableRing){
						dot.SetActive(true);
					}else{
						dot.SetActive(false);
					}
				break;

				case EquipmentType.Weapon:
					if(owner.HaveAvailableWeapon){
						dot.SetActive(true);
					}else{
						dot.SetActive(false);
					}
				break;
			}
		}
	}

	public void SetEquipment(HeroInfo heroinfo){
		this.owner = heroinfo;

		switch (EquipType) {
			case EquipmentType.Armour:
			this.equipmentInfo = heroinfo.CurrentArmour;
			break;

			case EquipmentType.Ring:
			this.equipmentInfo = heroinfo.CurrentRing;
			break;

		case EquipmentType.Weapon:
			this.equipmentInfo = heroinfo.CurrentWeapon;
			break;
		}

		// For an empty slot the add icon is shown and the icon and level are hidden. The button's
		// normal sprite is changed along with the background sprite.
		if (this.equipmentInfo == null) {
			addIcon.SetActive(true);
			icon.gameObject.SetActive(false);
			levelLabel.transform.parent.gameObject.SetActive(false);
			this.GetComponent<UISprite>().spriteName = "UI_c_10_1_2";
			this.GetComponent<UIButton>().normalSprite = "UI_c_10_1_2";
		} else {
			addIcon.SetActive(false);
			icon.gameObject.SetActive(true);
			levelLabel.transform.parent.gameObject.SetActive(true);
			icon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(this.equipmentInfo);
			levelLabel.text = this.equipmentInfo.CurrentLevel.ToString();
			this.GetComponent<UISprite>().spriteName = "UI_c_10_1";
			this.GetComponent<UIButton>().normalSprite = "UI_c_10_1";
		}


	}

	void OnClick(){
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play ();

		// During the "Equipment" and "Enhance" tutorial steps the owner is forced to
		// AllHeroInfo[3]; for "Enhance" the item is also forced to that hero's weapon.
		if (TutorialManager.SharedInstance.IsInTutorialState) {
			if(TutorialManager.SharedInstance.CurrentTutorial[1].Tag=="Equipment")
			{
				owner=HeroManager.SharedInstance.AllHeroInfo[3];
			}
			else if(TutorialManager.SharedInstance.CurrentTutorial[1].Tag=="Enhance")
			{
				owner=HeroManager.SharedInstance.AllHeroInfo[3];
				equipmentInfo=owner.CurrentWeapon;
			}
		}
		// Passing the slot type lets the select page list matching gear.
		EquipmentUIManager.SharedInstance.OpenSelectPage(equipmentInfo,owner,EquipType);
	}
}
