/*
 * Start screen for endless mode: it shows three bonus items and the friend hero list, and starts a
 * run. Starting costs one medal; if a hero is being lent it also costs the lend price, doubled for
 * a stranger's hero, and after payment the lend is recorded and a reward message goes to the
 * hero's owner. A shortfall of medals or gold opens a consume guide instead of starting. OnEnable
 * replays the slide-in tween and refreshes the friend lists, except during the endless-mode
 * tutorial step, where the panel is pinned at its final position.
 */
using UnityEngine;

public class EndlessModeStartUI : MonoBehaviour
{
    [SerializeField]
    private GameObject startButton;

    [SerializeField]
    private GameObject closeButton;

    [SerializeField]
    private GameObject mainUI;

    [SerializeField]
    private FriendHeroListUI FriendHeroList;

    [SerializeField]
    private GameObject waitingResponce;

    [SerializeField]
    private GameObject randomChest;

    [SerializeField]
    private GameObject extraExp;

    [SerializeField]
    private GameObject extraGold;


	void Start () {
        // Assigned once in Start; entries 1, 2 and 3 of AllEndlessModeItem go to the chest, exp
        // and gold items.
        AssignAllBonusItem();

        UIEventListener.Get(startButton).onClick += StartEndlessGame;
        // Closing hides this panel and shows the main UI again.
        UIEventListener.Get(closeButton).onClick += delegate(GameObject button)
        {
            this.gameObject.SetActive(false);
            mainUI.SetActive(true);
        };

	}
	void Update() {
	
	}

    void StartEndlessGame(GameObject button)
    {
        // Medals are checked first, so with no medal the gold price is never looked at.
        if (User.Me.CurrentMedal >= 1)
        {
            if (EndlessModeManager.SharedInstance.HasLendHero)
            {
                double LendHeroPrice = EndlessModeManager.SharedInstance.CurrentLendHeroPrice;
                if (EndlessModeManager.SharedInstance.LendHeroInfo.IsStrangerHero)
                {
                    // E.g. a lend price of 100 becomes 200 for a stranger's hero.
                    LendHeroPrice *= 2;
                }

                if (User.Me.CurrentGold >= LendHeroPrice)
                {
                    User.Me.SpendGold(LendHeroPrice);  // 无限模式消费金币
                    User.Me.CostMedal(1, false);
                    LoadSceneManager.SharedInstance.StartLoadScene("EndlessModeScene", 0f, 0.05f, true, false);

                    // 统计金币消费
                    DataAnalysisManager.SharedInstance.OnPurchase("好友助战", 1, LendHeroPrice);


                    // The lent hero is read before User.Me.OnLendHero() runs, and its power, name
                    // and owner ID feed the reward message.
                    HeroInfo lendHero = EndlessModeManager.SharedInstance.LendHeroInfo;

                    User.Me.OnLendHero();

                    // 发送借用好友英雄奖励邮件
                    FriendsManager.SharedInstance.CustomSendHeroLendRewardMessage(lendHero.CurrentPower, lendHero.HeroName, lendHero.Owner.UserID);
                }
                else
                {
                    MessageBox.SharedInstance.ShowConsumeGuiderMessage("Gold");
                }
            }
            else
            {
                // With no lent hero a run costs just one medal.
                User.Me.CostMedal(1, false);
                LoadSceneManager.SharedInstance.StartLoadScene("EndlessModeScene", 0f, 0.05f, true, false);
            }
        }
        else
        {
            MessageBox.SharedInstance.ShowConsumeGuiderMessage("Medal");
        }
    }

    void OnEnable()
    {
        if (TutorialManager.SharedInstance.IsInTutorialState
            && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "EndlessMode")   // 在教程状态， 禁用并锁定在最终位置
        {
            // The tween is disabled and the panel placed at its end position, so it appears
            // without animating.
            GetComponent<TweenPosition>().enabled = false;
            transform.localPosition = GetComponent<TweenPosition>().to;
        }
        else   // 正常情况下， 激活直接复位并执行动画
        {
            GetComponent<TweenPosition>().enabled = true;
            GetComponent<TweenPosition>().ResetToBeginning();
            GetComponent<TweenPosition>().PlayForward();

            waitingResponce.SetActive(false);

            // The friend list is refreshed first because recommended items are placed below
            // CurrentFriendList.Count rows.
            FriendHeroList.RefreshFriendHeroList();
            FriendHeroList.RefreshRecommendUserList();

            // The lend choice is cleared on each normal open, so an earlier pick does not carry
            // into a new run.
            EndlessModeManager.SharedInstance.ResetLendHeroInfo();
        }
    }

    /// <summary>
    /// Rebuilds both lists and hides the waiting indicator; unlike OnEnable it leaves the tween and
    /// lend choice alone.
    /// </summary>
    public void RefreshAll()
    {
        FriendHeroList.RefreshFriendHeroList();
        FriendHeroList.RefreshRecommendUserList();

        waitingResponce.SetActive(false);
    }

    private void AssignAllBonusItem()
    {
        randomChest.GetComponent<EndlessModeBonusItemUI>().AssignBonusItemInfo(EndlessModeManager.SharedInstance.AllEndlessModeItem[1]);
        extraExp.GetComponent<EndlessModeBonusItemUI>().AssignBonusItemInfo(EndlessModeManager.SharedInstance.AllEndlessModeItem[2]);
        extraGold.GetComponent<EndlessModeBonusItemUI>().AssignBonusItemInfo(EndlessModeManager.SharedInstance.AllEndlessModeItem[3]);
    }
}
