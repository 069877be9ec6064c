/*
 * Every frame, copies the current user's name, level, gold, diamonds, head icon, medals,
 * experience bar and team power into the labels. LateUpdate shows the medal recovery countdown
 * only while medals are below their maximum.
 */
using UnityEngine;

public class UserInfoUI : MonoBehaviour
{
    [SerializeField]
    private UILabel userName;
    [SerializeField]
    private UILabel userLevel;
    [SerializeField]
    private UILabel currentGold;
    [SerializeField]
    private UILabel currentDiamond;
    [SerializeField]
    private UISprite heroHeadIcon;
    [SerializeField]
    private UILabel medalInfo;
    [SerializeField]
    private UILabel recoverTimeLabel;
    [SerializeField]
    private UISprite userExpBar;
    [SerializeField]
    private UILabel teamPower;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        userName.text = User.Me.UserName;
        userLevel.text = User.Me.CurrentLevel.ToString();
        // The cast to int drops any fraction, so 1234.9 gold shows as 1234.
        currentGold.text = ((int)User.Me.CurrentGold).ToString();
        currentDiamond.text = User.Me.CurrentDiamond.ToString();
        heroHeadIcon.spriteName = HeroUIUtil.GetHeadSpriteName(User.Me.HeadIconID);
        medalInfo.text = User.Me.CurrentMedal.ToString() + "/" + User.Me.MaxMedal.ToString();
        // The bar fills with current exp divided by the table entry at the current level; 50 of
        // 200 gives 0.25. LevelUpTable needs an entry for every level the user can reach.
        userExpBar.fillAmount = (float)User.Me.CurrentExp / (float)LevelUpData.LevelUpTable[User.Me.CurrentLevel];
        teamPower.text = HeroManager.SharedInstance.GetCurrentTeamPower().ToString("0");
    }

    void LateUpdate()
    {
        // At or above the maximum, no countdown is shown and the label is hidden.
        if (User.Me.CurrentMedal < User.Me.MaxMedal)
        {
            recoverTimeLabel.gameObject.SetActive(true);
            recoverTimeLabel.text = "[" + UIHelper.TimeFormat(User.Me.LeftTimeToNextMedalRecover) + "]";
        }
        else
        {
            recoverTimeLabel.gameObject.SetActive(false);
        }
    }
}
