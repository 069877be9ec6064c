/*
 * Builds and refreshes a scrolling list of daily-login reward rows. The first refresh creates one
 * row per entry in ActivityManager.SharedInstance.DailyloginActivity, and later refreshes only
 * redraw the existing rows. A refresh runs on each enable and on each GetRewardEvent, and it also
 * rewrites the description and date labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class SevendayUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject Buttonbg;

    public GameObject ActivityRewardbg;

    [SerializeField]
    private UILabel TaskDate;

    [SerializeField]
    private UILabel Describe;

    /// <summary>
    /// Rows created so far. An empty list marks the first refresh, so rows are built once and then
    /// reused.
    /// </summary>
    private List<GameObject> RewardbgList;

    /// <summary>
    /// The list is created in Awake because OnEnable, which triggers the first refresh, runs before
    /// Start.
    /// </summary>
    void Awake()
    {
        RewardbgList = new List<GameObject>();
    }
    void Start ()
    {
        ActivityManager.SharedInstance.GetRewardEvent += RefreshActivity;
        Buttonbg.GetComponent<UIScrollView>().ResetPosition();
    }

    void Update()
    {
       
    }

    void OnEnable()
    {
        RefreshActivity();
    }

    void OnDestroy()
    {
        ActivityManager.SharedInstance.GetRewardEvent -= RefreshActivity;
    }

    public void RefreshActivity()
    {
        if (RewardbgList.Count == 0)
        {
            for (int i = 0; i < ActivityManager.SharedInstance.DailyloginActivity.Count;i++)
            {
                GameObject newG = Instantiate(ActivityRewardbg) as GameObject;
                newG.transform.parent = Buttonbg.transform;
                newG.transform.localScale = new Vector3(1,1,1);
                // SetRewardID stores i + 1, so row i reads DailyloginActivity[i] when it
                // refreshes.
                newG.GetComponent<SingleActivityUI>().SetRewardID(i);
                newG.GetComponent<SingleActivityUI>().RefreshUI();
                // Rows stack downward 210 units apart: row 0 sits at y 40, row 1 at -170 and row 2
                // at -380.
                newG.transform.localPosition = new Vector3(0, 40 - 210 * i, 0);
                RewardbgList.Add(newG);
            }
        }

        else
        {
            for (int j = 0; j < RewardbgList.Count;j++)
            {
                RewardbgList[j].GetComponent<SingleActivityUI>().RefreshUI();
            }
        }

        Describe.text = ActivityManager.SharedInstance.ActivityDescribe;
        TaskDate.text = ActivityManager.SharedInstance.StartDate.ToString("yyyy.MM.dd") + "-" + ActivityManager.SharedInstance.EndDate.ToString("yyyy.MM.dd");
    }    
}
