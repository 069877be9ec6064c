/*
 * Builds the bag's item grid from the user's data, switching between an equipment list filtered by
 * type and a soul stone list. Category clicks choose which list and detail panel are visible. Each
 * rebuild clears the old cells, instantiates new ones from hidden template objects, and selects
 * the first entry through the bag manager so the detail panel and cells update. Afterwards it sets
 * a flag and repositions the grid, and LateUpdate resets the scroll view once. It also rebuilds
 * when the manager reports an equipment or soul stone sale.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagItemList : MonoBehaviour
{
    // Inspector
    [SerializeField]
    private GameObject bagItemPrefab;
    [SerializeField]
    private GameObject itemList;
    [SerializeField]
    private GameObject soulStonePrefab;
    [SerializeField]
    private GameObject soulStoneItemList;
    [SerializeField]
    private GameObject equipDetail;
    [SerializeField]
    private GameObject soulStoneDetail;
    [SerializeField]
    private GameObject haveEquipment;
    [SerializeField]
    private GameObject noEquipment;
    [SerializeField]
    private GameObject haveSoulStone;
    [SerializeField]
    private GameObject noSoulStone;
    [SerializeField]
    private GameObject weaponButton;
    [SerializeField]
    private GameObject armourButton;
    [SerializeField]
    private GameObject ringButton;
    [SerializeField]
    private GameObject soulStoneButton;
    [SerializeField]
    private GameObject buttonSelectFrame;

    // Private Field
    private bool needRefresh = false;
    private bool needRefreshSoulStoneList = false;
    
    // MonoBehaviour Function
    void Awake()
    {
        InitializeEvent();
    }

    void Start()
    {
        equipDetail.SetActive(true);
        soulStoneDetail.SetActive(false);
        // The templates are hidden here; clones are activated in CreateItem and
        // CreateSoulStoneItem.
        bagItemPrefab.SetActive(false);
        itemList.SetActive(true);
        soulStonePrefab.SetActive(false);
        soulStoneItemList.SetActive(false);

        // The grid starts where the template sits; cell sizes come from UIHelper.GetAdjustValue,
        // which takes two candidate sizes.
        itemList.GetComponent<UIGrid>().startPosition = bagItemPrefab.transform.localPosition;
        itemList.GetComponent<UIGrid>().cellWidth = UIHelper.GetAdjustValue(192f, 145f);
        itemList.GetComponent<UIGrid>().cellHeight = UIHelper.GetAdjustValue(200f, 150f);

        // The weapon category is shown first.
        CreateBagItemList(EquipmentType.Weapon);
    }

    void Update()
    {

    }

    /// <summary>
    /// Runs after all Update calls, so each scroll view reset sees the grid's new layout; each flag
    /// triggers exactly one reset.
    /// </summary>
    void LateUpdate()
    {
        if (needRefresh)
        {
            needRefresh = false;
            itemList.GetComponent<UIScrollView>().ResetPosition();
        }

        if (needRefreshSoulStoneList)
        {
            needRefreshSoulStoneList = false;
            soulStoneItemList.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    void OnEnable()
    {
        // Each time the bag is enabled it returns to the weapon category, which rebuilds the
        // equipment list and selects its first item.
        CategoryButtonClick(weaponButton);

        // need load
        needRefresh = true;
        itemList.GetComponent<UIGrid>().Reposition();

        // need load soul stone list
        needRefreshSoulStoneList = true;
        // The soul stone grid is repositioned too even while hidden, so it is laid out when the
        // player switches to it.
        soulStoneItemList.GetComponent<UIGrid>().Reposition();
    }

    // Internal Behavior
    private void InitializeEvent()
    {
        UIEventListener.Get(weaponButton).onClick += CategoryButtonClick;
        UIEventListener.Get(armourButton).onClick += CategoryButtonClick;
        UIEventListener.Get(ringButton).onClick += CategoryButtonClick;
        UIEventListener.Get(soulStoneButton).onClick += CategoryButtonClick;
        BagUIManager.SharedInstance.ItemSellEvent += ItemSell;
        // After a soul stone sale the list is rebuilt from User.Me and its first stone is
        // reselected.
        BagUIManager.SharedInstance.SellSoulStoneEvent += () =>
        {
            CreateSoulStoneList();
            needRefreshSoulStoneList = true;
            soulStoneItemList.GetComponent<UIGrid>().Reposition();
        };
    }

    /// <summary>
    /// Picks the category from the clicked button's GameObject name, so a button whose name matches
    /// no case falls back to weapons. The selection frame moves to the clicked button first. The
    /// soul stone case swaps the visible panels and returns early; every other case shows the
    /// equipment panels and rebuilds for the chosen type.
    /// </summary>
    private void CategoryButtonClick(GameObject button)
    {
        buttonSelectFrame.transform.localPosition = button.transform.localPosition;
        EquipmentType type = EquipmentType.Weapon;
        switch (button.name)
        {
            case "WeaponButton":
                type = EquipmentType.Weapon;
                break;
            case "ArmourButton":
                type = EquipmentType.Armour;
                break;
            case "RingButton":
                type = EquipmentType.Ring;
                break;
            case "SoulStoneButton":
                equipDetail.SetActive(false);
                soulStoneDetail.SetActive(true);
                itemList.SetActive(false);
                soulStoneItemList.SetActive(true);
                CreateSoulStoneList();
                needRefreshSoulStoneList = true;
                soulStoneItemList.GetComponent<UIGrid>().Reposition();
                return;
        }

        equipDetail.SetActive(true);
        soulStoneDetail.SetActive(false);
        itemList.SetActive(true);
        soulStoneItemList.SetActive(false);
        CreateBagItemList(type);

        // need load
        needRefresh = true;
        itemList.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Rebuilds the list for the sold item's type and selects its first remaining item. If none
    /// remain, only the empty view is shown.
    /// </summary>
    private void ItemSell(EquipmentInfo equip)
    {
        ResetBagItemListToFirst(equip.EquipType);
    }

    /// <summary>
    /// Rebuilds for the type of the manager's current selection and reselects that same item, so
    /// the selection survives an upgrade. Unlike CreateBagItemList, it leaves the have/none
    /// placeholders unchanged.
    /// </summary>
    public void ResetCurrentItemList()
    {
        ClearCurrentItemList();
        List<EquipmentInfo> equips = User.Me.GetEquipmentListByEquipType(BagUIManager.SharedInstance.CurrentSelect.EquipType);
        foreach (EquipmentInfo e in equips)
        {
            CreateItem(e);
        }

        // Re-broadcast so the new cells, which subscribed in Initialize, draw their frames.
        BagUIManager.SharedInstance.OnItemSelect(BagUIManager.SharedInstance.CurrentSelect);

        // need load
        needRefresh = true;
        itemList.GetComponent<UIGrid>().Reposition();
    }

    public void ResetBagItemListToFirst(EquipmentType type)
    {
        CreateBagItemList(type);

        // need load
        needRefresh = true;
        itemList.GetComponent<UIGrid>().Reposition();
    }

    public void CreateBagItemList(EquipmentType type)
    {
        ClearCurrentItemList();
        List<EquipmentInfo> equips = User.Me.GetEquipmentListByEquipType(type);
        foreach (EquipmentInfo e in equips)
        {
            CreateItem(e);
        }
        // With three weapons, the first in the returned list is selected. With none, only the
        // placeholders change and the manager keeps its previous CurrentSelect.
        if (equips.Count > 0)
        {
            haveEquipment.SetActive(true);
            noEquipment.SetActive(false);
            EquipmentInfo first = equips[0];
            BagUIManager.SharedInstance.OnItemSelect(first);
        }
        else
        {
            haveEquipment.SetActive(false);
            noEquipment.SetActive(true);
        }
    }

    private void CreateItem(EquipmentInfo equip)
    {
        GameObject c = GameObject.Instantiate(bagItemPrefab) as GameObject;
        c.SetActive(true);
        c.transform.SetParent(itemList.transform);
        c.transform.localScale = new Vector3(1f, 1f, 1f);
        c.transform.localPosition = new Vector3(0f, 0f, 0f);
        c.GetComponent<BagEquipmentItem>().Initialize(equip);

        // Detaches any anchor copied from the template so the grid alone positions the clone.
        c.GetComponent<UISprite>().SetAnchor((GameObject)null, 0, 0, 0, 0);
    }

    // Soul Stone List
    public void CreateSoulStoneList()
    {
        ClearCurrentSoulStoneList();
        foreach (var kvp in User.Me.SoulStoneList)
        {
            // The key of each owned entry is used to look up the shared stone definition in
            // AllSoulStoneList.
            SoulStoneInfo stone = SoulStoneManager.SharedInstance.AllSoulStoneList[kvp.Key];
            CreateSoulStoneItem(stone);
        }

        if (User.Me.SoulStoneList.Count > 0)
        {
            haveSoulStone.SetActive(true);
            noSoulStone.SetActive(false);
            // The loop stops after one pass, so only the first entry in the collection's
            // enumeration order is selected.
            foreach (var kvp in User.Me.SoulStoneList)
            {
                SoulStoneInfo stone = SoulStoneManager.SharedInstance.AllSoulStoneList[kvp.Key];
                BagUIManager.SharedInstance.OnStoneSelect(stone);
                break;
            }
        }
        else
        {
            haveSoulStone.SetActive(false);
            noSoulStone.SetActive(true);
        }
    }

    private void CreateSoulStoneItem(SoulStoneInfo stone)
    {
        GameObject c = GameObject.Instantiate(soulStonePrefab) as GameObject;
        c.SetActive(true);
        c.transform.SetParent(soulStoneItemList.transform);
        c.transform.localScale = new Vector3(1f, 1f, 1f);
        c.transform.localPosition = new Vector3(0f, 0f, 0f);
        c.GetComponent<BagSoulStoneItemUI>().AssignSoulStoneInfo(stone);
        c.GetComponent<UISprite>().SetAnchor((GameObject)null, 0, 0, 0, 0);
    }
    
    private void ClearCurrentItemList()
    {
        // Destroy takes effect at the end of the frame, so childCount stays stable during the
        // loop; SetActive(false) hides each clone at once.
        for (int i = 0; i < itemList.transform.childCount; i++)
        {
            GameObject c = itemList.transform.GetChild(i).gameObject;
            // Instantiate names clones with a (Clone) suffix while the template keeps its own
            // name, so only clones are removed.
            if (c.name != "BagEquipmentItem")
            {
                c.SetActive(false);
                Destroy(c);
            }
        }
    }

    private void ClearCurrentSoulStoneList()
    {
        for (int i = 0; i < soulStoneItemList.transform.childCount; i++)
        {
            GameObject c = soulStoneItemList.transform.GetChild(i).gameObject;
            if (c.name != "SoulStoneItem")
            {
                c.SetActive(false);
                Destroy(c);
            }
        }
    }
}
