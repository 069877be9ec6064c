/*
 * Builds the list of activity tabs. On each enable it hides all five titles, keeps those whose
 * activity is currently on, stacks them from the top, and makes sure one tab is selected with its
 * page shown. RefreshRedDot sets each title's red dot from its activity's availability.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameListManager : MonoBehaviour
{
    [SerializeField]
    private GameObject SevenDayTitle;
    [SerializeField]
    private GameObject FundTitle;
    [SerializeField]
    private GameObject SumupTitle;
    [SerializeField]
    private GameObject LifetoDiamondTitle;
    [SerializeField]
    private GameObject MonthCard;

    public List<GameObject> TitleList;
    private List<GameObject> ShowTitleList;
    void Awake()
    {
        // The full set of titles, used to hide them all before the visible list is rebuilt;
        // ShowTitleList alone decides order and position.
        TitleList = new List<GameObject>() { SevenDayTitle, FundTitle, SumupTitle, LifetoDiamondTitle,MonthCard };
        ShowTitleList = new List<GameObject>();
    }
    void OnEnable()
    {
        GetAvailableTitle();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void GetAvailableTitle()
    {
        // Cleared each time so titles whose activity has turned off are dropped.
        ShowTitleList.Clear();
        for (int i = 0; i < TitleList.Count; i++)
        {
            TitleList[i].gameObject.SetActive(false);
        }
        if (ActivityManager.SharedInstance.IsSevenDayIsOn())
        {
            ShowTitleList.Add(SevenDayTitle);
        }
        if (SuperActivityManager.SharedInstance.IsFundActivityOn)
        {
            ShowTitleList.Add(FundTitle);
        }
        if (SuperActivityManager.SharedInstance.IsSumUpOn())
        {
            ShowTitleList.Add(SumupTitle);
        }
        // The stamina-for-diamonds tab needs both its handler entry and the current date inside
        // the activity period.
        if (SuperActivityManager.SharedInstance.IsLifeInhandler() && SuperActivityManager.SharedInstance.IsLifeInDate())
        {
            ShowTitleList.Add(LifetoDiamondTitle);
        }
        if (MonthCardManager.SharedInstance.IsMonthCardOn)
        {
            ShowTitleList.Add(MonthCard);
        }
        for (int i = 0; i < ShowTitleList.Count; i++)
        {
            // Titles are spaced 120 units apart starting at y = 300, so the first three sit at
            // 300, 180 and 60.
            ShowTitleList[i].transform.localPosition = new Vector3(0, 300 - 120 * i, 0);
            ShowTitleList[i].gameObject.SetActive(true);
            // If no visible tab is toggled on, the first one is selected; after the first pass a
            // selection exists, so later passes change nothing. With no activity on, the loop
            // never runs and nothing is selected.
            bool istrue = true;
            foreach (var title in ShowTitleList)
            {
                if (title.GetComponent<UIToggle>().value)
                {
                    istrue = false;
                }
            }
            if (istrue)
            {
                ShowTitleList[0].GetComponent<UIToggle>().value = true;
            }
            foreach (var title in ShowTitleList)
            {
                if (title.GetComponent<UIToggle>().value)
                {
                    // The selected tab's first toggled object, its content page, is activated.
                    title.GetComponent<UIToggledObjects>().activate[0].SetActive(true);
                }
            }
        }
    }
    public void RefreshRedDot()
    {
        SevenDayTitle.GetComponent<SuperActivityTitleReddot>().SetRedDots(ActivityManager.SharedInstance.IsAvailable);
        FundTitle.GetComponent<SuperActivityTitleReddot>().SetRedDots(SuperActivityManager.SharedInstance.IsFundAvailable());
        SumupTitle.GetComponent<SuperActivityTitleReddot>().SetRedDots(SuperActivityManager.SharedInstance.IsSumUpAvailable());
        LifetoDiamondTitle.GetComponent<SuperActivityTitleReddot>().SetRedDots(SuperActivityManager.SharedInstance.IsLifeDiamondAvailable());
        MonthCard.GetComponent<SuperActivityTitleReddot>().SetRedDots(MonthCardManager.SharedInstance.IsMonthCardAvailable);
    }

    void OnDisable()
    {
        // When the list is disabled, the first toggled page of the seven-day, fund, sum-up and
        // stamina-for-diamonds titles is deactivated.
        SevenDayTitle.GetComponent<UIToggledObjects>().activate[0].SetActive(false);
        FundTitle.GetComponent<UIToggledObjects>().activate[0].SetActive(false);
        SumupTitle.GetComponent<UIToggledObjects>().activate[0].SetActive(false);
        LifetoDiamondTitle.GetComponent<UIToggledObjects>().activate[0].SetActive(false);
    }
}
