/*
 * Drives the life purchase panel. The buy button calls the purchase manager's BuyLife, and the
 * manager's BuyLifeEvent redraws the button state, times counter, amount and price. The redraw
 * follows the manager's isLifeAvailable flag, either enabling the button or greying it out and
 * disabling its collider and UIButton. The event handler is added in Start and removed in
 * OnDestroy. Each enable rescales the panel, redraws it and replays the entry tween.
 */
using UnityEngine;

public class PurchaseLifeUIManager : MonoBehaviour {

    [SerializeField]
    private GameObject PurchaselifeUI;

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private GameObject PurchaseLifeButton;

    [SerializeField]
    private UILabel PurchaseLifeTimes;

    [SerializeField]
    private UILabel PurchaseLifenum;

    [SerializeField]
    private UILabel PurchaseLifePrice;
	// Use this for initialization
	void Start () {
	    UIEventListener.Get(CloseButton).onClick += Close;
        // The click goes straight to the manager; the panel updates only when BuyLifeEvent fires.
        UIEventListener.Get(PurchaseLifeButton).onClick += PurchaseManager.SharedInstance.BuyLife;

        PurchaseManager.SharedInstance.BuyLifeEvent += RefreshLifeUI;
        InitializeLifeUI();
	}

    /// <summary>
    /// On first activation this runs before Start has subscribed to BuyLifeEvent, so this call is
    /// what first draws the panel.
    /// </summary>
    void OnEnable() {
        UIScale();
        RefreshLifeUI();
        ResetTP();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Close(GameObject closebutton) {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same body as RefreshLifeUI; it is called once from Start.
    /// </summary>
    private void InitializeLifeUI() {
        if (PurchaseManager.SharedInstance.isLifeAvailable) {
            PurchaseLifeButton.GetComponent<Collider>().enabled = true;
            PurchaseLifeButton.GetComponent<UISprite>().spriteName = "UI_a_7";
            PurchaseLifeButton.GetComponent<UIButton>().normalSprite = "UI_a_7";
        } else if(!PurchaseManager.SharedInstance.isLifeAvailable){
            PurchaseLifeButton.GetComponent<UISprite>().spriteName = "UI_a_7_2";
            PurchaseLifeButton.GetComponent<Collider>().enabled = false;
            PurchaseLifeButton.GetComponent<UIButton>().normalSprite = "UI_a_7_2";
            PurchaseLifeButton.GetComponent<UIButton>().enabled = false;
        }

        // The counter is shown against a fixed 5, so LifeTimes 2 reads "(2/5)".
        PurchaseLifeTimes.text = "(" + PurchaseManager.SharedInstance.LifeTimes.ToString() + "/5)";
        PurchaseLifenum.text = PurchaseManager.SharedInstance.LifeNum.ToString();
        PurchaseLifePrice.text = PurchaseManager.SharedInstance.LifePrice.ToString();
    }

    private void RefreshLifeUI() {
        if (PurchaseManager.SharedInstance.isLifeAvailable) {
            PurchaseLifeButton.GetComponent<Collider>().enabled = true;
            PurchaseLifeButton.GetComponent<UISprite>().spriteName = "UI_a_7";
            PurchaseLifeButton.GetComponent<UIButton>().normalSprite = "UI_a_7";
        } else if(!PurchaseManager.SharedInstance.isLifeAvailable){
            PurchaseLifeButton.GetComponent<UISprite>().spriteName = "UI_a_7_2";
            PurchaseLifeButton.GetComponent<Collider>().enabled = false;
            PurchaseLifeButton.GetComponent<UIButton>().normalSprite = "UI_a_7_2";
            PurchaseLifeButton.GetComponent<UIButton>().enabled = false;
        }

        PurchaseLifeTimes.text = "(" + PurchaseManager.SharedInstance.LifeTimes.ToString() + "/5)";
        PurchaseLifenum.text = PurchaseManager.SharedInstance.LifeNum.ToString();
        PurchaseLifePrice.text = PurchaseManager.SharedInstance.LifePrice.ToString();
    }

    /// <summary>
    /// Without this, the manager's event would still hold this destroyed component's handler.
    /// </summary>
    void OnDestroy() {
        PurchaseManager.SharedInstance.BuyLifeEvent -= RefreshLifeUI;
    }

    private void UIScale() {
        float scale = UIHelper.GetAdjustValue(1f, 0.8f);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Restarts the entry tween from its start on every enable; it is skipped when no TweenPosition
    /// is attached.
    /// </summary>
    private void ResetTP() {
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null) {
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }
}
