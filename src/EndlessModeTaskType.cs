/// <summary>
/// Five endless-mode task kinds with explicit values 0 through 4.
/// </summary>
public enum EndlessModeTaskType
{
    Gold = 0,
    GoldChest = 1,
    NoHurt = 2,
    NoDrop = 3,
    DoubleJump = 4
}
