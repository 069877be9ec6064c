/*
 * Draws one activity task row: a title, a line of reward icons and a claim button whose sprite and
 * clickability follow the task's complete and received state. The icons are built only on the
 * first refresh. ShowReward instantiates a prefab per reward type through the Show* helpers,
 * parents it under RewardBg and places it by index. The parameterless RefreshUI reads
 * ActivityManager's daily-login list by ActivityID, while the overload takes any
 * SuperActivityBase. A click on the claim button calls the virtual AddEvent, which subclasses
 * override to claim from another manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleActivityUI : MonoBehaviour
{
    [SerializeField]
    private GameObject ReceiveButton;

    [SerializeField]
    private GameObject GetButton;

    [SerializeField]
    private GameObject RewardBg;

    /// <summary>
    /// Icons created for this row. Both RefreshUI overloads call ShowReward only while this list is
    /// empty, so icons are never rebuilt.
    /// </summary>
    protected List<GameObject> Rewardlist;

    /// <summary>
    /// One-based, because SetRewardID stores the zero-based index plus one. List lookups subtract
    /// one, and claim calls pass the value as is.
    /// </summary>
    public int ActivityID { get; private set; }

    [SerializeField]
    private UILabel Title;

    public GameObject ActivitySoulStone;

    public GameObject ActivityEquipment;

    public GameObject ActivityDiamond;

    public GameObject ActivityPet;

    public GameObject ActivityArtifact;

    void Awake()
    {
        Rewardlist = new List<GameObject>();
        // Each click on GetButton runs AddEvent, which passes ActivityID to the claim method of
        // whichever class handles this row.
        UIEventListener.Get(GetButton).onClick += (game) => { AddEvent(); };
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public virtual void RefreshUI()
    {
        // SetRewardID must have been called first. With the default ActivityID of 0, the index
        // here is -1 and the list access throws.
        DailyloginRewardInfo info = ActivityManager.SharedInstance.DailyloginActivity[ActivityID-1];
        if (Rewardlist.Count == 0)
        {
            for (int i = 0; i < info.TheRewardList.Count; i++)
            {
                ShowReward(info.TheRewardList[i], i);
            }
        }


        // The received look is only ever switched on here. A false IsReceived leaves both buttons
        // as they already are.
        if (info.IsReceived)
        {
            GetButton.gameObject.SetActive(false);
            ReceiveButton.gameObject.SetActive(true);
        }
        // Complete tasks get sprite UI_a_7 and an enabled collider, so clicks reach the button.
        // Incomplete ones get UI_a_7_2 and a disabled collider, which blocks clicks. normalSprite
        // is set as well because UIButton restores it when it returns to its normal state.
        GetButton.GetComponent<UISprite>().spriteName = info.IsComplete ? "UI_a_7" : "UI_a_7_2";
        GetButton.GetComponent<UIButton>().normalSprite= info.IsComplete ? "UI_a_7" : "UI_a_7_2";
        GetButton.GetComponent<BoxCollider>().enabled = info.IsComplete;

        Title.text = info.TaskName;
    }

    /// <summary>
    /// Works like the parameterless refresh but is fed by any SuperActivityBase. It does not touch
    /// the title, which callers set through SetTitle.
    /// </summary>
    public virtual void RefreshUI(SuperActivityBase superbase)
    {
        if (Rewardlist.Count == 0)
        {
            for (int i = 0; i < superbase.RewardList.Count;i++)
            {
                ShowReward(superbase.RewardList[i],i);
            }
        }

        if (superbase.IsReceived)
        {
            GetButton.gameObject.SetActive(false);
            ReceiveButton.gameObject.SetActive(true);
        }
        GetButton.GetComponent<UISprite>().spriteName = superbase.IsComplete ? "UI_a_7" : "UI_a_7_2";
        GetButton.GetComponent<UIButton>().normalSprite = superbase.IsComplete ? "UI_a_7" : "UI_a_7_2";
        GetButton.GetComponent<BoxCollider>().enabled = superbase.IsComplete;
    }

    public void SetTitle(string thetitile)
    {
        Title.text = thetitile;
    }

    public void SetRewardID(int id)
    {
        // Converts a zero-based list index to the one-based ActivityID, so index 0 becomes 1.
        ActivityID = id + 1;
    }
    /// <summary>
    /// i is the reward's position in its list and sets x = -318 + 145 * i: index 0 sits at -318, 1
    /// at -173 and 2 at -28, all at y -12. RewardType.Null has no case, so it creates no icon, yet
    /// its index still takes up a slot.
    /// </summary>
    public void ShowReward(RewardInfo thereward, int i)
    {
        switch (thereward.ThisRewardType)
        {
            case RewardType.DIAMOND:
                GameObject diamond = ShowDiamond(thereward);
                diamond.transform.parent = RewardBg.transform;
                diamond.transform.localScale = new Vector3(1, 1, 1);
                diamond.transform.localPosition = new Vector3(-318 + 145 * i,-12, 0);
                Rewardlist.Add(diamond);
                break;

            // Gold and life rewards reuse the diamond prefab. RewardDiamondGet receives the whole
            // RewardInfo, including its type, together with the amount.
            case RewardType.GOLD:
                diamond = ShowDiamond(thereward);
                diamond.transform.parent = RewardBg.transform;
                diamond.transform.localScale = new Vector3(1, 1, 1);
                diamond.transform.localPosition = new Vector3(-318 + 145 * i, -12, 0);
                Rewardlist.Add(diamond);
                break;

            case RewardType.LIFE:
                diamond = ShowDiamond(thereward);
                diamond.transform.parent = RewardBg.transform;
                diamond.transform.localScale = new Vector3(1, 1, 1);
                diamond.transform.localPosition = new Vector3(-318 + 145 * i, -12, 0);
                Rewardlist.Add(diamond);
                break;

            case RewardType.Equipment:
                GameObject equip = ShowEquipment(thereward);
                equip.transform.parent = RewardBg.transform;
                equip.transform.localScale = new Vector3(1, 1, 1);
                equip.transform.localPosition = new Vector3(-318 + 145 * i, -12, 0);
                Rewardlist.Add(equip);
                break;

            case RewardType.SoulStone:
                GameObject soulstone = ShowSoulStone(thereward);
                soulstone.transform.parent = RewardBg.transform;
                soulstone.transform.localScale = new Vector3(1, 1, 1);
                soulstone.transform.localPosition = new Vector3(-318 + 145 * i, -12, 0);
                Rewardlist.Add(soulstone);
                break;

            case RewardType.Pet:
                GameObject Pet = ShowPet(thereward);
                Pet.transform.parent = RewardBg.transform;
                Pet.transform.localScale = new Vector3(1, 1, 1);
                Pet.transform.localPosition = new Vector3(-318 + 145 * i, -12, 0);
                Rewardlist.Add(Pet);
                break;

            case RewardType.Artifact:
                GameObject Artifact = ShowArtifact(thereward);
                Artifact.transform.parent = RewardBg.transform;
                Artifact.transform.localScale = new Vector3(1, 1, 1);
                Artifact.transform.localPosition = new Vector3(-318 + 145 * i, -12, 0);
                Rewardlist.Add(Artifact);
                break;
        }
    }
    public virtual void AddEvent()
    {
        ActivityManager.SharedInstance.GetDailyReward(ActivityID);
    }

    public GameObject ShowDiamond(RewardInfo thereward)
    {
        GameObject newg = Instantiate(ActivityDiamond) as GameObject;
        newg.GetComponent<RewardDiamondGet>().GetRewardNum(thereward, thereward.RewardNum);

        return newg;
    }

    public GameObject ShowEquipment(RewardInfo thereward)
    {
        GameObject newg = Instantiate(ActivityEquipment) as GameObject;
        // Equipment is looked up in AllEquipmentInfo by RewardID as it stands.
        EquipmentInfo info = EquipmentManager.SharedInstance.AllEquipmentInfo[thereward.RewardID];

        newg.GetComponent<RewardEquipmentGet>().GetEquipment(info, thereward.RewardNum);
        return newg;
    }

    public GameObject ShowSoulStone(RewardInfo thereward)
    {
        GameObject newg = Instantiate(ActivitySoulStone) as GameObject;
        // Soul stones are looked up by RewardID + 1, unlike equipment and artifacts, which use
        // RewardID unchanged.
        SoulStoneInfo info = SoulStoneManager.SharedInstance.AllSoulStoneList[thereward.RewardID+1];
        newg.GetComponent<RewardSoulStoneGet>().GetSoulStone(info, thereward.RewardNum);
        return newg;
    }

    public GameObject ShowPet(RewardInfo thereward)
    {
        GameObject newg = Instantiate(ActivityPet) as GameObject;
        // Pets skip any manager lookup and hand the whole RewardInfo to GetPethead.
        newg.GetComponent<GetPetReward>().GetPethead(thereward);
        return newg;
    }

    public GameObject ShowArtifact(RewardInfo thereward)
    {
        GameObject newg = Instantiate(ActivityArtifact) as GameObject;
        ArtifactInfo info = ArtifactManager.SharedInstance.ArtifactList[thereward.RewardID];

        newg.GetComponent<RewardArtifactGet>().GetRewardNum(info, thereward.RewardNum);
        return newg;
    }
}
