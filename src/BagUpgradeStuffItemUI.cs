/*
 * Shows one equipment tile in the upgrade-material list and lets the player toggle it as food for
 * an upgrade. A click adds or removes the item's ExpOfferedWhenEaten from the shared static
 * BagUpgradeStuffUI.SelectExp and notifies BagUIManager. While the tile is subscribed to the
 * manager's UpgradeEquipmentEvent, each selected tile consumes its equipment and destroys itself
 * when an upgrade fires. AssignEquipment must run before RefreshUI or OnClick, since both read
 * ThisEquipment.
 */
using UnityEngine;

public class BagUpgradeStuffItemUI : MonoBehaviour
{
    [SerializeField]
    private UISprite Equipicon;
    [SerializeField]
    private UISprite gradeIcon;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private GameObject selectFrame;

    public EquipmentInfo ThisEquipment { get; private set; }
    public bool IsSelect { get; private set; }
    public bool IsEventExisted { get; private set; }

    private void Start()
    {
        selectFrame.SetActive(false);
        // Start runs once per component, so after OnDisable unsubscribes, re-enabling the tile
        // does not subscribe it again.
        BagUIManager.SharedInstance.UpgradeEquipmentEvent += OnUpgradeEvent;
        IsEventExisted = true;
    }




	private void Update ()
	{
	
	}

	private void OnDisable()
	{
	    // IsEventExisted records whether the handler is attached; Start sets it, and both this
	    // method and OnUpgradeEvent clear it.
	    if (this.IsEventExisted)
	    {
            BagUIManager.SharedInstance.UpgradeEquipmentEvent -= OnUpgradeEvent;
	        IsEventExisted = false;
	    }
	}

    private void OnUpgradeEvent(EquipmentInfo equip)
    {
        if (IsSelect)
        {
            // Unsubscribes before DestroyImmediate so the manager keeps no handler pointing at the
            // destroyed tile.
            BagUIManager.SharedInstance.UpgradeEquipmentEvent -= OnUpgradeEvent;
            this.IsEventExisted = false;
            ThisEquipment.Eaten();
            DestroyImmediate(this.gameObject);
        }
    }

    public void AssignEquipment(EquipmentInfo equip)
    {
        this.ThisEquipment = equip;
        selectFrame.SetActive(false);
        RefreshUI();
    }

    public void RefreshUI()
    {
        Equipicon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(ThisEquipment);
        gradeIcon.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(ThisEquipment.EquipGrade);
        level.text = ThisEquipment.CurrentLevel.ToString();
    }

    private void OnClick()
    {
        if (this.IsSelect)
        {
            IsSelect = false;
            selectFrame.SetActive(false);
            BagUpgradeStuffUI.SelectExp -= ThisEquipment.ExpOfferedWhenEaten;
            BagUIManager.SharedInstance.OnStuffEquipCancelSelect();
        }
        else
        {
            // Only new selections are blocked at the cap; deselecting always works and lowers
            // SelectExp.
            if (BagUpgradeStuffUI.ReachMax)
            {
                MessageBox.SharedInstance.ShowShortMessage("经验已满！");
                return;
            }
            IsSelect = true;
            selectFrame.SetActive(true);
            BagUpgradeStuffUI.SelectExp += ThisEquipment.ExpOfferedWhenEaten;
            BagUIManager.SharedInstance.OnStuffEquipSelect();
        }
    }
}
