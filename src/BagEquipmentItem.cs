/*
 * One cell in the equipment grid, showing an item's grade, icon and level, plus a frame when it is
 * the selected item. Initialize stores the item and subscribes to the manager's selection event,
 * and OnDestroy unsubscribes. A click forwards this item to the manager, which broadcasts it so
 * every cell can show or hide its frame.
 */
using UnityEngine;

public class BagEquipmentItem : MonoBehaviour
{
    // Inspector
    [SerializeField]
    private UISprite grade;
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel level;
    [SerializeField]
    private GameObject selectFrame;

    // Public Field
    public EquipmentInfo ThisEquipment { get; private set; }
    public bool IsSelect { get; private set; }

    // MonoBehaviour Function
    void Start()
    {

    }

    void OnEnable()
    {
        // Each time the cell is enabled, the frame is hidden until the next selection broadcast.
        selectFrame.SetActive(false);
    }

    void OnDestroy()
    {
        BagUIManager.SharedInstance.ItemSelectEvent -= OnItemSelect;
    }

    // Update is called once per frame
    void Update()
    {

    }

    // External Usage
    public void Initialize(EquipmentInfo equip)
    {
        AssignEquip(equip);
        BagUIManager.SharedInstance.ItemSelectEvent += OnItemSelect;
    }

    private void OnItemSelect(EquipmentInfo equip)
    {
        // This is a reference comparison, so only the same EquipmentInfo instance counts as
        // selected.
        if (equip == ThisEquipment)
        {
            IsSelect = true;
            selectFrame.SetActive(true);
        }
        else
        {
            IsSelect = false;
            selectFrame.SetActive(false);
        }
    }

    /// <summary>
    /// Called by name through NGUI's click message rather than through a subscription.
    /// </summary>
    private void OnClick()
    {
        BagUIManager.SharedInstance.OnItemSelect(ThisEquipment);
    }

    public void AssignEquip(EquipmentInfo equip)
    {
        ThisEquipment = equip;

        RefreshUI();
    }

    // Internal Usage
    private void RefreshUI()
    {
        grade.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(ThisEquipment.EquipGrade);
        icon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName(ThisEquipment);
        level.text = ThisEquipment.CurrentLevel.ToString();
    }
}
