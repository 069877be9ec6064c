/*
 * Holds one daily-login task: its rewards, a target value, its progress and whether the rewards
 * were claimed. ReceivedTask grants each reward once through SettheReward, which routes by reward
 * type to the user, equipment, soul-stone or pet managers, and then saves game data. Only the
 * claimed flag is persisted, through BuildSaveKey and ResolveKey as a bool string.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyloginRewardInfo
{
    public DailyloginRewardInfo(int taskid, string taskkey, List<RewardInfo> therewardlist, double targetvalue, string name)
    {
        TaskID = taskid;
        TaskKey = taskkey;
        TheRewardList = therewardlist;
        TargetValue = targetvalue;
        TaskName = name;
    }
    public int TaskID
    {
        get;
        private set;
    }
    public string TaskKey
    {
        get;
        private set;
    }
    public List<RewardInfo> TheRewardList
    {
        get;
        private set;
    }
    public double TargetValue
    {
        get;
        private set;

    }
    public double CurrentValue
    {
        get;
        private set;
    }
    /// <summary>
    /// Complete once progress reaches the target; for example CurrentValue 7 with TargetValue 7 is
    /// complete, and 6 is not.
    /// </summary>
    public bool IsComplete
    {
        get { return CurrentValue >= TargetValue; }

    }

    public string TaskName
    {
        get;
        private set;
    }
    public bool IsReceived
    {
        get;
        private set;
    }
    /// <summary>
    /// The int is widened to double and replaces the old progress rather than adding to it.
    /// </summary>
    public void SetCurrenValue(int value)
    {
        CurrentValue = value;
    }
    public void ReceivedTask()
    {
        // The flag stops a second grant; it is set only after every reward has been applied and
        // before the save, so the saved data records the claim.
        if (!IsReceived)
        {
            for (int i = 0; i < TheRewardList.Count; i++)
            {
                SettheReward(TheRewardList[i]);
            }
            IsReceived = true;
            ServerDataManager.SharedInstance.SaveGameData();
            MessageBox.SharedInstance.ShowShortMessage("领取成功");
        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("已经领取过了");
        }
    }

    private void SettheReward(RewardInfo thereward)
    {
        switch (thereward.ThisRewardType)
        {
            case RewardType.DIAMOND:
                {
                    User.Me.AddDiamond(thereward.RewardNum);
                    DataAnalysisManager.SharedInstance.OnRewardDiamond(thereward.RewardNum, "七日登陆奖励");
                }
                break;
            case RewardType.EXP:
                {
                    User.Me.AddExp(thereward.RewardNum);
                }
                break;
            case RewardType.GOLD:
                {
                    User.Me.AddGold(thereward.RewardNum);
                    DataAnalysisManager.SharedInstance.OnReward(thereward.RewardNum, "七日登陆奖励");
                }
                break;
            case RewardType.LIFE:
                {
                    User.Me.AddMedal(thereward.RewardNum, true);
                }
                break;
            case RewardType.Equipment:
                {
                    // For equipment RewardNum is not used; the catalog entry is found by RewardID
                    // and the result of its Copy() is added to the user.
                    EquipmentInfo aninfo = EquipmentManager.SharedInstance.AllEquipmentInfo[thereward.RewardID];
                    User.Me.AddNewEquipment(aninfo.Copy());
                }
                break;
            case RewardType.SoulStone:
                {
                    SoulStoneInfo aninfo = SoulStoneManager.SharedInstance.AllSoulStoneList[thereward.RewardID];
                    User.Me.AddSoulStone(thereward.RewardID, thereward.RewardNum);
                }
                break;
            case RewardType.Pet:
                {
                    // Pets are unlocked by RewardID rather than counted, so RewardNum has no
                    // effect for this type.
                    PetInfo theinfo = PetManager.SharedInstance.AllPetInfo[thereward.RewardID];
                    theinfo.SetAvailableImmediately();
                    theinfo.UnlockPet();
                }
                break;

            // Reward types not listed above are skipped without any message.
            default:
                break;
        }
    }
    public void ResetReceived()
    {
        IsReceived = false;
    }

    /// <summary>
    /// The key is just "True" or "False"; ResolveKey reads it back with bool.Parse, which throws on
    /// any other text.
    /// </summary>
    public string BuildSaveKey()
    {
        string Key = string.Empty;
        Key += IsReceived.ToString();
        return Key;
    }
    public void ResolveKey(string key)
    {
        IsReceived = bool.Parse(key);
    }
}
