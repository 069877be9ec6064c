/*
 * Shows a panel of one or two chest rewards and reports when the player closes it.
 * PresentTheReward first destroys the objects from the previous call, then builds one object per
 * reward under Innerpic and records each in RewardUIList. Diamond, gold and life rewards clone the
 * shared pic template and pass GetCommonReward one of three strings picked by amount tier.
 * Equipment, soul stone and artifact rewards clone their own template and fill it with info looked
 * up by RewardID from a manager's shared instance. The quit button hides the frame and raises
 * SrQuitCloseEvent; RewardUIList must be created in Awake before any call to PresentTheReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowReward : MonoBehaviour {

    public delegate void SRQuitCloseEventHandler(GameObject game);

    public event SRQuitCloseEventHandler SrQuitCloseEvent;

    public GameObject pic;
    public GameObject soulstone;
    public GameObject equip;
    public GameObject Artifact;


    // UI奖励的组件列表
    List<GameObject> RewardUIList;

    [SerializeField]
    GameObject frame;

    [SerializeField]
    GameObject SRQuitbutton;

    [SerializeField]
    GameObject Innerpic;

    // Use this for initialization
    void Awake()
    {
        // 列表初始化
        RewardUIList = new List<GameObject>();
    }

    void Start()
    {
        // The listener passes the clicked button's GameObject on to SRClose, which hands it to
        // event subscribers.
        UIEventListener.Get(SRQuitbutton).onClick += SRClose;
    }



    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// Only counts of one and two build anything; for any other count, the old objects are still
    /// cleared and nothing new is added.
    /// </summary>
    public void PresentTheReward(List<RewardInfo> therewardlist)
    {

        // Cleanup runs before the count checks, so even an empty list leaves the panel with no
        // stale rewards.
        for (int i = 0; i < RewardUIList.Count; i++)
        {
            Destroy(RewardUIList[i]);
        }
        RewardUIList.Clear();

        if (therewardlist.Count == 0)
        {
            Debuger.Log("none reward");
        }
        if (therewardlist.Count == 1)
        {
            PresentOneReward(therewardlist[0]);
        }

        if (therewardlist.Count == 2)
        {
            PresentOneReward(therewardlist[0]);
            PresentOneReward(therewardlist[1]);

            // Two rewards sit side by side, 108 units each side of centre. An EXP reward adds no
            // object, so the pair is only spread when RewardUIList holds two entries.
            if (RewardUIList.Count == 2)
            {
                RewardUIList[0].transform.localPosition = new Vector3(-108, 0, 0);
                RewardUIList[1].transform.localPosition = new Vector3(108, 0, 0);
            }

        }

    }



    /// <summary>
    /// An EXP reward, or a type with no case here, adds nothing to RewardUIList.
    /// </summary>
    void PresentOneReward(RewardInfo thechestreward)
    {
        switch (thechestreward.ThisRewardType)
        {
            case RewardType.DIAMOND:
                PresentDiamond(thechestreward);
                break;
            case RewardType.GOLD:
                PresentGold(thechestreward);
                break;
            case RewardType.LIFE:
                PresentLife(thechestreward);
                break;
            case RewardType.EXP:
                PresentExp();
                break;
            case RewardType.Equipment:
                PresentEquipment(thechestreward);
                break;
            case RewardType.SoulStone:
                PresentSoulStone(thechestreward);
                break;
            case RewardType.Artifact:
                PresentArtifact(thechestreward);
                break;
        }
    }

    public void SRClose(GameObject game)
    {
        frame.gameObject.SetActive(false);

        // The event is null when nobody has subscribed, so it is raised only after this check.
        if (SrQuitCloseEvent != null)
        {
            SrQuitCloseEvent(game);
        }
    }


    void PresentDiamond(RewardInfo thechestreward)
    {
        GameObject diamond = Instantiate(pic);
        // Enabled explicitly so the clone shows even if the template object is inactive.
        diamond.gameObject.SetActive(true);
        // Three tiers by amount: below 30, 30 to 49, and 50 or more. For example, 40 diamonds
        // fails the first test and passes the second, so the middle string is used.
        if (thechestreward.RewardNum < 30)
        {
            diamond.GetComponent<GetCommonReward>().GetReward("UI_v_1_3_2", thechestreward.RewardNum);
        }
        if (thechestreward.RewardNum >= 30 && thechestreward.RewardNum < 50)
        {
            diamond.GetComponent<GetCommonReward>().GetReward("UI_v_1_2_2", thechestreward.RewardNum);
        }
        if (thechestreward.RewardNum >= 50)
        {
            diamond.GetComponent<GetCommonReward>().GetReward("UI_v_1_1_2", thechestreward.RewardNum);
        }

        // Parenting keeps the world transform, so local scale and position are reset afterwards to
        // sit at Innerpic's centre at natural size.
        diamond.transform.parent = Innerpic.transform;
        diamond.transform.localScale = new Vector3(1f, 1f, 1f);
        diamond.transform.localPosition = new Vector3(0, 0, 0);
        RewardUIList.Add(diamond);

    }


    void PresentGold(RewardInfo thechestreward)
    {
        GameObject gold = Instantiate(pic);
        gold.gameObject.SetActive(true);
        // Gold tiers are below 3000, 3000 to 4999, and 5000 or more. For example, 5000 gold skips
        // the first two tests and takes the last string.
        if (thechestreward.RewardNum < 3000)
        {
            gold.GetComponent<GetCommonReward>().GetReward("UI_v_1_3_1", thechestreward.RewardNum);
        }
        if (thechestreward.RewardNum >= 3000 && thechestreward.RewardNum < 5000)
        {
            gold.GetComponent<GetCommonReward>().GetReward("UI_v_1_2_1", thechestreward.RewardNum);
        }
        if (thechestreward.RewardNum >= 5000)
        {
            gold.GetComponent<GetCommonReward>().GetReward("UI_v_1_1_1", thechestreward.RewardNum);
        }
        gold.transform.parent = Innerpic.transform;
        gold.transform.localScale = new Vector3(1f, 1f, 1f);
        gold.transform.localPosition = new Vector3(0, 0, 0);
        RewardUIList.Add(gold);

    }
    void PresentLife(RewardInfo thechestreward)
    {
        GameObject life = Instantiate(pic);
        life.gameObject.SetActive(true);
        // Life tiers are below 15, 15 to 29, and 30 or more. For example, 15 lives falls in the
        // middle tier.
        if (thechestreward.RewardNum < 15)
        {
            life.GetComponent<GetCommonReward>().GetReward("UI_v_1_3_3", thechestreward.RewardNum);
        }
        if (thechestreward.RewardNum >= 15 && thechestreward.RewardNum < 30)
        {
            life.GetComponent<GetCommonReward>().GetReward("UI_v_1_2_3", thechestreward.RewardNum);
        }
        if (thechestreward.RewardNum >= 30)
        {
            life.GetComponent<GetCommonReward>().GetReward("UI_v_1_1_3", thechestreward.RewardNum);
        }
        life.transform.parent = Innerpic.transform;
        life.transform.localScale = new Vector3(1f, 1f, 1f);
        life.transform.localPosition = new Vector3(0, 0, 0);
        RewardUIList.Add(life);



    }
    void PresentExp()
    {

    }
    void PresentEquipment(RewardInfo thechestreward)
    {
        GameObject equipMent = Instantiate(equip);
        // The reward's RewardID indexes the equipment manager's full collection, and the resulting
        // info drives how the cloned item is drawn.
        EquipmentInfo newEquipMentInfo = EquipmentManager.SharedInstance.AllEquipmentInfo[thechestreward.RewardID];
        equipMent.GetComponent<getequipment>().getequip(newEquipMentInfo);
        equipMent.transform.parent = Innerpic.transform;
        // These item rewards sit 20 units above centre when alone; in a pair, PresentTheReward
        // overwrites the position with y set to 0.
        equipMent.transform.localPosition = new Vector3(0, 20, 0);
        equipMent.transform.localScale = new Vector3(1f, 1f, 1f);
        RewardUIList.Add(equipMent);
    }
    void PresentSoulStone(RewardInfo thechestreward)
    {
        GameObject SoulStoneObj = Instantiate(soulstone);
        SoulStoneInfo newSoulStoneInfo = SoulStoneManager.SharedInstance.AllSoulStoneList[thechestreward.RewardID];
        // Unlike equipment and artifacts, the soul stone view also receives the reward amount.
        SoulStoneObj.GetComponent<GetSoulstone>().getsoulstone(newSoulStoneInfo, thechestreward.RewardNum);
        SoulStoneObj.transform.parent = Innerpic.transform;
        SoulStoneObj.transform.localPosition = new Vector3(0, 20, 0);
        SoulStoneObj.transform.localScale = new Vector3(1f, 1f, 1f);
        RewardUIList.Add(SoulStoneObj);
    }
    void PresentArtifact(RewardInfo thechestreward)
    {
        GameObject ArtifactObj = Instantiate(Artifact);
        ArtifactInfo newartifact = ArtifactManager.SharedInstance.ArtifactList[thechestreward.RewardID];
        ArtifactObj.GetComponent<GetArtifact>().getartifact(newartifact);
        ArtifactObj.transform.parent = Innerpic.transform;
        ArtifactObj.transform.localPosition = new Vector3(0, 20, 0);
        ArtifactObj.transform.localScale = new Vector3(1f, 1f, 1f);
        RewardUIList.Add(ArtifactObj);
    }
}
