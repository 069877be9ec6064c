/*
 * Fills one pet reward cell: the head sprite is named from the reward ID, the frame sprite from
 * that pet's grade in PetManager's catalog, and the label shows the count as "x" followed by the
 * number.
 */
using UnityEngine;

public class GetPetReward : MonoBehaviour
{

    [SerializeField]
    private UISprite Frame;
    [SerializeField]
    private UISprite PetHead;
    [SerializeField]
    private UILabel Rewardnum;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetPethead(RewardInfo thereward)
    {
        PetInfo PI = PetManager.SharedInstance.AllPetInfo[thereward.RewardID];
        PetHead.spriteName = "UI_txcw_" + thereward.RewardID.ToString();
        Frame.spriteName = "kuang_" + PI.PetGrade.ToString();
        Rewardnum.text = "x" + thereward.RewardNum.ToString();
    }

}
