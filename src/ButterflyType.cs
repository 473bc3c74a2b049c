/// <summary>
/// Three butterfly kinds, numbered 0 to 2 in declared order.
/// </summary>
public enum ButterflyType
{
    First,
    Second,
    Third
}
