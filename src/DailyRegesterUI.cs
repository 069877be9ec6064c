/*
 * Renders one day's slot in the daily login panel and handles its claim click. GetRegisterReward
 * stores the reward and writes the day number and amount. It then picks a tiered sprite for gold,
 * diamond and life, or instantiates an item prefab under Rewardbg for equipment, soul stones and
 * artifacts. SetActive makes the slot clickable, and a click runs Receive. Receive switches to the
 * claimed look, asks DailyRegesterManager to grant the reward and disables the collider.
 * SetDisActive applies the same look without granting anything.
 */
using UnityEngine;

public class DailyRegesterUI : MonoBehaviour {

    [SerializeField]
    GameObject DailyRegisterUImanager;
    DailyRegesterInfo TheDailyReward;
    [SerializeField]
    UILabel UInum;
    [SerializeField]
    UILabel UIno;
    [SerializeField]
    UISprite Holiday;
    [SerializeField]
    UISprite Mask;
    [SerializeField]
    UISprite Hook;
    [SerializeField]
    GameObject RewardPic;
    [SerializeField]
    GameObject Rewardbg;
    [SerializeField]
    GameObject BackGround;
    [SerializeField]
    GameObject RewardFrame;

    public GameObject equipbg;
    public GameObject soulstonebg;
    public GameObject artifactbg;
	// Use this for initialization
	void Start () {
        // Registered on the slot's own object, so any click on its collider calls Receive; this is
        // why SetActive and Receive toggle the collider.
        UIEventListener.Get(this.gameObject).onClick += this.Receive;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void InitialUI()
    { 
        
    }
    public void Receive(GameObject therewardbg)
    {
        BackGround.GetComponent<UISprite>().spriteName = "UI_s_1";
        Mask.gameObject.SetActive(true);
        Hook.gameObject.SetActive(true);
        RewardFrame.gameObject.SetActive(false);
        // Uses the reward stored by GetRegisterReward, so that must run first. The manager ignores
        // the call if today's reward was already taken.
        DailyRegesterManager.SharedInstance.GetTodayReward(TheDailyReward);
        // With the collider off, further clicks no longer reach this slot.
        this.GetComponent<Collider>().enabled = false;
    }
    public void GetRegisterReward(DailyRegesterInfo thedailyregisterinfo, int num)
    {
        TheDailyReward = thedailyregisterinfo;
        UIno.text = num.ToString();
        // RewardNum is shown with an "x" prefix for every type, including equipment; for example,
        // 500 gives "x500".
        UInum.text = "x" + thedailyregisterinfo.RewardNum.ToString();

        switch (thedailyregisterinfo.TheRewardType)
        {
            case RewardType.Equipment:
                GetEquipmentReward(thedailyregisterinfo);
                break;
            case RewardType.SoulStone:
                GetSoulStoneReward(thedailyregisterinfo);
                break;
            case RewardType.GOLD:
                GetGoldReward(thedailyregisterinfo);
                break;
            case RewardType.DIAMOND:
                GetDiamondReward(thedailyregisterinfo);
                break;
            case RewardType.LIFE:
                GetLifeReward(thedailyregisterinfo);
                break;
            case RewardType.Artifact:
                GetArtifactReward(thedailyregisterinfo);
                break;
        }
    }

    void GetEquipmentReward(DailyRegesterInfo thedailyregisterinfo)
    {
        GameObject equipbg1 = (GameObject)Instantiate(equipbg);
        equipbg1.gameObject.layer = 5;
        // Setting parent keeps world placement, so local position and scale are reset afterwards
        // to centre the prefab at unit scale in Rewardbg. Each call adds another child.
        equipbg1.transform.parent = Rewardbg.transform;
        equipbg1.transform.localPosition = new Vector3(0, 0, 0);
        equipbg1.transform.localScale = new Vector3(1, 1, 1);
        EquipmentInfo equip = EquipmentManager.SharedInstance.AllEquipmentInfo[thedailyregisterinfo.rewardID];
        equipbg1.GetComponent<getequipment>().getequip(equip);
        equipbg1.GetComponent<getequipment>().UsedforRegister();
    }

    void GetSoulStoneReward(DailyRegesterInfo thedailyregisterinfo)
    {
        GameObject soulstonebg1 = (GameObject)Instantiate(soulstonebg);
        soulstonebg1.gameObject.layer = 5;
        soulstonebg1.transform.parent = Rewardbg.transform;
        soulstonebg1.transform.localPosition = new Vector3(0, 0, 0);
        soulstonebg1.transform.localScale = new Vector3(1, 1, 1);
        SoulStoneInfo soulstone = SoulStoneManager.SharedInstance.AllSoulStoneList[thedailyregisterinfo.rewardID];
        // The soul stone preview is given a count of 1, not the row's RewardNum.
        soulstonebg1.GetComponent<GetSoulstone>().getsoulstone(soulstone, 1);
        soulstonebg1.GetComponent<GetSoulstone>().UsedforRegister();
    }
    void GetArtifactReward(DailyRegesterInfo thedailyregisterinfo)
    {
        GameObject artifactbg1 = (GameObject)Instantiate(artifactbg);
        artifactbg1.gameObject.layer = 5;
        artifactbg1.transform.parent = Rewardbg.transform;
        artifactbg1.transform.localPosition = new Vector3(0, 0, 0);
        artifactbg1.transform.localScale = new Vector3(1, 1, 1);
        ArtifactInfo artifactinfo = ArtifactManager.SharedInstance.ArtifactList[thedailyregisterinfo.rewardID];
        artifactbg1.GetComponent<GetArtifact>().getartifact(artifactinfo);
        artifactbg1.GetComponent<GetArtifact>().UsedforRegister();
    }

    void GetGoldReward(DailyRegesterInfo thedailyregisterinfo)
    {
        // The checks run in order, and the second can override the first: 2000 keeps UI_v_1_3_1,
        // 4000 ends as UI_v_1_2_1 and 6000 ends as UI_v_1_1_1.
        if (thedailyregisterinfo.RewardNum < 30000)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_3_1";
        }
        if (thedailyregisterinfo.RewardNum >= 3000 && thedailyregisterinfo.RewardNum < 5000)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_2_1";
        }
        else if (thedailyregisterinfo.RewardNum >= 5000)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_1_1";
        }


    }
    void GetDiamondReward(DailyRegesterInfo thedailyregisterinfo)
    {
        // Three tiers by amount, under 30, 30 to 49, and 50 or more; for example, 40 gets
        // UI_v_1_2_2.
        if (thedailyregisterinfo.RewardNum < 30)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_3_2";
        }
        if (thedailyregisterinfo.RewardNum >= 30 && thedailyregisterinfo.RewardNum < 50)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_2_2";
        }
        else if (thedailyregisterinfo.RewardNum >= 50)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_1_2";
        }
    }
    void GetLifeReward(DailyRegesterInfo thedailyregisterinfo)
    {
        // Traced: 10 stays UI_v_1_3_3 and 18 gets UI_v_1_2_3. 30 fails the range check and passes
        // the >= 20 branch, so it gets UI_v_1_1_3.
        if (thedailyregisterinfo.RewardNum < 15)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_3_3";
        }
        if (thedailyregisterinfo.RewardNum >= 15 && thedailyregisterinfo.RewardNum < 25)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_2_3";
        }
        else if (thedailyregisterinfo.RewardNum >= 20)
        {
            RewardPic.GetComponent<UISprite>().spriteName = "UI_v_1_1_3";
        }
    }
    /// <summary>
    /// Turns the collider on and sets the UI_s_6 background; Mask, Hook and RewardFrame are left as
    /// they are.
    /// </summary>
    public void SetActive()
    {
        this.GetComponent<Collider>().enabled = true;
        BackGround.GetComponent<UISprite>().spriteName = "UI_s_6";
    }
    /// <summary>
    /// Same visual result as Receive, but it never calls the manager, so nothing is granted.
    /// </summary>
    public void SetDisActive()
    {
        BackGround.GetComponent<UISprite>().spriteName = "UI_s_1";
        Mask.gameObject.SetActive(true);
        Hook.gameObject.SetActive(true);
        RewardFrame.gameObject.SetActive(false);
        this.GetComponent<Collider>().enabled = false;
    }
}
