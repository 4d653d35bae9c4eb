/*
 * Stores one depot item's integers in a zero-filled array sized by ETable.max, read and written
 * with an ETable value as the index.
 */
using UnityEngine;

public class DepotNetData
{
	/// <summary>
	/// 数组组合下表
	/// 引擎ID
	/// 等级
	/// 库存
	/// </summary>
	private int[] itemInfo;
	
	public DepotNetData ()
	{
		itemInfo = new int[ETable.max.GetHashCode()];
		for (int i = 0; i < ETable.max.GetHashCode(); i++) {
			itemInfo [i] = 0;
		}
	}

	public int GetIntInfo (ETable eInfo)
	{
		return itemInfo[eInfo.GetHashCode()];
	}
	 
	public void SetIntInfo (ETable eInfo, int value)
	{
		itemInfo[eInfo.GetHashCode()] = value;
	}
}
