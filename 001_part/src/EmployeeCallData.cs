/// <summary>
/// One row of the recruitment table (Resources/Data/EmployeeCall.json), keyed by ECallType:
/// Money is what one recruitment of that kind costs, [money item ID, amount].
/// </summary>
public class EmployeeCallData
{
    public int ID;
    public int[] Money;

    public EMoney GetMoneyType()
    {
        return (EMoney)Money[0];
    }

    public int GetMoney()
    {
        return Money[1];
    }
}
