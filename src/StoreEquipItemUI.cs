/*
 * One equipment slot in the store grid: it draws its item or a sold-out state and reports clicks
 * to StoreUIManager. When a purchase event arrives while its ItemID is the manager's current
 * selection, it marks itself sold.
 */
using UnityEngine;

public class StoreEquipItemUI : MonoBehaviour {

    [SerializeField]
    private UISprite equipIcon;
    [SerializeField]
    private UISprite grade;
    [SerializeField]
    private UILabel equipName;
    [SerializeField]
    private UILabel price;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private GameObject notSold;
    [SerializeField]
    private GameObject soldOut;

    /// <summary>
    /// Compared with StoreUIManager.CurrentSelectItemID; equipment purchases use that ID minus one
    /// as the stock index, so ItemID 1 is stock entry 0.
    /// </summary>
    public int ItemID;

    public EquipmentInfo ThisEquipment { get; private set; }

	// Use this for initialization
	void Start () {
        StoreUIManager.SharedInstance.PurchaseEquipEvent += equip => {
            // Every slot receives the event, but only the slot whose ItemID matches the current
            // selection clears itself.
            if(StoreUIManager.CurrentSelectItemID == ItemID) {
                ThisEquipment = null;
                soldOut.SetActive(true);
                notSold.SetActive(false);
            }
        };
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick() {
        StoreUIManager.SharedInstance.SetFramePosition(this.transform.localPosition);
        StoreUIManager.SharedInstance.OnStoreEquipItemSelect(ThisEquipment);
        // The ID is set after the selection event is raised, so handlers of that event still see
        // the previous ID.
        StoreUIManager.CurrentSelectItemID = ItemID;
    }

    public void AssignEquipInfo(EquipmentInfo equip) {
        ThisEquipment = equip;
        RefreshUI();
    }

    private void RefreshUI() {
        if(ThisEquipment == null) {
            soldOut.SetActive(true);
            notSold.SetActive(false);
        } else {
            soldOut.SetActive(false);
            notSold.SetActive(true);
            equipIcon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(ThisEquipment);
            grade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(ThisEquipment.EquipGrade);
            equipName.text = ThisEquipment.EquipentName;
            price.text = ThisEquipment.BasePrice.ToString();
        }
    }
}
