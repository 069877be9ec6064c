/*
 * Shows the cumulative-purchase activity: the total amount recharged and one reward row per entry
 * in SuperActivityManager.TheSumUpList. Rows are created from the SumupRewardBG prefab on the
 * first refresh and only refreshed afterwards. Refreshes also run after each purchase success and
 * each reward claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseSumupUIManager : MonoBehaviour
{
    public GameObject SumupRewardBG;
    [SerializeField]
    private UILabel ActivityDate;
    [SerializeField]
    private UILabel ActivityDescribe;
    [SerializeField]
    private UILabel TotalPurchase;
    [SerializeField]
    private GameObject ButtomBg;
    private List<GameObject> RewardbgList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        PurchaseManager.SharedInstance.PurchaseSuccess += this.RefreshActivity;
        SuperActivityManager.SharedInstance.SumupReceiveEvent += this.RefreshActivity;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        ActivityDate.text = SuperActivityManager.SharedInstance.SumStartDate.ToString("yyyy.MM.dd") + "-" + SuperActivityManager.SharedInstance.SumEndDate.ToString("yyyy.MM.dd");
        ActivityDescribe.text = SuperActivityManager.SharedInstance.SumDescribe;
        RefreshActivity();
        ButtomBg.GetComponent<UIScrollView>().ResetPosition();
    }
    public void RefreshActivity()
    {
        TotalPurchase.text = "[f4cc86]已充值[-] [7ae740][4aa926]" + PurchaseManager.SharedInstance.CostTotalNum.ToString()+"[-][-] [f4cc86]元[-]";
        // An empty row list means this is the first build; later calls reuse the existing rows and
        // never add new ones, even if TheSumUpList grows.
        if (RewardbgList.Count == 0)
        {
            for (int i = 0; i < SuperActivityManager.SharedInstance.TheSumUpList.Count; i++)
            {
                GameObject newbg = GameObject.Instantiate(SumupRewardBG);
                // Setting transform.parent keeps the world transform, so the local scale is reset
                // to 1 to keep the prefab's size under the scroll view.
                newbg.transform.parent = ButtomBg.transform;
                newbg.transform.localScale = new Vector3(1, 1, 1);
                newbg.GetComponent<SumupRewardUI>().SetRewardID(i);
                newbg.GetComponent<SumupRewardUI>().RefreshUI();
                // Rows step down 210 units from y = 40, so rows 0, 1 and 2 sit at 40, -170 and
                // -380.
                newbg.transform.localPosition = new Vector3(0, 40 - 210 * i, 0);
                RewardbgList.Add(newbg);
            }
        }
        else
        {
            for (int i = 0; i < RewardbgList.Count; i++)
            {
                RewardbgList[i].GetComponent<SumupRewardUI>().RefreshUI();
            }
        }
    }
}
