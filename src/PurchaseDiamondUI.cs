/*
 * Shows one diamond pack in the shop and starts its purchase when tapped. GetPurchaseID stores the
 * pack ID and must be called before RefreshUI. RefreshUI reads that pack from
 * PurchaseManager.PurchaseDiamondList and fills the name, icon, price, amount and bonus labels. A
 * tap passes the same ID to PurchaseManager.PurchaseDiamond.
 */
using UnityEngine;

/// <summary>
/// 钻石购买界面的管理脚本
/// </summary>
public class PurchaseDiamondUI : MonoBehaviour {
    /// <summary>
    /// 物品类型
    /// </summary>
    public int PurchaseID { get; private set; }
    /// <summary>
    /// 钻石图标
    /// </summary>
    [SerializeField]
    UISprite DiamondIcon;
    /// <summary>
    /// 购买按钮
    /// </summary>
    [SerializeField]
    GameObject PurchaseButton;

    /// <summary>
    /// 价格
    /// </summary>
    [SerializeField]
    GameObject Price;
    /// <summary>
    /// 数量显示
    /// </summary>
    [SerializeField]
    GameObject Targetnum;
    /// <summary>
    /// 名称
    /// </summary>
    [SerializeField]
    UILabel PurchaseName;
    /// <summary>
    /// 描述
    /// </summary>
    [SerializeField]
    UILabel PurchaseDescribe;
    /// <summary>
    /// 背景
    /// </summary>
    [SerializeField]
    GameObject Bonus;
    /// <summary>
    /// 奖励数量
    /// </summary>
    [SerializeField]
    UILabel BonusNum;
	// Use this for initialization
	void Start () {
        // The listener sits on this item's own GameObject, so a tap anywhere on the item starts
        // the purchase.
        UIEventListener.Get(this.gameObject).onClick += new UIEventListener.VoidDelegate(WhenClick);
    }
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 获取购买的ID数据 显示UI的时候调用这个
    /// </summary>
    /// <param name="ID"></param>
    public void GetPurchaseID(int ID)
    {
        // Only stores the ID. The labels change only when RefreshUI is called afterwards.
        PurchaseID = ID;
       
    }
    /// <summary>
    /// 显示数据
    /// </summary>
    public void RefreshUI()
    {
        // IDs are 1-based: ID 1 reads element 0, and ID 0 or an ID above the list size is out of
        // range.
        PurchaseDiamondInfo theBuy = PurchaseManager.SharedInstance.PurchaseDiamondList[PurchaseID - 1];
        PurchaseName.text = theBuy.Targetnum.ToString() + "钻石购买";
        ShowTargeticon(theBuy);
        Price.GetComponent<UILabel>().text = "¥" + theBuy.Price.ToString();
        Targetnum.GetComponent<UILabel>().text = theBuy.Targetnum.ToString();
        // Rewardnum follows isFirstBuy, so a pack with only a first-buy bonus hides its bonus
        // after the first purchase.
        if (theBuy.Rewardnum <= 0)
        {
            Bonus.gameObject.SetActive(false);
            PurchaseDescribe.text = "欢迎选购!";
        } 
        else
        {
            Bonus.gameObject.SetActive(true);
            // Pack 7 never shows the once-only note. In every branch the bonus label shows the
            // total as a percent of the base amount, so Targetnum 60 with Rewardnum 6 shows 110%.
            if (theBuy.PurchaseID == 7)
            {
                (BonusNum.text) = ((theBuy.Rewardnum + theBuy.Targetnum) / theBuy.Targetnum * 100).ToString("0") + "%";
                PurchaseDescribe.text = "另赠" + theBuy.Rewardnum.ToString() + "钻石";
            }
            else
            {
                 // BuyTimes 0 means the first-buy bonus is active, so the text marks the offer as
                 // available once.
                 if (theBuy.BuyTimes == 0)
                {
                    (BonusNum.text) = ((theBuy.Rewardnum + theBuy.Targetnum) / theBuy.Targetnum * 100).ToString("0") + "%";
                    PurchaseDescribe.text = "另赠" + theBuy.Rewardnum.ToString() + "钻石(限购一次)";                
                }
                else
                {
                    (BonusNum.text) = ((theBuy.Rewardnum + theBuy.Targetnum) / theBuy.Targetnum * 100).ToString("0") + "%";
                    PurchaseDescribe.text = "另赠" + theBuy.Rewardnum.ToString() + "钻石";    
                }
            }
        }
    }
    /// <summary>
    /// 购买钻石按钮
    /// </summary>
    /// <param name="game"></param>
    private void WhenClick(GameObject game)
    {
        // All purchase logic lives in PurchaseManager, and this handler only passes the stored ID.
        PurchaseManager.SharedInstance.PurchaseDiamond(PurchaseID);
    }


    /// <summary>
    /// 根据不同的钻石显示出不同的图标
    /// </summary>
    private void ShowTargeticon(PurchaseDiamondInfo thebuy)
    {
        // Targetnum picks the icon by band: under 30, 30 to 899, 900 to 1899, 1900 to 2999, and
        // 3000 or more. A pack of 980 gets the third sprite.
        if (thebuy.Targetnum < 30)
        {
            DiamondIcon.spriteName = "UI_v_1_4_2";
            return;
        }
        if (thebuy.Targetnum >= 30 && thebuy.Targetnum < 900)
        {
            DiamondIcon.spriteName = "UI_v_1_3_2";
            return;
        }
        if (thebuy.Targetnum >= 900 && thebuy.Targetnum < 1900)
        {
            DiamondIcon.spriteName = "UI_v_1_2_2";
            return;
        }
        if (thebuy.Targetnum >= 1900 && thebuy.Targetnum < 3000)
        {
            DiamondIcon.spriteName = "UI_v_1_1_2";
            return;
        }
        if (thebuy.Targetnum >= 3000)
        {
            DiamondIcon.spriteName = "UI_v_3";
            return;
        }
    }
}
