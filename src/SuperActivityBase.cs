/*
 * Holds one activity task's progress (target, current value and received flag) and credits rewards
 * to the player. A task is complete once CurrentValue reaches TargetValue. Callers move it forward
 * by setting or incrementing CurrentValue. GiveReward dispatches on the reward type to private
 * helpers that credit User.Me, and gold and diamond payouts are also logged to
 * DataAnalysisManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperActivityBase : MonoBehaviour
{
    public int ID { get; protected set; }

    public double TargetValue { get; protected set; }
    public List<RewardInfo> RewardList { get; protected set; }

    public double CurrentValue { get; protected set; }

    public bool IsComplete
    {
        get
        {
            // The comparison is inclusive: with TargetValue 3, a CurrentValue of 3 already counts
            // as complete.
            return (CurrentValue >= TargetValue);
        }
    }

    public bool IsReceived { get; protected set; }
    public void SetCurrentValue(double value)
    {
        CurrentValue = value;
    }

    public void AddCurrentValue()
    {
        CurrentValue += 1;
    }

    public void GiveReward(RewardInfo thereward)
    {
        // Pet and Null rewards, and any type without a case, pass through with no effect.
        switch (thereward.ThisRewardType)
        {
            case RewardType.GOLD:
                GiveGold(thereward.RewardNum);
                break;

            case RewardType.DIAMOND:
                GiveDiamond(thereward.RewardNum);
                break;

            case RewardType.LIFE:
                GiveLife(thereward.RewardNum);
                break;

            case RewardType.Equipment:
                // Only RewardID is used for equipment, so RewardNum is ignored and one item is
                // added.
                GiveEquip(thereward.RewardID);
                break;

            case RewardType.SoulStone:
                GiveSoulStone(thereward.RewardID, thereward.RewardNum);
                break;

            case RewardType.Artifact:
                GiveArtifact(thereward.RewardID, thereward.RewardNum);
                break;

            case RewardType.Null:
                break;
        }
    }

    private void GiveGold(int num)
    {
        User.Me.AddGold(num);
        DataAnalysisManager.SharedInstance.OnReward(num, "活动奖励");
    }

    private void GiveDiamond(int num)
    {
        User.Me.AddDiamond(num);
        DataAnalysisManager.SharedInstance.OnRewardDiamond(num, "活动奖励");
    }

    private void GiveLife(int num)
    {
        User.Me.AddMedal(num, true);
    }

    private void GiveEquip(int ID)
    {
        EquipmentInfo info = EquipmentManager.SharedInstance.AllEquipmentInfo[ID];
       
        User.Me.AddNewEquipment(info.Copy());
    }

    private void GiveSoulStone(int ID, int Num)
    {
        User.Me.AddSoulStone(ID, Num);    
    }

    private void GiveArtifact(int ID, int Num)
    {
        // Artifact pieces go onto the shared ArtifactList entry rather than through User.Me.
        ArtifactInfo info= ArtifactManager.SharedInstance.ArtifactList[ID];
        info.AddPieces(Num);
    }
}
