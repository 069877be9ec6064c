/// <summary>
/// Seven contest grades, aknight through gknight, valued 0 to 6 in order.
/// </summary>
public enum ContestGrade
{
    aknight,
    bknight,
    cknight,
    dknight,
    eknight,
    fknight,
    gknight
}
