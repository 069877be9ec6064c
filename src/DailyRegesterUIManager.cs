/*
 * Builds and drives the daily sign-in reward grid. On enable it rescales, replays the entry tween,
 * creates one cell per reward the first time only, and scrolls the grid toward today's cell.
 * GetRewardDay from DailyRegesterManager serves both as the count of rewards already taken and as
 * the zero-based index of today's cell, and isOneDayGet tells whether today's reward is taken. The
 * login button forwards to today's cell, the manager's GetRewardEvent refreshes the day label, and
 * Update hides the today effect whenever it scrolls outside the up and down markers.
 */
using System.Collections.Generic;
using UnityEngine;
public class DailyRegesterUIManager : MonoBehaviour
{

    /// <summary>
    /// Cells in creation order; index i holds the reward for day i + 1.
    /// </summary>
    public List<GameObject> RegisterUIList { get; private set; }
   int  RewardTotalnum;
    [SerializeField]
     UILabel RegisterDay;
     public GameObject DailyRegisterUI;
     [SerializeField]
    GameObject RegisterDCloseButton;
     [SerializeField]
     SkeletonAnimation TodayEffect;
     [SerializeField]
     GameObject DailyRewardBg;
     [SerializeField]
     GameObject up;
     [SerializeField]
     GameObject down;
     [SerializeField]
     GameObject LoginButton;
    private void Awake() {
    
        // Created in Awake so OnEnable, which runs before Start, can read its Count.
        RegisterUIList =new List<GameObject>();
    }
    private void OnEnable()
    {

        UIScale();
        ResetTP();
        // Cells are built once per object; later enables reuse them without rebuilding.
        if (RegisterUIList.Count == 0)
        {
            InitialRegisterUI();
        }
        MoveToTarget();
    }
	// Use this for initialization
	void Start () {
        UIEventListener.Get(RegisterDCloseButton).onClick += ClosePage;
        DailyRegesterManager.SharedInstance.GetRewardEvent += RefreshRegister;
        UIEventListener.Get(LoginButton).onClick += ReceiveTodayReward;
	}

    private void OnDestroy()
    {
        DailyRegesterManager.SharedInstance.GetRewardEvent -= RefreshRegister;
    }
	
	// Update is called once per frame
	void Update () {
        // After today's reward is taken the effect is no longer toggled here; RefreshRegister
        // hides it.
        if (!DailyRegesterManager.SharedInstance.isOneDayGet)
        {
            // The effect shows only while its world Y lies strictly between the down and up
            // markers.
            if(TodayEffect.transform.position.y<up.transform.position.y)
                if (TodayEffect.transform.position.y > down.transform.position.y)
                {
                    TodayEffect.gameObject.SetActive(true);
                }else
                {
                    TodayEffect.gameObject.SetActive(false);
                }
            else
            {
                TodayEffect.gameObject.SetActive(false);
            }
        }
	}

    void ReceiveTodayReward(GameObject loginbutton)
    {
        if (!DailyRegesterManager.SharedInstance.isOneDayGet)
        {

            // Today's cell sits at index GetRewardDay, and its Receive performs the claim.
            RegisterUIList[DailyRegesterManager.SharedInstance.GetRewardDay].GetComponent<DailyRegesterUI>().Receive(loginbutton);
        }
    }

    void ClosePage(GameObject button)
    {
        gameObject.SetActive(false);
    }

    public void InitialRegisterUI() {
        RewardTotalnum = DailyRegesterManager.SharedInstance.TheDailyRegisterList.Count;
        for (int i = 0; i < RewardTotalnum; i++) {

            GameObject TheRegister = Instantiate(DailyRegisterUI);
            TheRegister.GetComponent<DailyRegesterUI>().GetRegisterReward(DailyRegesterManager.SharedInstance.TheDailyRegisterList[i], i + 1);
            TheRegister.transform.parent = DailyRewardBg.transform;
            TheRegister.transform.localPosition= GetPosition(i);
            TheRegister.transform.localScale =new Vector3(1, 1, 1);

            // Days already taken are dimmed, e.g. GetRewardDay 3 dims cells 0 to 2 and cell 3 is
            // today.
            if (i < DailyRegesterManager.SharedInstance.GetRewardDay)
            {
                TheRegister.GetComponent<DailyRegesterUI>().SetDisActive();
            }

            if (i == DailyRegesterManager.SharedInstance.GetRewardDay)
            {
                if (!DailyRegesterManager.SharedInstance.isOneDayGet)
                {
                    TheRegister.GetComponent<DailyRegesterUI>().SetActive();
                    TodayEffect.gameObject.SetActive(true);
                    // Parented under today's cell and centred on it, so the effect moves with the
                    // cell when the grid scrolls.
                    TodayEffect.transform.parent = TheRegister.transform;
                    TodayEffect.transform.localPosition =new Vector3(0,0,0);
                    TodayEffect.transform.localScale = new Vector3(230, 200, 0);
                }

            }
            RegisterUIList.Add(TheRegister);
        }
        // The label shows the count of rewards taken, not today's day number.
        RegisterDay.text = DailyRegesterManager.SharedInstance.GetRewardDay.ToString();
    }

    public void RefreshRegister() {
        RegisterDay.text = DailyRegesterManager.SharedInstance.GetRewardDay.ToString();
        if (DailyRegesterManager.SharedInstance.isOneDayGet) {
            TodayEffect.gameObject.SetActive(false);
        }
    }

    public void MoveToTarget() {

        SpringPanel SP=DailyRewardBg.GetComponent<SpringPanel>();

        if (SP == null) {
            DailyRewardBg.AddComponent<SpringPanel>();
            SP = DailyRewardBg.GetComponent<SpringPanel>();
        }
        // Below day 16 the spring is turned off and the grid stays where it is; from 16 on it
        // springs so the cell after today's lands near the top.
        if (DailyRegesterManager.SharedInstance.GetRewardDay < 16)
        {
            SP.enabled = false;
        }
        else {

            // Reads cell GetRewardDay + 1, or the last cell when today's cell is the last one.
            DailyRewardBg.GetComponent<SpringPanel>().target =new Vector3(0, -RegisterUIList[Mathf.Min(DailyRegesterManager.SharedInstance.GetRewardDay+1, RegisterUIList.Count - 1)].transform.localPosition.y + 190f, 0);
        }

    }

    /// <summary>
    /// Lays cells out in rows of five: column is num % 5 and row is num / 5, stepping 253 across
    /// from x -501 and 258 down, e.g. num 7 gives column 2, row 1, position (5, -258, 0).
    /// </summary>
    Vector3 GetPosition(int num) {

        Vector3 Origin = new Vector3(-501, 0, 0);

        Vector3 newposition;

       int Tnum = num % 5;
       int Hnum = num / 5;

       newposition = new Vector3(Origin.x + 253 * Tnum, Origin.y -258 * Hnum, Origin.z);

       return newposition;
    }

    void UIScale() {

        float scaleValue = UIHelper.GetAdjustValue(1f, 0.8f);
        // The same factor is applied on all three axes.
        transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);

    }

    void ResetTP()
    {
        TweenPosition TP = GetComponent<TweenPosition>();
        if (TP != null)
        {
            // Rewinding first makes the tween replay from its start on every enable.
            TP.ResetToBeginning();
            TP.PlayForward();
        }
    }
}
