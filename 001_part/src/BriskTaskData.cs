/// <summary>
/// One daily activity task (Resources/Data/BriskTask.json): it may be done MaxNum times a day,
/// each time worth BriskNum activity points; FastMoney is the price of completing it at once and
/// Instruction the hint shown over it.
/// </summary>
public class BriskTaskData
{
    public int Id;
    public string Name;
    public int MaxNum;
    public int BriskNum;
    public int FastMoney;
    public string Instruction;
}
