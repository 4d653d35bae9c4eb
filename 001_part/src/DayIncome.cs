using UnityEngine;
using SimpleJson;

/// <summary>
/// One day's income figures plus the server time they came with.
/// </summary>
public class DayIncome
{
	
	/// <summary>
	/// value
	/// 1.客流量
	/// 2.已换取金币数量
	/// 3.酒馆总收入
	/// 4.设施收入
	/// 5.员工收入
	/// 6.食物
	/// 7.能源
	/// 8.维护
	/// 9.广告收入
	/// </summary>
	int[] m_IncomeData;
	/// <summary>
	/// m_DayTime 时间的s值
	/// </summary>
	int m_DayTime;
	/// <summary>
	/// One slot per EDayIncome field, all starting at 0, with time 0.
	/// </summary>
	public DayIncome()
	{
		m_IncomeData = new int[EDayIncome.max.GetHashCode()];
		for (int i=0; i<EDayIncome.max.GetHashCode(); i++)
		{
			m_IncomeData[i] = 0;
		}
		m_DayTime = 0;
	}
	
	public int GetDayIncomeInfo(EDayIncome info)
	{
		return m_IncomeData[info.GetHashCode()];
	}
	
	public int GetDayTime()
	{
		return m_DayTime;
	}

	public void SetDayIncomeInfo(EDayIncome info, int value)
	{
		m_IncomeData[info.GetHashCode()] = value;
	}

	public void SetDayTime(int value)
	{
		m_DayTime = value;
	}
}
