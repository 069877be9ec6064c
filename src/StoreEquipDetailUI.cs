/*
 * Shows the details of the equipment selected in the store and forwards purchase clicks. It
 * subscribes in Awake to StoreUIManager's selection event; each selected item is stored and every
 * label is redrawn, and the purchase button hands that stored item back to
 * StoreUIManager.OnEquipPurchased.
 */
using UnityEngine;

public class StoreEquipDetailUI : MonoBehaviour {

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UISprite grade;
    [SerializeField]
    private UILabel equipName;
    [SerializeField]
    private UILabel ownerType;
    [SerializeField]
    private UILabel attributeDes;
    [SerializeField]
    private UILabel attributeValue;
    [SerializeField]
    private UILabel price;
    [SerializeField]
    private GameObject purchaseButton;

    public EquipmentInfo CurrentSelectEquip { get; private set; }

    /// <summary>
    /// Subscribing in Awake rather than Start means selections raised before this object's first
    /// Start are still received.
    /// </summary>
    void Awake() {
        StoreUIManager.SharedInstance.StoreEquipItemSelectEvent += equip => {
            AssignEquipInfo(equip);
        };
    }

	// Use this for initialization
	void Start () {
        UIEventListener.Get(purchaseButton).onClick += PurchaseEquip;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void PurchaseEquip(GameObject button) {
        // The property stays null until a selection arrives, and a click in that state does
        // nothing.
        if(CurrentSelectEquip != null) {
            StoreUIManager.SharedInstance.OnEquipPurchased(CurrentSelectEquip);
        }
    }

    public void AssignEquipInfo(EquipmentInfo equip) {
        CurrentSelectEquip = equip;
        RefreshUI();
    }

    /// <summary>
    /// This assumes CurrentSelectEquip is not null; StoreUIManager raises the selection event only
    /// for non-null items.
    /// </summary>
    private void RefreshUI() {
        icon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(CurrentSelectEquip);
        grade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(CurrentSelectEquip.EquipGrade);
        equipName.text = CurrentSelectEquip.EquipentName;
        ownerType.text = GetOwnerTypeString();
        attributeDes.text = GetAttributeDescription(CurrentSelectEquip.EquipType);
        attributeValue.text = CurrentSelectEquip.CurrentValue.ToString();
        price.text = CurrentSelectEquip.BasePrice.ToString();
    }

    private string GetOwnerTypeString() {
        // Weapons are labeled by weapon class, armour and rings share one generic label, and any
        // other type returns an empty string.
        switch (CurrentSelectEquip.EquipType) {
            case EquipmentType.Weapon:
                WeaponInfo weapon = CurrentSelectEquip as WeaponInfo;
                if (weapon.WeaponType == WeaponType.Bow) {
                    return "射手装备";
                } else if(weapon.WeaponType == WeaponType.Wand) {
                    return "法师装备";
                } else if(weapon.WeaponType == WeaponType.Sword) {
                    return "战士装备";
                } else if(weapon.WeaponType == WeaponType.Staff) {
                    return "牧师装备";
                }
                // A weapon type other than the four listed reaches this break and yields an empty
                // string.
                break;
            case EquipmentType.Armour:
                return "通用装备";
            case EquipmentType.Ring:
                return "通用装备";
        }
        return string.Empty;
    }

    /// <summary>
    /// Names the stat that CurrentValue stands for with each equipment type; unlisted types get an
    /// empty string.
    /// </summary>
    private string GetAttributeDescription(EquipmentType type) {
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
