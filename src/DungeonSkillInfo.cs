/// <summary>
/// Holds one dungeon skill's table row. The constructor copies the ID, name, both intro texts,
/// SkillCD, SkillLastTime and SkillValue, and every property has a private setter, so outside code
/// can only read them. DungeonSkillManager builds these while loading its table.
/// </summary>
public class DungeonSkillInfo
{
    public DungeonSkillInfo(int skillID, string skillName, string skillIntro, string skillEffectIntro,
        double skillCD, double skillLastTime, double skillValue)
    {
        SkillID = skillID;
        SkillName = skillName;
        SkillIntro = skillIntro;
        SkillEffectIntro = skillEffectIntro;
        SkillCD = skillCD;
        SkillLastTime = skillLastTime;
        SkillValue = skillValue;
    }

    public int SkillID { get; private set; }

    public string SkillName { get; private set; }

    public string SkillIntro { get; private set; }

    public string SkillEffectIntro { get; private set; }

    public double SkillCD { get; private set; }

    public double SkillLastTime { get; private set; }

    public double SkillValue { get; private set; }

    public DungeonMonsterInfo SkillOwner { get; private set; }//技能所有者
}
