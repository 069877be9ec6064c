    /// <summary>
    /// Four skill kinds numbered from 1, so DirectAutoSkill is 4.
    /// </summary>
    public enum SkillType
    {
        ActiveSkill = 1, PassiveSkill, AutoSkill, DirectAutoSkill
    }
