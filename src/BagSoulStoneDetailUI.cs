/*
 * Shows the details of one selected soul stone and lets the player sell it or jump to the hero it
 * belongs to. In Awake it subscribes to the manager's soul stone selection event, stores the stone
 * and redraws. The sell button opens a sell page for the stored stone. The hero button asks the
 * manager to switch to the hero page focused on the stone's ID. A selection must arrive before
 * either button is used.
 */
using UnityEngine;
using System;

public class BagSoulStoneDetailUI : MonoBehaviour
{
    // Inspector
    [SerializeField]
    private UISprite equipIcon;
    [SerializeField]
    private UILabel equipName;
    [SerializeField]
    private UILabel equipOwnerType;
    [SerializeField]
    private UILabel grade;
    [SerializeField]
    private UISprite expProcess;
    [SerializeField]
    private UILabel expLabel;
    [SerializeField]
    private UILabel sellPrice;
    [SerializeField]
    private GameObject heroButton;
    [SerializeField]
    private GameObject sellButton;
    [SerializeField]
    private GameObject sellSoulStonePage;
    
    // Public Field
    public SoulStoneInfo SelectSoulStone { get; private set; }

    // MonoBehaviour Function
    void Awake()
    {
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

    // Internal Behavior
    private void InitializeEvent()
    {
        BagUIManager.SharedInstance.SoulStoneItemSelectEvent += OnSoulStoneItemSelect;
        UIEventListener.Get(sellButton).onClick += SellButtonClick;
        UIEventListener.Get(heroButton).onClick += HeroButtonClick;
    }

    private void OnSoulStoneItemSelect(SoulStoneInfo stone)
    {
        AssignSoulStone(stone);
    }

    // Button Click
    private void SellButtonClick(GameObject button)
    {
        sellSoulStonePage.SetActive(true);
        sellSoulStonePage.GetComponent<SoulStoneSellUI>().AssignSoulStone(SelectSoulStone);
    }

    private void HeroButtonClick(GameObject button)
    {
        BagUIManager.SharedInstance.NavigateToHeroPage(SelectSoulStone.SoulStoneID);
    }

    // External Usage
    public void AssignSoulStone(SoulStoneInfo stone)
    {
        SelectSoulStone = stone;
        RefreshUI();
    }

    // Internal Behavior
    private void RefreshUI()
    {
        // The stone's ID doubles as the hero ID for choosing the head sprite.
        equipIcon.spriteName = HeroUIUtil.GetHeadSpriteName(SelectSoulStone.SoulStoneID);
        equipName.text = SelectSoulStone.SoulStoneName;
        // The grade number is wrapped in an NGUI color tag from GetEquipmentGradeColor and closed
        // with [-].
        grade.text = EquipmentUIUtil.GetEquipmentGradeColor(SelectSoulStone.SoulStoneGrade) + SelectSoulStone.SoulStoneGrade.ToString() + "级[-]";
        equipOwnerType.text = GetOwnerTypeString();
        // Both operands are cast to float so the ratio is not integer division, e.g. 15 stones of
        // 60 needed gives 0.25.
        expProcess.fillAmount = (float)SelectSoulStone.CurrentNumber / (float)SelectSoulStone.Owner.HeroSoulStoneNeeded;
        expLabel.text = SelectSoulStone.CurrentNumber.ToString() + "/" + SelectSoulStone.Owner.HeroSoulStoneNeeded.ToString();
        sellPrice.text = SelectSoulStone.SellPrice.ToString();
    }

    /// <summary>
    /// The label depends on the owning hero's type; an unlisted type yields an empty string.
    /// </summary>
    private string GetOwnerTypeString()
    {
        switch (SelectSoulStone.Owner.HeroType)
        {
            case HeroType.Arch: //射手
                return "射手魂石";
            case HeroType.Mage://法师
                return "法师魂石";
            case HeroType.Priest://牧师
                return "牧师魂石";
            case HeroType.Warrior://战士
                return "战士魂石";
        }
        return String.Empty;
    }
}
