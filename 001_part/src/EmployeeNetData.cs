/*
 * Holds one employee's integer fields twice, in a primary array and a clone array, both indexed by
 * EEmployee values, plus a display name and a sort key. A normal SetIntInfo writes both arrays,
 * while a clone write touches only the clone, so the clone can carry a temporary value until the
 * next normal write. SetSortBasis must run before sorting, because it loads the name and config
 * data through the item table and builds the number CompareTo orders by, largest first.
 */
using UnityEngine;

public class EmployeeNetData : System.IComparable<EmployeeNetData>
{
	/// <summary>
	/// 员工数据
	/// </summary>
	/// 1 员工ID  
	/// 2 等级
	/// 3 上限
	/// 4 满足度
	/// 5 翻牌次数
	/// 6 翻牌标记
	/// 7 值钱时间
	/// 8 补贴次数
	/// 9 加速价格
	/// 10 加速时间
	/// 11 服装
    /// 12 是否上菜中
    /// 13 上次上菜时间
    /// 
	private int[] m_employee;
	private int[] m_employeeClone;
	
	private string m_employeeName;
	
	private int m_sortBasis;

    public EmployeeData m_employeeData;
	
	public EmployeeNetData ()
	{
		m_employee = new int[EEmployee.max.GetHashCode ()];
		m_employeeClone = new int[EEmployee.max.GetHashCode ()];
		
		m_employeeName = string.Empty;
		
		m_sortBasis = 0;

		m_employeeData = null;
	}
	/// <summary>
	/// Copies the other object's primary values into both arrays of this one, for every field from
	/// RoleID up to max, overwriting any clone-only value.
	/// </summary>
	public void SetDataByServer(EmployeeNetData tempData)
	{
		for (EEmployee i = EEmployee.RoleID; i<EEmployee.max;i++) {
			SetIntInfo(i,tempData.GetIntInfo(i,false),false);
		}
	}
	/// <summary>
	/// Gets the int info.
	/// </summary>
	/// <returns>The int info.</returns>
	/// <param name="eInfo">E info.</param>
	public int GetIntInfo (EEmployee eInfo, bool isClone = false)
	{
		if (isClone) {
			return m_employeeClone [eInfo.GetHashCode ()];
		} else {
			return m_employee [eInfo.GetHashCode ()];
		}
	}

	public string GetName ()
	{
		return m_employeeName;
	}
	/// <summary>
	/// Sets the int info.
	/// </summary>
	/// <param name="eInfo">E info.</param>
	/// <param name="value">Value.</param>
	public void SetIntInfo (EEmployee eInfo, int value, bool isClone = false)
	{
		if (isClone) {
			m_employeeClone [eInfo.GetHashCode ()] = value;
		} else {
			m_employee [eInfo.GetHashCode ()] = value;
			m_employeeClone [eInfo.GetHashCode ()] = value;
		}
	}

	public void SetName (string value)
	{
		m_employeeName = value;
	}
	/// <summary>
	/// 计算出排序的依据，用于列表排序
	/// m_sortBasis = 新标记 * 1000万 + 未拥有 * 100万 + 星级 * 10万 + 等级 * 1000;
	/// </summary>
	public void SetSortBasis()
	{
		ItemData tempData = ItemDataManager.GetSinglenton ().GetData (GetIntInfo (EEmployee.EmployeeID));
		// With no item row, the name, config data and sort key all keep their earlier values.
		if (tempData == null) {
			Debuger.LogError("Item表找不到"+GetIntInfo(EEmployee.EmployeeID));
			return;
		}
		int emplyoeeId = tempData.AttributeId;
		SetName (tempData.Name);

		m_employeeData = EmployeeDataManager.GetSingleton ().GetData (emplyoeeId);

		if (m_employeeData != null) {
			int bHex=0;
			if(SelfPrefs.HasKey(GetIntInfo (EEmployee.EmployeeID).ToString()))
			{
				bHex=1;
			}
			int fSort=0;
			// fSort comes from the clone's State, so a clone-only State change affects the
			// ordering.
			if(GetIntInfo(EEmployee.State,true)==0)
			{
				fSort=1;
			}


			// Example: pref key present (1), clone State 0 (1), Star 3 and level 5 give 10,000,000
			// + 1,000,000 + 300,000 + 5,000 = 11,305,000.
			m_sortBasis = 10000000 * bHex + 1000000 * fSort + 100000 * m_employeeData.Star + 1000 * GetIntInfo(EEmployee.LevelNum);
		} else {
			Debuger.LogError("Emplyoee配置表中缺少"+GetIntInfo(EEmployee.EmployeeID));
		}
	}

	public int GetSortBasis()
	{
		return m_sortBasis;
	}

    //注意：从大到小排
    public int CompareTo(EmployeeNetData other)
    {
        // Subtracting this key from the other's puts higher keys first: comparing 11,305,000
        // against 305,000 gives a negative result, so the 11,305,000 employee sorts earlier.
        return other.GetSortBasis() - m_sortBasis;
    }
}
