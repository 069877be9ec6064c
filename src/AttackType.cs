/// <summary>
/// Two attack kinds, numbered from 1, so Melee is 1 and Ranged is 2.
/// </summary>
public enum AttackType
{
    Melee =1,
    Ranged
}
