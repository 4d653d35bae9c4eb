/*
 * Keeps one sauce record as ints in an array, with one slot for each ESauce position.
 */
using UnityEngine;

public class SauceNetData
{
	/// <summary>
	/// 一种酱料信息
	/// </summary>
	/// 顺序（ESauce）：
	/// 1.角色逻辑ID
	/// 2.酱料道具ID
	/// 3.数量
	private int[] m_sauce;

	public SauceNetData ()
	{
		// An int enum's GetHashCode returns its value, so ESauce.max sets the slot count.
		m_sauce = new int[ESauce.max.GetHashCode ()];
	}

	public int GetIntInfo (ESauce eInfo)
	{
		return m_sauce [eInfo.GetHashCode ()];
	}

	public void SetIntInfo (ESauce eInfo, int value)
	{
		m_sauce [eInfo.GetHashCode ()] = value;
	}
}
