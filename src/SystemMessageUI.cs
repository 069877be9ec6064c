/*
 * One inbox row for a system message. AssignMessageContent shows the title and either the gold and
 * diamond rewards with a claim button, or a description. Clicking the row opens the detail panel
 * through InBoxUI, and the claim button grants rewards through InBoxManager.HandleMessage in the
 * same way as the detail panel.
 */
using System;
using KiiCorp.Cloud.Storage;
using UnityEngine;

public class SystemMessageUI : MonoBehaviour
{
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private GameObject getRewardButton;
    [SerializeField]
    private GameObject gold;
    [SerializeField]
    private GameObject diamond;
    [SerializeField]
    private GameObject des;

    public KiiObject ThisMessage { get; private set; }
    public int RewardGold { get; private set; }
    public int RewardDiamond { get; private set; }
    public bool HasAttachment { get; private set; }

    private void Start()
    {
        // Assigning with = rather than += replaces any click handler already on the button.
        UIEventListener.Get(this.getRewardButton).onClick = this.GetReward;
    }

    private void Update()
    {
    
    }

    public void AssignMessageContent(KiiObject message)
    {
        this.ThisMessage = message;
        this.title.text = "[系统]" + message.GetString("Title");
        this.HasAttachment = message.GetBoolean("Attachment");
        if (this.HasAttachment)
        {
            this.getRewardButton.SetActive(true);
            this.RewardGold = message.GetInt("Gold");
            this.RewardDiamond = message.GetInt("Diamond");
            this.gold.transform.FindChild("Label").GetComponent<UILabel>().text = "x " + this.RewardGold.ToString();
            this.diamond.transform.FindChild("Label").GetComponent<UILabel>().text = "x " + this.RewardDiamond.ToString();
            this.des.SetActive(false);
            // A zero diamond reward hides the diamond icon.
            if (this.RewardDiamond == 0)
            {
                this.diamond.SetActive(false);
            }
        }
        else
        {
            this.getRewardButton.SetActive(false);
            this.gold.SetActive(false);
            this.diamond.SetActive(false);
            this.des.SetActive(true);
        }
    }

    private void GetReward(GameObject button)
    {
        Action action = () =>
        {
            // HasAttachment is recorded at assignment, so a row without an attachment grants
            // nothing and only refreshes the inbox and saves. With an attachment, gold is always
            // announced and the diamond toast follows 2.5 seconds later if it is non-zero.
            if (this.HasAttachment)
            {
                User.Me.AddGold(this.RewardGold);
                User.Me.AddDiamond(this.RewardDiamond);
                MessageBox.SharedInstance.ShowShortMessage(0.15f, "获得金币" + this.RewardGold);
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

    /// <summary>
    /// NGUI calls OnClick on this row's object when it is clicked, which opens the detail view for
    /// the same message.
    /// </summary>
    private void OnClick()
    {
        InBoxUI.SharedInstance.OpenDetailSystemMessage(this.ThisMessage);
    }
}
