/*
 * One soul-stone slot in the store grid: it shows its stone or a sold-out state and reports clicks
 * to StoreUIManager with its ItemID. When a stone purchase event arrives while its ItemID is the
 * current selection, it clears itself.
 */
using UnityEngine;

public class StoreStoneItemUI : MonoBehaviour {

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel stoneName;
    [SerializeField]
    private UILabel price;
    [SerializeField]
    private GameObject notSold;
    [SerializeField]
    private GameObject soldOut;
    [SerializeField]
    private GameObject priceIcon;

    /// <summary>
    /// Stone purchases use CurrentSelectItemID minus five as the stock index, so stone slots are
    /// numbered from 5, and ItemID 5 is stone entry 0.
    /// </summary>
    public int ItemID;

    public SoulStoneInfo ThisSoulStone { get; private set; }

	// Use this for initialization
	void Start () {
        StoreUIManager.SharedInstance.PurchaseStoneEvent += stone => {
            if(StoreUIManager.CurrentSelectItemID == ItemID) {
                ThisSoulStone = null;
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
        // After this slot sells, ThisSoulStone is null, and the manager then shows the sold-out
        // view instead of details.
        StoreUIManager.SharedInstance.OnStoreStoneItemSelect(ThisSoulStone);
        StoreUIManager.CurrentSelectItemID = ItemID;
    }

    public void AssignStoneInfo(SoulStoneInfo stone) {
        ThisSoulStone = stone;
        RefreshUI();
    }

    private void RefreshUI() {
        if(ThisSoulStone == null) {
            soldOut.SetActive(true);
            notSold.SetActive(false);
        } else {
            soldOut.SetActive(false);
            notSold.SetActive(true);
            icon.spriteName = HeroUIUtil.GetHeadSpriteName(ThisSoulStone.SoulStoneID);
            stoneName.text = ThisSoulStone.SoulStoneName;
            price.text = ThisSoulStone.StorePrice.ToString();
            if (ThisSoulStone.IsDiamondPurchase) {
                // priceIcon is held as a GameObject, so its UISprite is looked up on each refresh.
                priceIcon.GetComponent<UISprite>().spriteName = "UI_b_7_1";
            } else
            {
                priceIcon.GetComponent<UISprite>().spriteName = "UI_b_7_2";
            } 

        }
    }
}
