/// <summary>
/// Equipment grades from D at 0 up to S at 4, so numeric comparison ranks S highest.
/// </summary>
public enum EquipmentGrade
{
    D,
    C,
    B,
    A,
    S
}
