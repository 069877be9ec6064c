/*
 * Combines the current-item panel and the available list into one page. SetCurrentEquip fills
 * both, and the close button hides the page.
 */
using UnityEngine;

public class EquipmentSelectUI : MonoBehaviour {

	[SerializeField]
	private GameObject currentEquipment;
	[SerializeField]
	private GameObject availableEquipment;
	[SerializeField]
	private GameObject closeButton;
	// Use this for initialization

	void Start () {
		UIEventListener.Get (closeButton).onClick += ClosePage;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void ClosePage(GameObject button)
	{
		GameSoundManager.SharedInstance.GetSound("BtnClick").Play ();
		this.gameObject.SetActive (false);
	}

	public void SetCurrentEquip(EquipmentInfo equip, HeroInfo owner, EquipmentType type){
		currentEquipment.GetComponent<EquipmentCurrentSelectUI>().AssignCurrentEquip(equip, owner);
		// For weapon slots the list is filtered by the owner's MatchedWeaponType rather than by
		// the generic weapon type.
		if (type == EquipmentType.Weapon) {
			availableEquipment.GetComponent<AvailableEquipmentUI>().RefreshAvailableEquipment(owner.MatchedWeaponType, owner);
		} else {
			availableEquipment.GetComponent<AvailableEquipmentUI>().RefreshAvailableEquipment(type, owner);
		}
	}
}
