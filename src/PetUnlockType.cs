/// <summary>
/// Five pet unlock conditions, valued 0 to 4 in declared order.
/// </summary>
public enum PetUnlockType
{
    Tutorial,
    HeroNum,
    ArriveLevel,
    EndlessModeScore,
    SevenLogin
}
