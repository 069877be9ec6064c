/*
 * Shows one buyable endless-mode bonus and handles its purchase. AssignBonusItemInfo fills the
 * description and price, then RefreshState marks the item bought if EndlessModeManager's current
 * bonus list already holds it. Buying checks and spends gold, records the purchase for analytics,
 * and adds the item to the manager's list at most once. The random-chest item stays buyable, rolls
 * a new random reward on each purchase and shows that reward's description.
 */
using UnityEngine;


public class EndlessModeBonusItemUI :MonoBehaviour{

    public EndlessModeBonusItem BonusItemInfo { get; private set; }

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private UILabel price;

    [SerializeField]
    private GameObject purchaseButton;

    [SerializeField]
    private GameObject purchasedLabel;

    [SerializeField]
    private UILabel randomRewardDes;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(purchaseButton).onClick += PurchaseThisBonusItem;
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void AssignBonusItemInfo(EndlessModeBonusItem bonusItem)
    {
        BonusItemInfo = bonusItem;

        // ItemValue is shown as a percentage; a type outside these three cases leaves the
        // description text unchanged.
        switch (BonusItemInfo.ItemType)
        {
            case EndlessModeBonusItemType.ExtraExp:
                description.text = "额外获得" + UIHelper.DoubleToPercentage(BonusItemInfo.ItemValue) + "经验值";
                break;
            case EndlessModeBonusItemType.ExtraGold:
                description.text = "额外获得" + UIHelper.DoubleToPercentage(BonusItemInfo.ItemValue) + "金币";
                break;
            case EndlessModeBonusItemType.RandomChest:
                description.text = "获得随机祝福";
                break;
        }

        price.text = BonusItemInfo.ItemPrice.ToString();

        RefreshState();
    }

    public void RefreshState()
    {
        // Items not yet in the list keep whatever button and label state they already have;
        // nothing is reset here.
        if (EndlessModeManager.SharedInstance.CurrentBonusItemList.Contains(BonusItemInfo))
        {
            purchaseButton.SetActive(false);
            purchasedLabel.SetActive(true);



            // The random chest re-shows its buy button so it can be bought again, and shows the
            // reward rolled last.
            if (BonusItemInfo.ItemType ==  EndlessModeBonusItemType.RandomChest)
            {
                purchaseButton.SetActive(true);
                purchasedLabel.SetActive(false);
                randomRewardDes.transform.parent.gameObject.SetActive(true);
                randomRewardDes.text = EndlessModeManager.SharedInstance.CurrentRandomRewardInfo.Description;
            }
        }
    }

    void PurchaseThisBonusItem(GameObject button)
    {
        // The check uses >=, so having exactly the price is enough.
        if (User.Me.CurrentGold >= BonusItemInfo.ItemPrice)
        {
            // 统计道具消费
            DataAnalysisManager.SharedInstance.OnPurchase(BonusItemInfo.ItemName, 1, BonusItemInfo.ItemPrice);
            
            purchaseButton.SetActive(false);
            purchasedLabel.SetActive(true);

            User.Me.SpendGold(BonusItemInfo.ItemPrice);

            // The Contains check keeps the list free of repeats when the random chest is bought
            // several times.
            if (!EndlessModeManager.SharedInstance.CurrentBonusItemList.Contains(BonusItemInfo))
            {
                EndlessModeManager.SharedInstance.AddBonusItem(BonusItemInfo);
            }

            if (BonusItemInfo.ItemType == EndlessModeBonusItemType.RandomChest)
            {
                purchaseButton.SetActive(true);
                purchasedLabel.SetActive(false);
                // The reward is rolled before its description is read, so the label shows this
                // purchase's roll.
                EndlessModeManager.SharedInstance.GetRandomReward();
                randomRewardDes.transform.parent.gameObject.SetActive(true);
                randomRewardDes.text = EndlessModeManager.SharedInstance.CurrentRandomRewardInfo.Description;
            }
        }
        else
        {
            // Nothing is spent and no state changes when gold is short.
            MessageBox.SharedInstance.ShowShortMessage("金币不足");
        }
    }
}
