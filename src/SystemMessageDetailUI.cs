/*
 * Detail panel for system messages. AssignDetailInfo shows the content and date and, when the
 * Attachment flag is set, the gold and diamond rewards, switching the button label between its two
 * texts. GetReward gives InBoxManager.HandleMessage a callback that grants the shown rewards,
 * refreshes the inbox and saves.
 */
using System;
using KiiCorp.Cloud.Storage;
using UnityEngine;

public class SystemMessageDetailUI : MonoBehaviour
{
    [SerializeField]
    private UILabel content;
    [SerializeField]
    private UILabel sendTime;
    [SerializeField]
    private GameObject attachment;
    [SerializeField]
    private GameObject gold;
    [SerializeField]
    private GameObject diamond;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject getRewardButton;

    public int RewardGold { get; private set; }
    public int RewardDiamond { get; private set; }
    public KiiObject ThisMessage { get; private set; }

    private void Start()
    {
        UIEventListener.Get(this.closeButton).onClick += (GameObject button) =>
        {
            this.gameObject.SetActive(false);
        };
        UIEventListener.Get(this.getRewardButton).onClick += GetReward;

    }

    private void Update()
    {
    
    }

    private void GetReward(GameObject button)
    {
        Action action = () =>
            {
                // The attachment panel's visibility, set in AssignDetailInfo, decides whether
                // anything is granted. A message without an attachment only refreshes and saves,
                // and the panel stays open.
                if (this.attachment.activeSelf)
                {
                    User.Me.AddGold(this.RewardGold);
                    User.Me.AddDiamond(this.RewardDiamond);
                    MessageBox.SharedInstance.ShowShortMessage(0.15f, "获得金币" + this.RewardGold);
                    // The diamond toast comes 2.5 seconds after the gold one and is skipped for a
                    // zero reward. Gold is announced every time, even when it is zero.
                    if (this.RewardDiamond != 0)
                    {
                        MessageBox.SharedInstance.ShowShortMessage(2.5f, "获得钻石" + this.RewardDiamond);
                    }
                    this.gameObject.SetActive(false);
                }
                InBoxUI.SharedInstance.RefreshSystemMessage();
                ServerDataManager.SharedInstance.SaveGameData();
            };
        InBoxManager.SharedInstance.HandleMessage(this.ThisMessage, action);
    }

    public void AssignDetailInfo(KiiObject message)
    {
        this.ThisMessage = message;
        this.content.text = message.GetString("Content");
        this.sendTime.text = TimeHelper.GetDateTime(message.GetString("SendTime")).ToString("yyyy-MM-dd");
        if (message.GetBoolean("Attachment"))
        {
            this.getRewardButton.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "领取";
            this.attachment.SetActive(true);
            this.RewardGold = message.GetInt("Gold");
            this.RewardDiamond = message.GetInt("Diamond");
            this.gold.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = this.RewardGold.ToString();
            this.diamond.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = this.RewardDiamond.ToString();
            // A zero diamond reward hides its row, and a non-zero one shows it again in case an
            // earlier message hid it.
            if (this.RewardDiamond == 0)
            {
                this.diamond.SetActive(false);
            }
            else
            {
                this.diamond.SetActive(true);
            }
        }
        else
        {
            // Rewards are zeroed here so that values from a previously shown message cannot carry
            // over.
            this.RewardGold = 0;
            this.RewardDiamond = 0;
            this.attachment.SetActive(false);
            this.getRewardButton.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "确定";
        }
    }
}
