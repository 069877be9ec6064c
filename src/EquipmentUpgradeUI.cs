/*
 * Upgrade window that hides itself from its close button and, through SetCurrentEquip, fills the
 * current-equipment panel and rebuilds the stuff list.
 */
using UnityEngine;

public class EquipmentUpgradeUI : MonoBehaviour {
	#region CacheObject
	#region UI element
	
	[SerializeField]
	private GameObject currentUpgradeEquipment;
	[SerializeField]
	private GameObject stuffEquipment;
	[SerializeField]
	private GameObject closeButton;

	#endregion
	#endregion
	#region MonoBehaviour Function
	// Use this for initialization
	void Start () {
		UIEventListener.Get (closeButton).onClick += delegate(GameObject button) {
			// Hiding the window also disables its active children, so their OnDisable handlers
			// reset SelectExp and clear the current equipment.
			this.gameObject.SetActive(false);
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	#endregion

	public void SetCurrentEquip(EquipmentInfo equip,HeroInfo owner){
		currentUpgradeEquipment.GetComponent<EquipmentCurrentUpgradeUI> ().AssignCurrentEquip (equip, owner);
		stuffEquipment.GetComponent<EquipmentStuffUI>().RefreshAllStuff();
			
	}



}
