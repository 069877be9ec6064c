/*
 * Fills one row of a ranking list from a RankUser: name, hero count, team power, high score, head
 * icon and a rank marker. AssignRankUser stores the user and redraws the row at once.
 */
using UnityEngine;

public class RankItemUI : MonoBehaviour {

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel heroNumber;

    [SerializeField]
    private UILabel teamPower;

    [SerializeField]
    private UILabel highScore;

    [SerializeField]
    private Transform rank;

    [SerializeField]
    private UISprite headIcon;

    public RankUser ThisRankUser { get; private set; }

    void Start() {
    }

    void Update() {
    }

    public void AssignRankUser(RankUser user) {
        ThisRankUser = user;
        RefreshUI();
    }

    private void RefreshUI() {
        nameLabel.text = ThisRankUser.DisplayName;
        // The "0" format prints the number with no decimal places.
        heroNumber.text = ThisRankUser.TotolHeroNumber.ToString("0");
        teamPower.text = ThisRankUser.TeamPower.ToString("0");
        highScore.text = ThisRankUser.HighScore.ToString("0");
        headIcon.spriteName = HeroUIUtil.GetHeadSpriteName(ThisRankUser.HeadIconID);
        SetRank();
    }

    /// <summary>
    /// All markers are hidden first, so only one shows when a row is reassigned. Ranks up to 3 show
    /// the child named "rank" plus the value, so rank 2 shows "rank2". Higher ranks show
    /// "rankOther" with the number as its label text.
    /// </summary>
    private void SetRank() {
        HideRank();
        if (ThisRankUser.RankValue <= 3) {
            rank.FindChild("rank" + ThisRankUser.RankValue.ToString()).gameObject.SetActive(true);
        } else {
            rank.FindChild("rankOther").gameObject.SetActive(true);
            rank.FindChild("rankOther").GetComponent<UILabel>().text = ThisRankUser.RankValue.ToString();
        }
    }

    private void HideRank() {
        for (int i = 0; i < rank.childCount; ++i) {
            rank.GetChild(i).gameObject.SetActive(false);
        }
    }
}
