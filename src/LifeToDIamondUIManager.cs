/*
 * Displays the stamina-for-diamonds activity from SuperActivityManager. The date range and
 * description are set on enable, while the counters and the claim button's sprite are redrawn by
 * RefreshUI, which runs on enable, after each claim and whenever the manager raises
 * LifeToDiamondEvent.
 */
using UnityEngine;

public class LifeToDIamondUIManager : MonoBehaviour
{
    [SerializeField]
    private UILabel ActivityDate;
    [SerializeField]
    private UILabel ActivityDescribe;
    [SerializeField]
    private UILabel UsedDiamondNum;
    [SerializeField]
    private UILabel GetLifeNum;
    [SerializeField]
    private UILabel AvailableDiamondNum;
    [SerializeField]
    private GameObject GetButton;
    // Use this for initialization
    void Start()
    {
        SuperActivityManager.SharedInstance.LifeToDiamondEvent += this.RefreshUI;
        UIEventListener.Get(GetButton).onClick += delegate(GameObject game)
        {
            GetApple();
        };
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        ActivityDate.text = SuperActivityManager.SharedInstance.LifeStartDate.ToString("yyyy.MM.dd") + "-" + SuperActivityManager.SharedInstance.LifeEndDate.ToString("yyyy.MM.dd");
        ActivityDescribe.text = SuperActivityManager.SharedInstance.LifeDescribe;
        RefreshUI();
    }
    public void RefreshUI()
    {
        UsedDiamondNum.text="已消耗 [c][7ae740][4aa926]"+SuperActivityManager.SharedInstance.UsedAppleNum.ToString()+"[-][-] 体力";
        GetLifeNum.text = "已领取 [c][7ae740][4aa926]" + SuperActivityManager.SharedInstance.GetDiamondNum.ToString() + "/" + SuperActivityManager.SharedInstance.LifeUpNum.ToString() + "[-][-] 钻石";
        AvailableDiamondNum.text = "可领取 [c][7ae740][4aa926]" + SuperActivityManager.SharedInstance.AvailableDiamondNum.ToString() + "[-][-] 钻石";
        // The active sprite is used only while AvailableDiamondNum is above zero; both the
        // UISprite and the UIButton normal sprite are set so the button does not switch back to
        // its old normal sprite after a hover or press.
        string thespirtename = SuperActivityManager.SharedInstance.AvailableDiamondNum > 0 ? "UI_a_7" : "UI_a_7_2";
        GetButton.GetComponent<UISprite>().spriteName = thespirtename;
        GetButton.GetComponent<UIButton>().normalSprite = thespirtename;
    }
    public void GetApple()
    {
        // GetDiamond is called even when nothing is available; the refresh afterwards shows
        // whatever counters the manager now reports.
        SuperActivityManager.SharedInstance.GetDiamond();
        RefreshUI();
    }
}
