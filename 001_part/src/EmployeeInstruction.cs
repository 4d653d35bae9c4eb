/// <summary>
/// What a waiter tells a customer group: its order has been taken, or its food has arrived.
/// </summary>
public enum EmployeeInstruction
{
    OrderFood,
    TakeFood,
}
