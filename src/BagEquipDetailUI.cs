/*
 * Shows the details of one selected piece of equipment and offers sell and upgrade actions for it.
 * In Awake it subscribes to two bag manager events. A selection stores the equipment in
 * SelectEquipment and redraws every label, and an upgrade redraws from that same stored equipment.
 * The sell button lazily creates one confirmation page and gives it a callback that asks the
 * manager to sell the current selection. The upgrade button opens the upgrade page for it. Redraws
 * and clicks read SelectEquipment, so a selection must have arrived before either happens.
 */
using UnityEngine;

public class BagEquipDetailUI : MonoBehaviour
{
    // Inspector
    [SerializeField]
    private UISprite equipIcon;
    [SerializeField]
    private UISprite equipGrade;
    [SerializeField]
    private UILabel equipName;
    [SerializeField]
    private UILabel equipOwnerType;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private UISprite expProcess;
    [SerializeField]
    private UILabel expLabel;
    [SerializeField]
    private UILabel attributeDes;
    [SerializeField]
    private UILabel attributeValue;
    [SerializeField]
    private UILabel expOffer;
    [SerializeField]
    private UILabel sellPrice;
    [SerializeField]
    private GameObject upgradeButton;
    [SerializeField]
    private GameObject sellButton;
    [SerializeField]
    private GameObject sellConfirmPrefab;
    /// <summary>
    /// Created from sellConfirmPrefab on the first sell click and reused on later clicks; null
    /// until then.
    /// </summary>
    private GameObject sellConfirmPage;
    [SerializeField]
    private GameObject upgradePage;

    // Public Field
    public EquipmentInfo SelectEquipment { get; private set; }

    // MonoBehaviour Function
    void Awake()
    {
        // Subscribing in Awake puts the handlers in place before any Start runs, including the
        // BagItemList Start that selects the first weapon.
        InitializeEvent();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitializeEvent()
    {
        BagUIManager.SharedInstance.ItemSelectEvent += OnItemSelect;
        UIEventListener.Get(sellButton).onClick += SellButtonClick;
        UIEventListener.Get(upgradeButton).onClick += UpgradeButtonClick;
        // The upgraded equipment passed in is not used; the redraw reads SelectEquipment.
        BagUIManager.SharedInstance.UpgradeEquipmentEvent += equip =>
        {
            RefreshUI();
        };
    }

    private void OnItemSelect(EquipmentInfo equip)
    {
        AssignEquipment(equip);
    }

    private void SellButtonClick(GameObject button)
    {
        if (sellConfirmPage == null)
        {
            sellConfirmPage = GameObject.Instantiate(sellConfirmPrefab) as GameObject;
            // Parented two levels up, outside this panel's own hierarchy. Scale and position are
            // reset after reparenting so the page appears at that parent's origin at normal size.
            sellConfirmPage.transform.SetParent(this.transform.parent.parent);
            sellConfirmPage.transform.localScale = new Vector3(1f, 1f, 1f);
            sellConfirmPage.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        sellConfirmPage.SetActive(true);
        // The callback reads SelectEquipment when the player confirms, not when the page opens, so
        // it sells whatever is selected at that moment.
        sellConfirmPage.GetComponent<ItemSellConfirm>().AssignConfirmInfo(SelectEquipment.EquipentName, SelectEquipment.SellPrice, () =>
            {
                BagUIManager.SharedInstance.OnItemSell(SelectEquipment);
            });
    }

    private void UpgradeButtonClick(GameObject button)
    {
        upgradePage.SetActive(true);
        upgradePage.GetComponent<BagUpgradeUI>().SetCurrentEquip(SelectEquipment);
    }

    // External Usage
    public void AssignEquipment(EquipmentInfo equip)
    {
        SelectEquipment = equip;

        RefreshUI();
    }

    // Internal Behavior
    private void RefreshUI()
    {
        equipIcon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(SelectEquipment);
        equipGrade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(SelectEquipment.EquipGrade);
        equipName.text = SelectEquipment.EquipentName;
        equipOwnerType.text = GetOwnerTypeString();
        level.text = SelectEquipment.CurrentLevel.ToString();
        // Ratio of current exp to the exp needed for the next level; the max-level branch below
        // overrides it.
        expProcess.fillAmount = (float)(SelectEquipment.CurrentExp / SelectEquipment.UpgradeExpNeeded);
        expLabel.text = SelectEquipment.CurrentExp.ToString("0") + "/" + SelectEquipment.UpgradeExpNeeded.ToString("0");
        attributeDes.text = GetAttributeDescription(SelectEquipment.EquipType);
        // Rings show one decimal place and other types are rounded to whole numbers, e.g. 2.46
        // shows as 2.5 for a ring and 57.6 as 58 otherwise.
        if (SelectEquipment.EquipType == EquipmentType.Ring)
        {
            attributeValue.text = SelectEquipment.CurrentValue.ToString("0.0");
        }
        else
        {
            attributeValue.text = SelectEquipment.CurrentValue.ToString("0");
        }
        expOffer.text = SelectEquipment.ExpOfferedWhenEaten.ToString("0");
        sellPrice.text = SelectEquipment.SellPrice.ToString();
        // Applied last so it overrides the bar fill and exp label set above.
        if (SelectEquipment.ReachMaxLevel)
        {
            expProcess.fillAmount = 1f;
            expLabel.text = "Max";
        }
    }

    /// <summary>
    /// Weapons get a label per weapon type, while armour and rings share one label. A weapon type
    /// not listed, or any other equipment type, yields the empty string. An item whose EquipType is
    /// Weapon is expected to be a WeaponInfo; otherwise the cast gives null and reading WeaponType
    /// throws.
    /// </summary>
    private string GetOwnerTypeString()
    {
        switch (SelectEquipment.EquipType)
        {
            case EquipmentType.Weapon:
                WeaponInfo w = SelectEquipment as WeaponInfo;
                if (w.WeaponType == WeaponType.Bow)
                {
                    return "射手装备";
                }
                else if (w.WeaponType == WeaponType.Wand)
                {
                    return "法师装备";
                }
                else if (w.WeaponType == WeaponType.Sword)
                {
                    return "战士装备";
                }
                else if (w.WeaponType == WeaponType.Staff)
                {
                    return "牧师装备";
                }
                break;
            case EquipmentType.Armour:
                return "通用装备";
            case EquipmentType.Ring:
                return "通用装备";
        }

        return string.Empty;
    }

    /// <summary>
    /// Caption for the value in attributeValue; an unknown type gives an empty caption.
    /// </summary>
    private string GetAttributeDescription(EquipmentType type)
    {
        switch (type)
        {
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
