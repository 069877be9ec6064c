/*
 * Shows the first-purchase reward panel. On each enable it fills icons and counts from four
 * entries of the purchase manager's first-buy list. It then wires the go button according to
 * IsFirstBuy, rescales the panel and replays the entry tween. When IsFirstBuy is true, the go
 * button hides this panel and shows the diamond purchase panel; otherwise it claims the reward
 * through the purchase manager and hides the panel. The close button only hides the panel.
 */
using UnityEngine;

public class FirstBuyUIManager : MonoBehaviour {

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private GameObject FirstbuyUI;

    [SerializeField]
    private GameObject GoButton;

    [SerializeField]
    private GameObject PurchaseDiamondUI;

    [SerializeField]
    private UILabel ButtonName;

    [SerializeField]
    private UISprite EquipRank;

    [SerializeField]
    private UISprite EquipIcon;

    [SerializeField]
    private UILabel Equipnum;

    [SerializeField]
    private UISprite SoulStoneIcon;

    [SerializeField]
    private UILabel Soulnum;

    [SerializeField]
    private UILabel Diamondnum;

    [SerializeField]
    private UILabel Goldnum;

    // Use this for initialization
    void Start() {
        // This handler is subscribed once in Start, so it does not stack across later enables.
        UIEventListener.Get(CloseButton).onClick += (game) => {
            FirstbuyUI.gameObject.SetActive(false);
        };
    }

    // Update is called once per frame
    void Update() {

    }

    private void OpenPurchaseDiamondPage() {
        PurchaseDiamondUI.gameObject.SetActive(true);
        FirstbuyUI.gameObject.SetActive(false);
    }

    private void OnEnable() {
        Getreward();
        if (PurchaseManager.SharedInstance.IsFirstBuy) {
            ButtonName.text = "前往充值";
            // Assigning with = rather than += replaces the handler set on a previous enable, so
            // only the handler for the current state runs.
            UIEventListener.Get(GoButton).onClick = (game) => {
                OpenPurchaseDiamondPage();
            };
        } else {
            UIEventListener.Get(GoButton).onClick = (game) => {
                PurchaseManager.SharedInstance.GetFirstBuy();
                FirstbuyUI.gameObject.SetActive(false);
            };
            ButtonName.text = "点击领取";
        }
        UIScale();
        ResetTP();
    }

    /// <summary>
    /// Expects firstBuyList to hold at least four entries: index 0 is gold, 1 diamonds, 2 soul
    /// stones and 3 equipment. The RewardID at index 3 must exist as a key in AllEquipmentInfo.
    /// </summary>
    private void Getreward() {
        EquipmentInfo t_Info = EquipmentManager.SharedInstance.AllEquipmentInfo[PurchaseManager.SharedInstance.firstBuyList[3].RewardID];
        // A grade other than D through S leaves the rank sprite as it was.
        switch (t_Info.EquipGrade) {
            case Grade.D: EquipRank.spriteName = "UI_d_6_1"; break;
            case Grade.C: EquipRank.spriteName = "UI_d_6_2"; break;
            case Grade.B: EquipRank.spriteName = "UI_d_6_3"; break;
            case Grade.A: EquipRank.spriteName = "UI_d_6_4"; break;
            case Grade.S: EquipRank.spriteName = "UI_d_6_5"; break;
        }
        EquipIcon.spriteName = t_Info.EquipmentID.ToString();
        Equipnum.text = "x" + PurchaseManager.SharedInstance.firstBuyList[3].RewardNum.ToString();
        // The soul stone sprite number is RewardID plus one, so RewardID 4 gives "Hero_5".
        SoulStoneIcon.spriteName = "Hero_" + (PurchaseManager.SharedInstance.firstBuyList[2].RewardID + 1).ToString();
        Soulnum.text = "x" + PurchaseManager.SharedInstance.firstBuyList[2].RewardNum.ToString();
        Diamondnum.text = "x" + PurchaseManager.SharedInstance.firstBuyList[1].RewardNum.ToString();
        Goldnum.text = "x" + PurchaseManager.SharedInstance.firstBuyList[0].RewardNum.ToString();
    }

    private void UIScale() {
        float scale = UIHelper.GetAdjustValue(1f, 0.8f);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Restarts the slide-in tween from its first frame on every enable; a panel without a
    /// TweenPosition skips it.
    /// </summary>
    private void ResetTP() {
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null) {
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }
}
