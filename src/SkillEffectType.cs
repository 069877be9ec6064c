public enum SkillEffectType
{
    /// <summary>
    /// Starts at 1, so 0 names no effect, and AddAllHPAmount ends at 6.
    /// </summary>
    Invisible = 1//隐形
    ,
    Regeneration//恢复
    ,
    LargeHeal//治疗
    ,
    DoubleDamage//加倍伤害

    ,
    AddWarriorHPAmount//增加战士血量

    ,
    AddAllHPAmount//全体加血
}
