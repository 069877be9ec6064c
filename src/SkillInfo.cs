/*
 * Holds one skill's table data and derives its level, effect value and cooldown from the owning
 * hero's current level, so those values change as the hero levels up.
 */
using UnityEngine;

public class SkillInfo
{
    public SkillInfo(int skillID, string skillname,  int ownerID, string skillintro, SkillType skilltype,
        double skillbaseCD, double skilldeltaCD, double skillbasevalue, double skilldeltavalue, int isawakeskill, string deltaType)
    {
        SkillID = skillID;
        SkillName = skillname;
        SkillIntro = skillintro;
        OwnerID = ownerID;
        // HeroManager must already hold the owner's info, since SkillLevel reads Owner on every
        // use.
        Owner = HeroManager.SharedInstance.GetHeroInfoByID(ownerID);
        SkillType = skilltype;
        SkillBaseValue = skillbasevalue;
        SkillDeltaValue = skilldeltavalue;
        SkillBaseCD = skillbaseCD;
        SkillDeltaCD = skilldeltaCD;
        IsAwakeSkill = (isawakeskill == 1);
        SkillDeltaType = deltaType;

        // Registers this skill with its owner hero in HeroManager.AllHeroInfo as soon as it is
        // built.
        SetOwnerInfo();
    }

    public int SkillID { get; private set; }
    public string SkillName { get; private set; }
    public string SkillIntro { get; private set; }
    public int OwnerID { get; private set; }
    public HeroInfo Owner { get; private set; }
    public int SkillLevel
    {
        // Integer division gives one skill level per five hero levels, e.g. hero level 12 gives
        // 12/5 + 1 = 3.
        get { return Owner.HeroLevel/5 + 1; }
    }
    public SkillType SkillType { get; private set; }
    public double SkillBaseValue { get; private set; }
    public double SkillDeltaValue { get; private set; }
    public double SkillCurrentValue
    {
        // Grows linearly from level 1, e.g. base 10 and delta 2 at level 3 give 10 + 2*2 = 14.
        get { return SkillBaseValue + (SkillLevel-1)*SkillDeltaValue; }
    }
    public double SkillBaseCD { get; private set; }
    public double SkillDeltaCD { get; private set; }
    public double SkillCurrentCD
    {
        // Shrinks linearly, e.g. base 8 and delta 0.5 at level 3 give 8 - 2*0.5 = 7.
        get { return SkillBaseCD - (SkillLevel-1)*SkillDeltaCD; }
    }
    public int UnlockLevel { get; private set; }
    public bool IsUnlocked { get; private set; }
    public bool IsAwakeSkill { get; private set; }
    public string SkillDeltaType { get; private set; }

    public void SetOwnerInfo()
    {
        HeroManager.SharedInstance.AllHeroInfo[OwnerID].SetNormalSkill(this);
    }
}
