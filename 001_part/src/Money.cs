/// <summary>
/// Pairs a currency kind with an amount and a display name, chosen by matching the raw int against
/// each EMoney value's hash code, which for an enum is its underlying number. A code that matches
/// none of Gold, RMB, MeiShiJiJin, Stone or Wood leaves MoneyType at its default and MoneyTypeName
/// null, but still stores the value. All three properties can be set only inside the constructor.
/// </summary>
public class Money
{
    public Money(int moneyType, int value)
    {
        if (moneyType == EMoney.Gold.GetHashCode())
        {
            this.MoneyType = EMoney.Gold;
            this.MoneyTypeName = "金币";
        }
        else if (moneyType == EMoney.RMB.GetHashCode())
        {
            this.MoneyType = EMoney.RMB;
            this.MoneyTypeName = "舌尖币";
        }
        else if (moneyType == EMoney.MeiShiJiJin.GetHashCode())
        {
            this.MoneyType = EMoney.MeiShiJiJin;
            this.MoneyTypeName = "美食基金";
        }
        else if (moneyType == EMoney.Stone.GetHashCode())
        {
            this.MoneyType = EMoney.Stone;
            this.MoneyTypeName = "石材";
        }
        else if(moneyType == EMoney.Wood.GetHashCode())
        {
            this.MoneyType = EMoney.Wood;
            this.MoneyTypeName = "木料";
        }
        this.MoneyValue = value;
    }
    /// <summary>
    /// 货币类型
    /// </summary>
    public EMoney MoneyType
    {
        get;
        private set;
    }
    /// <summary>
    /// 货币数量
    /// </summary>
    public int MoneyValue
    {
        get;
        private set;
    }
    public string MoneyTypeName
    {
        get;
        private set;
    }
}
