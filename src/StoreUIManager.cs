/*
 * Coordinates the store panel: it fills the equipment and stone slots from StoreManager's stock,
 * switches between the equipment detail, stone detail and sold-out views, and runs purchases and
 * paid refreshes. Slots and detail panels reach it through SharedInstance and its four events. The
 * static CurrentSelectItemID ties a purchase to a stock index and to the slot that must show sold
 * out, and each completed purchase or refresh ends with SaveGameData.
 */
using UnityEngine;

public class StoreUIManager : MonoBehaviour {

    public delegate void StoreEquipItemSelectEventHandler(EquipmentInfo equip);
    public delegate void StoreStoneItemSelectEventHandler(SoulStoneInfo stone);
    public delegate void PurchaseEquipEventHandler(EquipmentInfo equip);
    public delegate void PurchaseStoneEventHandler(SoulStoneInfo stone);

    /// <summary>
    /// Slot IDs start at 1: equipment uses ID minus one as its stock index and stones use ID minus
    /// five. It is reset to 1 on enable and after a refresh, matching the first equipment slot that
    /// ResetToFirstItem selects.
    /// </summary>
    public static int CurrentSelectItemID;

    private static StoreUIManager instance;
    [SerializeField]
    private UILabel timeToNextFreeRefresh;
    [SerializeField]
    private GameObject refreshButton;
    [SerializeField]
    private UILabel refreshButtonLable;
    [SerializeField]
    private Transform selectFrame;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject spendDiamondPage;
    [SerializeField]
    private GameObject[] equipList;
    [SerializeField]
    private GameObject[] stoneList;
    [SerializeField]
    private GameObject equipDetail;
    [SerializeField]
    private GameObject stoneDetail;
    [SerializeField]
    private GameObject soldOut;
    public event StoreEquipItemSelectEventHandler StoreEquipItemSelectEvent;
    public event StoreStoneItemSelectEventHandler StoreStoneItemSelectEvent;
    public event PurchaseEquipEventHandler PurchaseEquipEvent;
    public event PurchaseStoneEventHandler PurchaseStoneEvent;

    /// <summary>
    /// Found lazily by name, so the object must be called "StoreUIManager" and be active on first
    /// access, because GameObject.Find skips inactive objects.
    /// </summary>
    public static StoreUIManager SharedInstance {
        get {
            if(instance == null) {
                instance = GameObject.Find("StoreUIManager").GetComponent<StoreUIManager>();
            }
            return instance;
        }
    }

	// Use this for initialization
	void Start () {
        UIEventListener.Get(refreshButton).onClick += RefreshButtonClick;
        UIEventListener.Get(closeButton).onClick += button => {
            this.gameObject.SetActive(false);
        };
        ResetToFirstItem();
	}
	
	// Update is called once per frame
	void Update () {
        // The refresh label is rewritten every frame, so any other text set on it is replaced.
        refreshButtonLable.text = "立即刷新";
	}

    void OnEnable() {
        CurrentSelectItemID = 1;
        // Free-refresh availability is checked before the slots are filled from the current stock.
        StoreManager.SharedInstance.DetectIsFreeRefreshAvailable();
        RefreshAllItem();
        ResetToFirstItem();
        // A new stock refresh is now shown, so its flag is cleared.
        if (StoreManager.SharedInstance.IsNewRefresh)
        {
            StoreManager.SharedInstance.IsNewRefresh = false;
        }
    }

    public void ResetToFirstItem() {
        // Only equipment entry 0 is checked; if it is sold out, the sold-out view shows and
        // nothing is selected, but the frame still moves to that slot.
        if(StoreManager.SharedInstance.CurrentStoreEquip[0] == null) {
            equipDetail.SetActive(false);
            stoneDetail.SetActive(false);
            soldOut.SetActive(true);
        }
        else
        { 
        OnStoreEquipItemSelect(StoreManager.SharedInstance.CurrentStoreEquip[0]);
            soldOut.SetActive(false);
        }
        selectFrame.localPosition = equipList[0].transform.localPosition;
    }


    public void SetFramePosition(Vector3 position) {
        selectFrame.localPosition = position;
    }

    public void RefreshAllItem() {
        for(int i = 0 ; i < equipList.Length ; i++) {
            // Slot i takes stock entry i, so each stock array must be at least as long as its slot
            // list.
            equipList[i].GetComponent<StoreEquipItemUI>().AssignEquipInfo(StoreManager.SharedInstance.CurrentStoreEquip[i]);
        }
        for(int i = 0 ; i < stoneList.Length ; i++) {
            stoneList[i].GetComponent<StoreStoneItemUI>().AssignStoneInfo(StoreManager.SharedInstance.CurrentStoreStone[i]);
        }
    }

    public void RefreshButtonClick(GameObject button) {
        spendDiamondPage.SetActive(true);
        // Runs only when the confirm page invokes it; the stock refresh, redraw, save and
        // selection reset all happen inside it.
        System.Action callback = () => {
            StoreManager.SharedInstance.RefreshAvailableItem();
            RefreshAllItem();
            ResetToFirstItem();
            ServerDataManager.SharedInstance.SaveGameData();
            CurrentSelectItemID = 1;
        };
        spendDiamondPage.GetComponent<SpendDiamondConfirm>().AssignInfo("确定花费", 25, "刷新商店？", callback);
    }

    public void OnStoreEquipItemSelect(EquipmentInfo equip) {
        if(equip == null) {
            equipDetail.SetActive(false);
            stoneDetail.SetActive(false);
            soldOut.SetActive(true);
            return;
        }
        equipDetail.SetActive(true);
        stoneDetail.SetActive(false);
        soldOut.SetActive(false);
        if (StoreEquipItemSelectEvent != null) {
            StoreEquipItemSelectEvent(equip);
        }
    }

    public void OnStoreStoneItemSelect(SoulStoneInfo stone) {
        if (stone == null)
        {
            equipDetail.SetActive(false);
            stoneDetail.SetActive(false);
            soldOut.SetActive(true);
            return;
        }
        equipDetail.SetActive(false);
        stoneDetail.SetActive(true);
        soldOut.SetActive(false);
        if(StoreStoneItemSelectEvent != null) {
            StoreStoneItemSelectEvent(stone);
        }
    }

    public void OnEquipPurchased(EquipmentInfo equip) {
        // Gold is checked against BasePrice before anything changes; when it is short, only a
        // message appears.
        if(User.Me.CurrentGold < equip.BasePrice) {
            MessageBox.SharedInstance.ShowShortMessage("金币不足");
            return;
        }
        equipDetail.SetActive(false);
        stoneDetail.SetActive(false);
        soldOut.SetActive(true);
        // Removes stock entry CurrentSelectItemID minus one, so selecting slot 3 removes entry 2.
        // This happens before Purchase and before the event that clears the matching slot.
        StoreManager.SharedInstance.OnSellEquip(CurrentSelectItemID - 1);
        equip.Purchase();
        if(PurchaseEquipEvent != null) {
            PurchaseEquipEvent(equip);
        }
        ServerDataManager.SharedInstance.SaveGameData();
    }
    public void OnStonePurchased(SoulStoneInfo stone) {
        // The currency checked follows IsDiamondPurchase, the same flag that picks the price icon.
        if (stone.IsDiamondPurchase)
        {
            if (User.Me.CurrentDiamond < stone.StorePrice)
            {
                MessageBox.SharedInstance.ShowShortMessage("钻石不足");
                return;
            }
        } else
        {
            if (User.Me.CurrentGold < stone.StorePrice)
            {
                MessageBox.SharedInstance.ShowShortMessage("金币不足");
                return;
            }
        }
        equipDetail.SetActive(false);
        stoneDetail.SetActive(false);
        soldOut.SetActive(true);
        // The stone stock index is CurrentSelectItemID minus five, so slot 6 removes stone entry
        // 1.
        StoreManager.SharedInstance.OnSellStone(CurrentSelectItemID - 5);
        stone.Purchase();
        if(PurchaseStoneEvent != null) {
            PurchaseStoneEvent(stone);
        }
        ServerDataManager.SharedInstance.SaveGameData();
    }
}
