/// <summary>
/// Four task kinds, valued 0 to 3 in declared order.
/// </summary>
public enum TaskType
{
    GetValue,
    SumUp,
    Trigger,
    Order
}
