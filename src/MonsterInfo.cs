using UnityEngine;

/// <summary>
/// Stats for one monster. All setters are private, so values are fixed once constructed.
/// </summary>
public class MonsterInfo
{
    /// <summary>
    /// Arguments are positional, and fightpower precedes treasurerate, the reverse of their column
    /// order in the monster table. Swapping them compiles silently because both are double.
    /// </summary>
    public MonsterInfo(int monsterID, string monsterName, double hpbase, double hpdelta,double damagebase,double damagedelta,
        double atkinterval,double fightpower,double treasurerate,double monsterscore,float monsterskillvalue,float hptotriggerskill)
    {
        MonsterID = monsterID;
        MonsterName = monsterName;
        HPBase = hpbase;
        HPDelta = hpdelta;
        DamageBase = damagebase;
        DamageDelta = damagedelta;
        AtkInterval = atkinterval;
        FightPower = fightpower;
        TreasureRate = treasurerate;
	    MonsterScore = monsterscore;
	    // The two skill values are float while the other stats are double, matching the parser
	    // calls that supply them.
	    MonsterSkillValue = monsterskillvalue;
	    HPtoTriggerSkill = hptotriggerskill;
    }
    /// <summary>
    /// monster 的id
    /// </summary>
    public int MonsterID { get; private set; }
    /// <summary>
    /// 怪物的名称
    /// </summary>
    public string MonsterName { get; private set; }
    /// <summary>
    /// 怪物的类型
    /// </summary>
    public MonsterType MonsterType { get; private set; }
    /// <summary>
    /// 基础的血量 
    /// </summary>
    public double HPBase { get; private set; }
    /// <summary>
    /// 血量修正
    /// </summary>
    public double HPDelta { get; private set; }
    /// <summary>
    /// 基础伤害
    /// </summary>
    public double DamageBase { get; private set; }
    /// <summary>
    /// 伤害修正
    /// </summary>
    public double DamageDelta { get; private set; }
    /// <summary>
    /// 攻击间隔
    /// </summary>
    public double AtkInterval { get; private set; }
    /// <summary>
    /// 怪物的战斗力
    /// </summary>
    public double FightPower { get; private set; }
    /// <summary>
    /// 怪物的宝箱掉落的概率
    /// </summary>
    public double TreasureRate { get; private set; }
    /// <summary>
    /// 怪物的经验,在角色获得经验的时候会用到这个经验，用来获取角色升级的比例
    /// 升级的时候会用到来计算
    /// </summary>
    public double MonsterExp { get; private set; }
    /// <summary>
    /// 怪物阵亡之后的分数
    /// </summary>
    public double MonsterScore { get; private set; }

    /// <summary>
    /// 怪物技能发动对应的召唤分身值
    /// </summary>
    public float MonsterSkillValue { get; private set; }

    /// <summary>
    /// 怪物受到攻击，血量扣除的比例，用来触发怪物技能
    /// </summary>
    public float HPtoTriggerSkill { get; private set; }
}
