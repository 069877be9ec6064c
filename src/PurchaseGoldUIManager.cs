/*
 * Drives the gold purchase panel. The single and five-times buy buttons call the purchase manager
 * directly, and the manager's BuyGoldEvent and BuyFiveGoldEvent redraw the panel. Each redraw sets
 * both buttons' sprite, collider and UIButton from the manager's availability flags and shows the
 * times counter, price and amount. Handlers are added in Start and the event subscriptions are
 * removed in OnDestroy. Each enable rescales the panel, redraws it and replays the entry tween.
 */
using UnityEngine;

public class PurchaseGoldUIManager : MonoBehaviour {

    [SerializeField]
    private GameObject PurchaseGoldUI;

    [SerializeField]
    private GameObject Purchasebutton;

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private GameObject Purchase5Button;

    [SerializeField]
    private UILabel GoldPrice;

    [SerializeField]
    private UILabel Goldtimes;

    [SerializeField]
    private UILabel GoldNum;

	
	// Use this for initialization
	void Start () 
    {
        // The buy buttons pass the clicked object straight to the manager's methods; the panel
        // sees the result only through the events below.
        UIEventListener.Get(CloseButton).onClick += Close;
        UIEventListener.Get(Purchasebutton).onClick += PurchaseManager.SharedInstance.BuyGold;
        UIEventListener.Get(Purchase5Button).onClick += PurchaseManager.SharedInstance.BuyFiveGold;

        // Single and five-times purchases both redraw the whole panel, covering the counter, the
        // price and both buttons.
        PurchaseManager.SharedInstance.BuyGoldEvent += RefreshGoldUI;
        PurchaseManager.SharedInstance.BuyFiveGoldEvent += RefreshGoldUI;
        
        InitialGoldUI();
    }

    /// <summary>
    /// Without this, the manager's events would still hold this destroyed component's handler.
    /// </summary>
    void OnDestroy() {
        PurchaseManager.SharedInstance.BuyGoldEvent -= RefreshGoldUI;
        PurchaseManager.SharedInstance.BuyFiveGoldEvent -= RefreshGoldUI;
    }

    /// <summary>
    /// On first activation this runs before Start, so the panel is drawn here first and again by
    /// InitialGoldUI.
    /// </summary>
    void OnEnable() {
        UIScale();
        RefreshGoldUI();
        ResetTP();
    }

    // Update is called once per frame
    void Update () {
	
	}

    private void Close(GameObject closebutton) {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same body as RefreshGoldUI; it is called once from Start after the subscriptions.
    /// </summary>
    private void InitialGoldUI() 
    {
        // When available, the collider is switched on so clicks register, and sprite UI_a_7 is
        // set. When unavailable, the greyed sprite is set and both the collider and UIButton are
        // disabled. normalSprite is set too, so the button's normal state shows the matching
        // sprite.
        if (PurchaseManager.SharedInstance.IsGoldAvailable) {
            Purchasebutton.GetComponent<Collider>().enabled = true;
            Purchasebutton.GetComponent<UISprite>().spriteName = "UI_a_7";;
            Purchasebutton.GetComponent<UIButton>().normalSprite = "UI_a_7";
        } else if(!PurchaseManager.SharedInstance.IsGoldAvailable){
            Purchasebutton.GetComponent<UISprite>().spriteName = "UI_a_7_2";;
            Purchasebutton.GetComponent<Collider>().enabled = false;
            Purchasebutton.GetComponent<UIButton>().normalSprite = "UI_a_7_2";
            Purchasebutton.GetComponent<UIButton>().enabled = false;
        }

        if (PurchaseManager.SharedInstance.IsGoldFiveAvailable) {
            Purchase5Button.GetComponent<Collider>().enabled = true;
            Purchase5Button.GetComponent<UISprite>().spriteName = "UI_a_7";
            Purchase5Button.GetComponent<UIButton>().normalSprite = "UI_a_7";
        } else if(!PurchaseManager.SharedInstance.IsGoldFiveAvailable){
            Purchase5Button.GetComponent<UISprite>().spriteName = "UI_a_7_2";
            Purchase5Button.GetComponent<Collider>().enabled = false;
            Purchase5Button.GetComponent<UIButton>().normalSprite = "UI_a_7_2";
            Purchase5Button.GetComponent<UIButton>().enabled = false;
        }

        // The counter is shown against a fixed 20, so GoldTimes 3 reads "(3/20)".
        Goldtimes.text = "("+PurchaseManager.SharedInstance.GoldTimes.ToString() + "/20)";
        GoldPrice.text = PurchaseManager.SharedInstance.GoldPrice.ToString();
        GoldNum.text = PurchaseManager.SharedInstance.GoldNum.ToString();
    }

    private void RefreshGoldUI() 
    {
        if (PurchaseManager.SharedInstance.IsGoldAvailable) {
            Purchasebutton.GetComponent<Collider>().enabled = true;
            Purchasebutton.GetComponent<UISprite>().spriteName = "UI_a_7";;
            Purchasebutton.GetComponent<UIButton>().normalSprite = "UI_a_7";
        } else if(!PurchaseManager.SharedInstance.IsGoldAvailable){
            Purchasebutton.GetComponent<UISprite>().spriteName = "UI_a_7_2";;
            Purchasebutton.GetComponent<Collider>().enabled = false;
            Purchasebutton.GetComponent<UIButton>().normalSprite = "UI_a_7_2";
            Purchasebutton.GetComponent<UIButton>().enabled = false;
        }

        if (PurchaseManager.SharedInstance.IsGoldFiveAvailable) {
            Purchase5Button.GetComponent<Collider>().enabled = true;
            Purchase5Button.GetComponent<UISprite>().spriteName = "UI_a_7";
            Purchase5Button.GetComponent<UIButton>().normalSprite = "UI_a_7";
        } else if(!PurchaseManager.SharedInstance.IsGoldFiveAvailable){
            Purchase5Button.GetComponent<UISprite>().spriteName = "UI_a_7_2";
            Purchase5Button.GetComponent<Collider>().enabled = false;
            Purchase5Button.GetComponent<UIButton>().normalSprite = "UI_a_7_2";
            Purchase5Button.GetComponent<UIButton>().enabled = false;
        }

        Goldtimes.text = "("+PurchaseManager.SharedInstance.GoldTimes.ToString() + "/20)";
        GoldPrice.text = PurchaseManager.SharedInstance.GoldPrice.ToString();
        GoldNum.text = PurchaseManager.SharedInstance.GoldNum.ToString();
    }

    /// <summary>
    /// Applies a uniform scale from UIHelper.GetAdjustValue(1f, 0.8f) on each enable.
    /// </summary>
    private void UIScale() {
        float scale = UIHelper.GetAdjustValue(1f, 0.8f);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    private void ResetTP() {
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null) {
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }
}
