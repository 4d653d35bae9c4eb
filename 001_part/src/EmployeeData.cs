/// <summary>
/// One row of the staff table (Resources/Data/Employee.json), keyed by the employee item's
/// AttributeId. SexId is 1 for male, 2 for female; Hope is the EEmployeeProfession the employee
/// wishes for; ModelId 1 draws the special model. The [base, per level] pairs give the pay and the
/// stat caps at a level: base + per level * (level - 1). FosterItem is [item ID, count],
/// FosterMoney and LoyalMoney are [money item ID, amount]: what one training and one loyalty boost
/// cost.
/// </summary>
public class EmployeeData
{
    private static readonly string[] HopeNames = { "无", "厨师", "服务员", "收银员", "迎宾员" };

    public int ID;
    public int Star;
    public int SexId;
    public int ModelId;
    public float MoveSpeed;
    public int PowerMax;
    public int Hope;
    public string Speciality;
    public string Back;
    public int[] Pay;
    public int[] CookMax;
    public int[] DevelopMax;
    public int[] CharmMax;
    public int[] SpeedMax;
    public int[] FosterItem;
    public int[] FosterMoney;
    public int[] LoyalMoney;

    public ESex Sex
    {
        get { return SexId == 1 ? ESex.Male : ESex.Female; }
    }

    public int GetPay(int InLevel)
    {
        return AtLevel(Pay, InLevel);
    }

    public int GetCook(int InLevel)
    {
        return AtLevel(CookMax, InLevel);
    }

    public int GetDevelop(int InLevel)
    {
        return AtLevel(DevelopMax, InLevel);
    }

    public int GetCharm(int InLevel)
    {
        return AtLevel(CharmMax, InLevel);
    }

    public int GetSpeed(int InLevel)
    {
        return AtLevel(SpeedMax, InLevel);
    }

    /// <summary>
    /// The name of the profession the employee wishes for.
    /// </summary>
    public string GetHope()
    {
        return Hope >= 0 && Hope < HopeNames.Length ? HopeNames[Hope] : HopeNames[0];
    }

    public int GetFosterItemId()
    {
        return FosterItem[0];
    }

    public int GetFosterItemCount()
    {
        return FosterItem[1];
    }

    public EMoney GetFosterMoneyType()
    {
        return (EMoney)FosterMoney[0];
    }

    public int GetFosterMoney()
    {
        return FosterMoney[1];
    }

    public EMoney GetLoyalMoneyType()
    {
        return (EMoney)LoyalMoney[0];
    }

    public int GetLoyalMoney()
    {
        return LoyalMoney[1];
    }

    /// <summary>
    /// base + per level * (level - 1); a level below 1 counts as 1.
    /// </summary>
    private static int AtLevel(int[] InBaseAndStep, int InLevel)
    {
        int level = InLevel < 1 ? 1 : InLevel;
        return InBaseAndStep[0] + InBaseAndStep[1] * (level - 1);
    }
}
