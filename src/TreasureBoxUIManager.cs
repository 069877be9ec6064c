/*
 * Shows the treasure box panel. Start wires the close button and the four draw buttons, then fills
 * the four price labels once. After that, Update reads free-draw state from
 * TreasureBoxManager.SharedInstance every frame and rewrites the single-draw labels, the free-wish
 * message and the silver countdown. All of that state lives in the shared manager, which must
 * exist before Start runs; this component only reads it.
 */
using UnityEngine;

public class TreasureBoxUIManager : MonoBehaviour {

	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
    private GameObject TreasureBoxUI;
    [SerializeField]
    private UILabel silverone;
    [SerializeField]
    private UILabel silverten;
    [SerializeField]
    private UILabel goldone;
    [SerializeField]
    private UILabel goldten;
    [SerializeField]
    private GameObject SilverOnce;
    [SerializeField]
    private GameObject SilverTence;
    [SerializeField]
    private GameObject GoldOnce;
    [SerializeField]
    private GameObject GoldTence;
    [SerializeField]
    private GameObject SilverFree;
    [SerializeField]
    private UILabel SilverCountTime;
    [SerializeField]
    private GameObject GoldFree;
    [SerializeField]
    private GameObject GoldCountTime;
    
    public int SilverOne;
    public int SilverTen;
    public int Goldone;
    public int Goldten;
    // Use this for initialization
    void Start () {
		// UIEventListener passes the clicked GameObject to each handler, so Close receives the
		// button itself.
		UIEventListener.Get (closeButton).onClick += Close;
        // All four draw buttons go to the same manager method, which gets the clicked object as
        // its argument.
        UIEventListener.Get(SilverOnce).onClick += TreasureBoxManager.SharedInstance.GetChestType;
        UIEventListener.Get(SilverTence).onClick += TreasureBoxManager.SharedInstance.GetChestType;
        UIEventListener.Get(GoldOnce).onClick += TreasureBoxManager.SharedInstance.GetChestType;
        UIEventListener.Get(GoldTence).onClick += TreasureBoxManager.SharedInstance.GetChestType;
        // The single-draw labels set here are overwritten by Update from the next frame on, while
        // the ten-draw labels keep these values.
        initial();
    }
	
	// Update is called once per frame
	void Update () {
        // Polled every frame, so any change in the manager's free state appears on the next frame.
        SilverUIFree();
        GoldUIfree();
	}
    void Close(GameObject game)
    {
        // Hides the object held in TreasureBoxUI, not this component's own object.
        TreasureBoxUI.gameObject.SetActive(false);
    }

    void SilverUIFree()
    {
        // The branches split on the free flag and on remaining free draws. The last two branches
        // set the same state, so any case with no free draws left shows the price and the offering
        // message.
        if(TreasureBoxManager.SharedInstance.SilverisFree && TreasureBoxManager.SharedInstance.SilverFreeTimes > 0)
        {
            silverone.text = "免费";
            SilverFree.gameObject.SetActive(true);
            SilverFree.GetComponent<UILabel>().text = "精灵赐予你 "+ TreasureBoxManager.SharedInstance.SilverFreeTimes.ToString() + " 个愿望!";
            SilverCountTime.gameObject.SetActive(false);
        }
        else if(!TreasureBoxManager.SharedInstance.SilverisFree && TreasureBoxManager.SharedInstance.SilverFreeTimes>0)
        {
            silverone.text = TreasureBoxManager.SharedInstance.SilverOncePrice.ToString();
            SilverFree.gameObject.SetActive(false);
            SilverCountTime.gameObject.SetActive(true);
            // Splits the remaining seconds into whole minutes and a two-digit remainder, so 125
            // gives "2 : 05". The "00" format rounds a fractional remainder, so 125.6 shows "2 :
            // 06".
            SilverCountTime.text = ((int)(TreasureBoxManager.SharedInstance.Silverleftfreetime/60f)).ToString() + " : " +
                (TreasureBoxManager.SharedInstance.Silverleftfreetime % 60f).ToString("00");
        }
        else if(!TreasureBoxManager.SharedInstance.SilverisFree && TreasureBoxManager.SharedInstance.SilverFreeTimes <= 0)
        {
            silverone.text = TreasureBoxManager.SharedInstance.SilverOncePrice.ToString();
            SilverFree.gameObject.SetActive(true);
            SilverCountTime.gameObject.SetActive(false);
            SilverFree.GetComponent<UILabel>().text = "许愿的话精灵需要一点祭品呢";
        }
        else
        {
            silverone.text = TreasureBoxManager.SharedInstance.SilverOncePrice.ToString();
            SilverFree.gameObject.SetActive(true);
            SilverCountTime.gameObject.SetActive(false);
            SilverFree.GetComponent<UILabel>().text = "许愿的话精灵需要一点祭品呢";
        }
    }

    void GoldUIfree()
    {
        // The two ifs are exact opposites, so exactly one runs. Gold has no countdown, and both
        // branches keep GoldCountTime hidden.
        if(TreasureBoxManager.SharedInstance.GoldisFree)
        {
            goldone.text = "免费";
            GoldFree.gameObject.SetActive(true);
            GoldFree.GetComponent<UILabel>().text = "精灵赐予你 "+ TreasureBoxManager.SharedInstance.GoldFreeTimes.ToString()+ " 个愿望!";
            GoldCountTime.gameObject.SetActive(false);
        }
        if(!TreasureBoxManager.SharedInstance.GoldisFree)
        {
            goldone.text = TreasureBoxManager.SharedInstance.GoldOncePrice.ToString();
            GoldFree.gameObject.SetActive(true);
            GoldCountTime.gameObject.SetActive(false);
            GoldFree.GetComponent<UILabel>().text = "许愿的话精灵需要一点祭品呢";
        }
    }
    void initial()
    {
        silverone.text = TreasureBoxManager.SharedInstance.SilverOncePrice.ToString();
        silverten.text = TreasureBoxManager.SharedInstance.SilverTenPrice.ToString();
        goldone.text = TreasureBoxManager.SharedInstance.GoldOncePrice.ToString();
        goldten.text = TreasureBoxManager.SharedInstance.GoldTenPrice.ToString();
    }
}
