/*
 * Panel for the two cards. Each card has buy, claim and finished buttons, and one of them is shown
 * according to MonthCardManager's bought and claimable flags. Clicks are passed to the manager and
 * the panel then redraws; it also redraws on enable and on the manager's events, which are
 * subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class MonthCardUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject MonthCardPurchase;
    [SerializeField]
    private GameObject MonthCardGet;
    [SerializeField]
    private GameObject MonthCardFinish;

    [SerializeField]
    private GameObject UltraCardPurchase;
    [SerializeField]
    private GameObject UltraCardGet;
    [SerializeField]
    private GameObject UltraCardFinish;

    [SerializeField]
    private UILabel LeftDays;
    [SerializeField]
    private GameObject LeftDaysBg;
    [SerializeField]
    private GameObject UltratextBg;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(MonthCardPurchase).onClick += delegate(GameObject game)
        {
            PurchaseMonthCard();
        };
        UIEventListener.Get(UltraCardPurchase).onClick += delegate(GameObject game)
        {
            PurchaseUltraCard();
        };
        UIEventListener.Get(MonthCardGet).onClick += delegate(GameObject game)
        {
            GetMonthCard();
        };
        UIEventListener.Get(UltraCardGet).onClick += delegate(GameObject game)
        {
            GetUltraCard();
        };
        // Method-group subscriptions can be removed later with -=, because equal delegates match;
        // the anonymous click handlers above cannot be removed that way.
        MonthCardManager.SharedInstance.MonthCardGetEvent += this.RefreshMonthUI;
        MonthCardManager.SharedInstance.UltraCardGetEvent += this.RefreshUltraUI;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        RefreshMonthUI();
        RefreshUltraUI();
    }
    void OnDestroy()
    {
        MonthCardManager.SharedInstance.MonthCardGetEvent -= this.RefreshMonthUI;
        MonthCardManager.SharedInstance.UltraCardGetEvent -= this.RefreshUltraUI;
    }
    public void PurchaseMonthCard()
    {
        // Payment starts only while no month card is active. In non-test mode the purchase
        // completes later through the manager, so this refresh shows the state as it is now.
        if (!MonthCardManager.SharedInstance.IsMonthCardPurchase)
        {
            MonthCardManager.SharedInstance.StartPurchaseMonthCard();
        }
        this.RefreshMonthUI();
    }
    public void PurchaseUltraCard()
    {
        if (!MonthCardManager.SharedInstance.IsUltraCardPurchase)
        {
            MonthCardManager.SharedInstance.StartPurchaseUltraMonthCard();
        }
        this.RefreshUltraUI();
    }
    public void GetMonthCard()
    {
        // The claim is skipped when nothing is available, so a tap on an already claimed day only
        // redraws the panel.
        if (MonthCardManager.SharedInstance.IsTodayMonthCardAvailable)
        {
            MonthCardManager.SharedInstance.MonthCardTodayGet();
        }
        RefreshMonthUI();
    }
    public void GetUltraCard()
    {
        if (MonthCardManager.SharedInstance.IsUltraCardTodayAvailable)
        {
            MonthCardManager.SharedInstance.UltraCardTodayGet();
        }
        RefreshUltraUI();
    }
    private void RefreshMonthUI()
    {
        // Three states: not bought shows the buy button, bought and unclaimed shows claim, and
        // bought and claimed shows finished.
        if (!MonthCardManager.SharedInstance.IsMonthCardPurchase)
        {
            LeftDaysBg.gameObject.SetActive(false);
            MonthCardPurchase.gameObject.SetActive(true);
            MonthCardGet.SetActive(false);
            MonthCardFinish.SetActive(false);
        }
        else
        {
            if (MonthCardManager.SharedInstance.IsTodayMonthCardAvailable)
            {
                MonthCardGet.SetActive(true);
                MonthCardPurchase.SetActive(false);
                MonthCardFinish.SetActive(false);
            }
            else
            {
                MonthCardGet.SetActive(false);
                MonthCardPurchase.SetActive(false);
                MonthCardFinish.SetActive(true);
            }
            LeftDaysBg.SetActive(true);
            // Remaining days are 30 minus the day counter: a counter of 12 shows 18 days, and a
            // fresh purchase with the counter at 0 shows 30.
            LeftDays.text = "剩余可领" + (30 - MonthCardManager.SharedInstance.MonthCardCurrentDay).ToString() + "天";


        }
    }
    private void RefreshUltraUI()
    {
        // The ultra card shows no day count because it does not expire; only its text background
        // is toggled.
        if (!MonthCardManager.SharedInstance.IsUltraCardPurchase)
        {
            UltratextBg.gameObject.SetActive(false);
            UltraCardPurchase.SetActive(true);
            UltraCardGet.SetActive(false);
            UltraCardFinish.SetActive(false);
        }
        else
        {
            if (MonthCardManager.SharedInstance.IsUltraCardTodayAvailable)
            {
                UltratextBg.gameObject.SetActive(true);
                UltraCardPurchase.SetActive(false);
                UltraCardGet.SetActive(true);
                UltraCardFinish.SetActive(false);
            }
            else
            {
                UltratextBg.gameObject.SetActive(true);
                UltraCardPurchase.SetActive(false);
                UltraCardGet.SetActive(false);
                UltraCardFinish.SetActive(true);
            }
        }
    }
}
