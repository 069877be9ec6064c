/// <summary>
/// Three monster kinds: Normal is 0, Fly 1 and Shoot 2.
/// </summary>
public enum MonsterType
{
    Normal, Fly,Shoot
}
