/*
 * Central hub for the bag screen. UI components call its methods to report selections, sales and
 * upgrades. It changes the user's data, saves, and raises the events that panels and grid cells
 * subscribe to. The instance is found by the GameObject name BagUIManager on first access and
 * cached. CurrentSelect holds the last equipment passed to OnItemSelect, and the item list
 * rebuilds from it after an upgrade.
 */
using UnityEngine;

public class BagUIManager : MonoBehaviour
{
    // Singleton
    private static BagUIManager instance;
    public static BagUIManager SharedInstance
    {
        get
        {
            // GameObject.Find returns only active objects, so the first access must happen while
            // the BagUIManager object is active.
            if (instance == null)
            {
                instance = GameObject.Find("BagUIManager").GetComponent<BagUIManager>();
            }
            return instance;
        }
    }

    // Inspector Field
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject upgradeStuffList;
    [SerializeField]
    private GameObject bagItemList;
    [SerializeField]
    private GameObject heroPage;

    // Public Field
    public EquipmentInfo CurrentSelect { get; private set; }

    // MonoBehaviour Function
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Initialize()
    {
        UIEventListener.Get(closeButton).onClick += (GameObject button) =>
        {
            // Closing only deactivates the object; the cached instance and all subscriptions
            // remain.
            this.gameObject.SetActive(false);
        };
    }
    
    /// <summary>
    /// Hides the bag and shows the hero page with focusID, the soul stone's ID, as its focus.
    /// </summary>
    public void NavigateToHeroPage(int focusID)
    {
        this.gameObject.SetActive(false);
        heroPage.GetComponent<HeroInfoUIManager>().SetFocusID(focusID);
        heroPage.SetActive(true);
    }

    // Methods that access other objects
    public void OnItemSelect(EquipmentInfo equip)
    {
        // Stored before the event is raised so handlers reading CurrentSelect see the new item.
        CurrentSelect = equip;
        if (ItemSelectEvent != null)
        {
            ItemSelectEvent(equip);
        }
    }

    /// <summary>
    /// Sells the item, then lets listeners rebuild; BagItemList redraws that type's list and
    /// selects its first item. Saving happens last.
    /// </summary>
    public void OnItemSell(EquipmentInfo equip)
    { 
        equip.Sell();
        if (ItemSellEvent != null)
        {
            ItemSellEvent(equip);
        }
        ServerDataManager.SharedInstance.SaveGameData();
    }

    public void OnStuffEquipSelect()
    {
        if (StuffEquipmentSelectEvent != null)
        {
            StuffEquipmentSelectEvent();
        }
    }

    public void OnStuffEquipCancelSelect()
    {
        if (StuffEquipmentCancelSelectEvent != null)
        {
            StuffEquipmentCancelSelectEvent();
        }
    }

    public void OnUpgradeEquip(EquipmentInfo equip)
    {
        // The exp added is the static total chosen in BagUpgradeStuffUI. After the event, the
        // stuff list is repositioned and the bag list is rebuilt with the same item selected, then
        // the game is saved.
        equip.Upgrade(BagUpgradeStuffUI.SelectExp);
        // notify equip upgrade 显示等级
        if (UpgradeEquipmentEvent != null)
        {
            UpgradeEquipmentEvent(equip);
        }
        // notify stuff to remove
        upgradeStuffList.GetComponent<BagUpgradeStuffUI>().Reposition();
        bagItemList.GetComponent<BagItemList>().ResetCurrentItemList();
        ServerDataManager.SharedInstance.SaveGameData();
    }

    public void OnStoneSelect(SoulStoneInfo stone)
    {
        if (SoulStoneItemSelectEvent != null)
        {
            SoulStoneItemSelectEvent(stone);
        }
    }

    /// <summary>
    /// Removes number stones and credits gold as unit sell price times number, e.g. 3 stones at 50
    /// add 150. It then reports that reward, saves, and notifies listeners so the soul stone list
    /// is rebuilt.
    /// </summary>
    public void OnSoulStoneSell(int id, int number)
    {
        User.Me.RemoveSoulStone(id, number);
        double gold = SoulStoneManager.SharedInstance.AllSoulStoneList[id].SellPrice;
        User.Me.AddGold(gold * number);
        DataAnalysisManager.SharedInstance.OnReward(gold * number, "出售魂石");
        ServerDataManager.SharedInstance.SaveGameData();

        if (SellSoulStoneEvent != null)
        {
            SellSoulStoneEvent();
        }
    }

    // Event
    public delegate void ItemSelectEventHandler(EquipmentInfo equip);
    public event ItemSelectEventHandler ItemSelectEvent;

    public delegate void ItemSellEventHandler(EquipmentInfo equip);
    public event ItemSellEventHandler ItemSellEvent;

    public delegate void StuffEquipSelectEventHandler();
    public event StuffEquipSelectEventHandler StuffEquipmentSelectEvent;

    public delegate void StuffEquipCancelSelectEventHandler();
    public event StuffEquipCancelSelectEventHandler StuffEquipmentCancelSelectEvent;

    public delegate void UpgradeEquipEventHandler(EquipmentInfo equip);
    public event UpgradeEquipEventHandler UpgradeEquipmentEvent;

    public delegate void SoulStoneItemSelectEventHandler(SoulStoneInfo stone);
    public event SoulStoneItemSelectEventHandler SoulStoneItemSelectEvent;

    public delegate void SoulStoneItemCancelSelectEventHandler(SoulStoneInfo stone);
    public event SoulStoneItemCancelSelectEventHandler SoulStoneItemCancelSelectEvent;

    public delegate void SellSoulStoneEventHandler();
    public event SellSoulStoneEventHandler SellSoulStoneEvent;
}
