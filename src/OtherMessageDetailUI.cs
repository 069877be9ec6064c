/*
 * Detail panel for inbox messages that carry item rewards. AssignDetailInfo clears the previous
 * state, fills the content and date from the KiiObject, and parses SpeValue according to SpeType
 * into a dictionary or a medal count, spawning one icon per entry under attachment. GetReward
 * gives InBoxManager.HandleMessage a callback that hides the panel, refreshes the inbox, grants
 * the stored rewards to the player with staggered toasts, and saves game data. The dictionaries
 * filled by AssignDetailInfo are the only source of what GetReward grants, so assignment must come
 * before the reward click.
 */
using System;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using UnityEngine;

public class OtherMessageDetailUI : MonoBehaviour
{
    [SerializeField]
    private UILabel content;
    [SerializeField]
    private UILabel sendTime;
    [SerializeField]
    private GameObject attachment;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject getRewardButton;
    [SerializeField]
    private GameObject equipPrefab;
    [SerializeField]
    private GameObject stonePrefab;
    [SerializeField]
    private GameObject artifactPrefab;
    [SerializeField]
    private GameObject medalPrefab;
    public KiiObject ThisMessage { get; private set; }
    public Dictionary<EquipmentInfo, int> EquipList { get; private set; }
    public Dictionary<SoulStoneInfo, int> StoneList { get; private set; }
    public Dictionary<ArtifactInfo, int> ArtifactList { get; private set; }
    public int MedalNumber { get; private set; }
    /// <summary>
    /// Raw SpeType string. GetReward's switch matches the same four values as AssignDetailInfo, and
    /// any other value grants nothing.
    /// </summary>
    public string SpecialType { get; private set; }
    /// <summary>
    /// The dictionaries are created in Awake, before any AssignDetailInfo call can add to them;
    /// after that they are only cleared and refilled.
    /// </summary>
    private void Awake()
    {
        this.EquipList = new Dictionary<EquipmentInfo, int>();
        this.StoneList = new Dictionary<SoulStoneInfo, int>();
        this.ArtifactList = new Dictionary<ArtifactInfo, int>();
    }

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
                this.gameObject.SetActive(false);
                InBoxUI.SharedInstance.RefreshSystemMessage();

                switch (this.SpecialType)
                {
                    case "Equip":
                        int i1 = 0;
                        foreach (KeyValuePair<EquipmentInfo, int> pair in this.EquipList)
                        {
                            // Equipment is granted as separate items: a count of 3 adds three
                            // entries, each being pair.Key.Copy() rather than the dictionary key.
                            for (int n = 0; n < pair.Value; n++)
                            {
                                User.Me.AddNewEquipment(pair.Key.Copy());
                            }
                            // Each toast is delayed by 0.15 + 2.1 × index seconds so the toasts
                            // follow one another; three entries appear at 0.15, 2.25 and 4.35
                            // seconds.
                            MessageBox.SharedInstance.ShowShortMessage(0.15f + i1 * 2.1f, "获得" + pair.Key.EquipentName);
                            i1++;
                        }
                        break;
                    case "Stone":
                        int i2 = 0;
                        foreach (KeyValuePair<SoulStoneInfo, int> pair in this.StoneList)
                        {
                            User.Me.AddSoulStone(pair.Key.SoulStoneID, pair.Value);
                            MessageBox.SharedInstance.ShowShortMessage(0.15f + i2 * 2.1f, "获得" + pair.Key.SoulStoneName + "x" + pair.Value);
                            i2++;
                        }
                        break;
                    case "Artifact":
                        int i3 = 0;
                        foreach (KeyValuePair<ArtifactInfo, int> pair in this.ArtifactList)
                        {
                            // Artifact pieces are added through the ArtifactInfo object from
                            // ArtifactManager, not through User.Me.
                            pair.Key.AddPieces(pair.Value);
                            MessageBox.SharedInstance.ShowShortMessage(0.15f + i3 * 2.1f, "获得" + pair.Key.ArtifactName + "碎片x" + pair.Value);
                            i3++;
                        }
                        break;
                    case "Medal":
                        User.Me.AddMedal(this.MedalNumber, true);
                        MessageBox.SharedInstance.ShowShortMessage(0.15f, "获得体力x" + this.MedalNumber);
                        break;
                }
                // Saved once, after every grant in the callback has been applied.
                ServerDataManager.SharedInstance.SaveGameData();
            };
        // The grant logic runs only when InBoxManager invokes this callback for the message.
        InBoxManager.SharedInstance.HandleMessage(this.ThisMessage, action);
    }

    public void AssignDetailInfo(KiiObject message)
    {
        // Clears the lists, the medal count and the spawned icons first, so reusing the panel for
        // another message does not mix in earlier attachments.
        this.EquipList.Clear();
        this.ArtifactList.Clear();
        this.StoneList.Clear();
        this.MedalNumber = 0;
        NGUITools.DestroyChildren(this.attachment.transform);
        this.ThisMessage = message;
        this.content.text = message.GetString("Content");
        // SendTime is converted by TimeHelper and shown as the date part only.
        this.sendTime.text = TimeHelper.GetDateTime(message.GetString("SendTime")).ToString("yyyy-MM-dd");
        string t = message.GetString("SpeType");
        string v = message.GetString("SpeValue");
        this.SpecialType = t;
        if (t == "Equip")
        {
            this.HandleEquip(v);
        }
        else if (t == "Stone")
        {
            this.HandleStone(v);
        }
        else if (t == "Artifact")
        {
            this.HandleArtifact(v);
        }
        else if (t == "Medal")
        {
            this.HandleMedal(v);
        }
    }

    /// <summary>
    /// The value is a list of "id#count" entries joined by commas. For example, "12#3,40#1" gives
    /// two icons at x -5.5 and 130, with counts 3 and 1. int.Parse throws on a malformed entry, and
    /// Dictionary.Add throws if two entries resolve to an equal key.
    /// </summary>
    private void HandleEquip(string value)
    {
        string[] mulVal = value.Split(',');
        for (int i = 0; i < mulVal.Length; i++)
        {
            string[] val = mulVal[i].Split('#');
            int id = int.Parse(val[0]);
            int num = int.Parse(val[1]);
            EquipmentInfo equipInfo = EquipmentManager.SharedInstance.GetEquipmentInfoByID(id);
            GameObject clone = UnityEngine.Object.Instantiate(this.equipPrefab) as GameObject;
            clone.transform.SetParent(this.attachment.transform);
            clone.transform.localScale = new Vector3(1f, 1f, 1f);
            clone.transform.localPosition = new Vector3(-5.5f + 135.5f * i, -92f, 0f);
            clone.transform.FindChild("icon").GetComponent<UISprite>().spriteName = EquipmentUIUtil.GetEquipmentSpriteName(equipInfo);
            clone.transform.FindChild("grade").GetComponent<UISprite>().spriteName = EquipmentUIUtil.GetEquipmentGradeIconName(equipInfo.EquipGrade);
            clone.transform.FindChild("number").GetComponent<UILabel>().text = num.ToString();
            // A count of 1 hides the number label, so only stacks show a count.
            if (num == 1)
            {
                clone.transform.FindChild("number").gameObject.SetActive(false);
            }
            this.EquipList.Add(equipInfo, num);
        }
    }

    private void HandleStone(string value)
    {
        string[] mulVal = value.Split(',');
        for (int i = 0; i < mulVal.Length; i++)
        {
            string[] val = mulVal[i].Split('#');
            int id = int.Parse(val[0]);
            int num = int.Parse(val[1]);
            SoulStoneInfo info = SoulStoneManager.SharedInstance.GetSoulStoneInfoByID(id);
            GameObject clone = UnityEngine.Object.Instantiate(this.stonePrefab) as GameObject;
            clone.transform.SetParent(this.attachment.transform);
            clone.transform.localScale = new Vector3(1f, 1f, 1f);
            // Stone icons are spaced 192 units apart starting from x 0; the portrait is chosen by
            // the stone's ID and the count is shown as "x" followed by the number.
            clone.transform.localPosition = new Vector3(192 * i, -96f, 0f);
            clone.transform.FindChild("Stone").GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadSpriteName(info.SoulStoneID);
            clone.transform.FindChild("number").GetComponent<UILabel>().text = "x" + num.ToString();
            this.StoneList.Add(info, num);
        }
    }

    private void HandleArtifact(string value)
    {
        string[] mulVal = value.Split(',');
        for (int i = 0; i < mulVal.Length; i++)
        {
            string[] val = mulVal[i].Split('#');
            int id = int.Parse(val[0]);
            int num = int.Parse(val[1]);
            ArtifactInfo artifactInfo = ArtifactManager.SharedInstance.GetArtifactInfoByID(id);
            GameObject clone = UnityEngine.Object.Instantiate(this.artifactPrefab) as GameObject;
            clone.transform.SetParent(this.attachment.transform);
            clone.transform.localScale = new Vector3(1f, 1f, 1f);
            clone.transform.localPosition = new Vector3(-8 + 175 * i, -99f, 0f);
            // The sprite name is the artifact ID with "_3" appended, so ID 7 gives "7_3". Icons
            // are spaced 175 units apart starting from x -8.
            clone.GetComponent<UISprite>().spriteName = artifactInfo.ArtifactID.ToString() + "_3";
            clone.transform.FindChild("number").GetComponent<UILabel>().text = "x" + num.ToString();
            this.ArtifactList.Add(artifactInfo, num);
        }
    }

    private void HandleMedal(string value)
    {
        // The medal value is a single integer, not an id#count list, so only one icon is spawned.
        int num = int.Parse(value);
        GameObject clone = UnityEngine.Object.Instantiate(this.medalPrefab) as GameObject;
        clone.transform.SetParent(this.attachment.transform);
        clone.transform.localScale = new Vector3(1f, 1f, 1f);
        clone.transform.localPosition = new Vector3(-30f, -103f, 0f);
        clone.transform.FindChild("number").GetComponent<UILabel>().text = "x" + num.ToString();
        this.MedalNumber = num;
    }
}
