/// <summary>
/// Four weapon kinds with explicit values 0 to 3.
/// </summary>
public enum WeaponType
{
    Sword = 0,
    Bow = 1,
    Staff = 2,
    Wand = 3
}
