/*
 * Shows the selected soul stone's details and sends purchase clicks to
 * StoreUIManager.OnStonePurchased. The stone arrives through StoreStoneItemSelectEvent, subscribed
 * in Awake, and each arrival redraws the icon, name, class label, price and currency icon.
 */
using UnityEngine;

public class StoreStoneDetailUI : MonoBehaviour {

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel stoneName;
    [SerializeField]
    private UILabel ownerType;
    [SerializeField]
    private UILabel price;
    [SerializeField]
    private UISprite priceIcon;
    [SerializeField]
    private GameObject purchaseButton;

    public SoulStoneInfo CurrentSelectStone { get; private set; }

    void Awake() {
        StoreUIManager.SharedInstance.StoreStoneItemSelectEvent += stone => {
            AssignStoneInfo(stone);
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
        // No stone is stored until a selection arrives, so earlier clicks are ignored.
        if(CurrentSelectStone != null) {
            StoreUIManager.SharedInstance.OnStonePurchased(CurrentSelectStone);
        }
    }

    public void AssignStoneInfo(SoulStoneInfo stone) {
        CurrentSelectStone = stone;
        RefreshUI();
    }

    private void RefreshUI() {
        // The stone reuses a hero head sprite looked up by SoulStoneID.
        icon.spriteName = HeroUIUtil.GetHeadSpriteName(CurrentSelectStone.SoulStoneID);
        stoneName.text = CurrentSelectStone.SoulStoneName;
        ownerType.text = GetOwnerTypeString();
        price.text = CurrentSelectStone.StorePrice.ToString();
        // The currency icon follows IsDiamondPurchase, the same flag OnStonePurchased uses to
        // choose between diamonds and gold.
        if(CurrentSelectStone.IsDiamondPurchase) {
            priceIcon.spriteName = "UI_b_7_1";
        } else {
            priceIcon.spriteName = "UI_b_7_2";
        }
    }

    /// <summary>
    /// Labels the stone by its owner's hero class; a class not listed returns an empty string.
    /// </summary>
    private string GetOwnerTypeString() {
        switch (CurrentSelectStone.Owner.HeroType) {
            case HeroType.Arch:
                return "射手魂石";
            case HeroType.Mage:
                return "法师魂石";
            case HeroType.Priest:
                return "牧师魂石";
            case HeroType.Warrior:
                return "战士魂石";
        }
        return string.Empty;
    }
}
