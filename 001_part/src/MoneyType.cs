/*
 * Maps each of five EMoney kinds to a sprite name in the static moneyTypeDic.
 */
using System.Collections.Generic;

public class MoneyType
{
    public MoneyType moneyType;
    static public Dictionary<EMoney, string> moneyTypeDic;
    public MoneyType()
    {
        // Each construction replaces the shared dictionary with a fresh copy.
        moneyTypeDic = new Dictionary<EMoney, string>();
        moneyTypeDic.Add(EMoney.Gold, "gy_00002");
        moneyTypeDic.Add(EMoney.RMB, "gy_00003");
        moneyTypeDic.Add(EMoney.MeiShiJiJin, "gy_00137");
        moneyTypeDic.Add(EMoney.Wood, "gy_00006");
        moneyTypeDic.Add(EMoney.Stone, "gy_00007");
    }

    /// <summary>
    /// An instance method that caches in an instance field, so it needs an existing object and
    /// returns a different inner object for each caller instance.
    /// </summary>
    public MoneyType GetSingleton()
    {
        if (moneyType == null)
        {
            moneyType = new MoneyType();
        }
        return moneyType;
    }
}
