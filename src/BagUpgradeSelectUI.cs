/*
 * Shows the equipment being upgraded, with its level, attribute and exp, plus the extra exp from
 * the chosen materials, and sends the upgrade. It shares the static SelectExp and ReachMax of
 * BagUpgradeStuffUI. SelectExp is the exp of the chosen materials, and ReachMax is set here
 * whenever that exp would reach the top level. Material select and cancel events redraw both
 * parts. After an upgrade, SelectExp is zeroed before redrawing. AssignCurrentEquip must run
 * before any of these events fire.
 */
using UnityEngine;

public class BagUpgradeSelectUI : MonoBehaviour
{
    // Inspector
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
    [SerializeField]
    private GameObject upgradeButton;
    
    // Public Field
    public EquipmentInfo currentEquip { get; private set; }

    // MonoBehaviour Function
    void Start()
    {
        // Subscribed in Start, so the handlers exist only once the page has been active.
        UIEventListener.Get(upgradeButton).onClick += UpgradeEquipment;
        InitializeBagEvent();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {
        // Cleared when the page is hidden, so AssignCurrentEquip is needed again each time it
        // opens.
        currentEquip = null;
    }

    // Internal Behavior
    private void InitializeBagEvent()
    {
        BagUIManager.SharedInstance.StuffEquipmentSelectEvent += () =>
        {
            RefreshEquipUI();
            RefreshSelectExp();
        };
        BagUIManager.SharedInstance.StuffEquipmentCancelSelectEvent += () =>
        {
            RefreshEquipUI();
            RefreshSelectExp();
        };
        BagUIManager.SharedInstance.UpgradeEquipmentEvent += (EquipmentInfo equip) =>
        {
            // After an upgrade the selected exp is zeroed, so RefreshSelectExp hides the +exp
            // label and clears ReachMax.
            BagUpgradeStuffUI.SelectExp = 0;
            RefreshSelectExp();
            RefreshEquipUI();
        };
    }

    // External Usage
    public void AssignCurrentEquip(EquipmentInfo equip)
    {
        this.currentEquip = equip;
        // The +exp label starts hidden and reappears on the next material selection with nonzero
        // exp.
        selectExp.gameObject.SetActive(false);
        RefreshEquipUI();
    }

    private void RefreshSelectExp()
    {
        // E.g. 80 selected exp shows "+ 80", or "+ 80(Max)" when that exp would reach the top
        // level, and ReachMax is set to match.
        if (BagUpgradeStuffUI.SelectExp != 0)
        {
            selectExp.gameObject.SetActive(true);
            selectExp.text = "+ " + BagUpgradeStuffUI.SelectExp.ToString();
            if (currentEquip.WillReachMaxLevel(BagUpgradeStuffUI.SelectExp))
            {
                selectExp.text = "+ " + BagUpgradeStuffUI.SelectExp.ToString() + "(Max)";
                BagUpgradeStuffUI.ReachMax = true;
            }
            else
            {
                BagUpgradeStuffUI.ReachMax = false;
            }
        }
        else
        {
            selectExp.gameObject.SetActive(false);
            BagUpgradeStuffUI.ReachMax = false;
        }
    }

    private void RefreshEquipUI()
    {
        equipIcon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(currentEquip);
        level.text = currentEquip.CurrentLevel.ToString();
        equipName.text = currentEquip.EquipentName;
        equipGrade.text = currentEquip.EquipGrade.ToString() + "级";
        attributeDes.text = GetAttributeDescription(currentEquip.EquipType);
        if (currentEquip.EquipType == EquipmentType.Ring)
        {
            attributeValue.text = currentEquip.CurrentValue.ToString("0.0");
        }
        else
        {
            attributeValue.text = currentEquip.CurrentValue.ToString("0");
        }
        processLabel.text = currentEquip.CurrentExp.ToString("0") + "/" + currentEquip.UpgradeExpNeeded.ToString("0");
        currentProcess.fillAmount = (float)(currentEquip.CurrentExp / currentEquip.UpgradeExpNeeded);
        // At max level the bar is full and ReachMax is forced true. Otherwise ReachMax says
        // whether the selected exp would reach the top level, and is false when none is selected.
        if (currentEquip.ReachMaxLevel)
        {
            processLabel.text = "Max";
            currentProcess.fillAmount = 1f;
            BagUpgradeStuffUI.ReachMax = true;
        }
        else
        {
            BagUpgradeStuffUI.ReachMax = BagUpgradeStuffUI.SelectExp != 0 && currentEquip.WillReachMaxLevel(BagUpgradeStuffUI.SelectExp);
        }
    }

    /// <summary>
    /// Same captions as the detail panel, but with a trailing full-width colon.
    /// </summary>
    private string GetAttributeDescription(EquipmentType type)
    {
        switch (type)
        {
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

    /// <summary>
    /// Sends the stored item; the manager applies SelectExp, raises the upgrade event and saves.
    /// </summary>
    private void UpgradeEquipment(GameObject button)
    {
        BagUIManager.SharedInstance.OnUpgradeEquip(currentEquip);
    }
}
