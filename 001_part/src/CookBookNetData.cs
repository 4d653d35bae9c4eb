/*
 * Holds one cookbook's integer fields in a zero-filled array indexed by ECookBook values, and
 * derives a reward from three of them. GetPrize maps the stored CookbookID through the item table
 * to a cookbook config id, then raises that config's Star to the power 0.1.
 */
using UnityEngine;

public class CookBookNetData
{
	/// <summary>
	/// 一组菜谱信息
	/// </summary>
	/// 顺序：
	/// 1.角色逻辑ID
	/// 2.道具逻辑ID
	///	3.香气参数
	///	4.镇静度
	///	5.气泡参数
	///	6.鲜艳度
	///	7.难度系数
	///	8.制作时间
	///	9.研发状态
	///	10.强化时间
	///	11.强化研发开始时间
	/// 12.稳定进度
	/// 
	private int[] m_cookBook;

	public CookBookNetData ()
	{
		m_cookBook = new int[ECookBook.max.GetHashCode ()];
		for (int i = 0; i < ECookBook.max.GetHashCode (); i++) {
			m_cookBook [i] = 0;
		}
	}

    public int GetIntInfo (ECookBook eInfo)
    {
        return m_cookBook[eInfo.GetHashCode()];
    }

    public int GetPrize() 
    {
        int prize = 0;
        
        int Smell = m_cookBook[ECookBook.Odour.GetHashCode()];
        int Quiet = m_cookBook[ECookBook.Color.GetHashCode()];
        int Bubble = m_cookBook[ECookBook.Taste.GetHashCode()];


     
        // Example: Odour 10, Color 20 and Taste 30 give 60 × 0.4 = 24. Star 1 keeps this at 24,
        // while Star 2 multiplies it by about 1.072 to 25.7, which rounds up to 26.
        prize = Mathf.CeilToInt((Smell + Quiet + Bubble) * 0.4f * Mathf.Pow(CookBookDataManager.GetSinglenton().GetData(GetCookBookID(m_cookBook[ECookBook.CookbookID.GetHashCode()])).Star,0.1f));

        return prize;

    }
    public int GetCookBookID(int netId) 
    {
        int cookBookID = ItemDataManager.GetSinglenton().GetData(netId).AttributeId;
        return cookBookID;
    }
	 
	public void SetIntInfo (ECookBook eInfo, int value)
	{
		m_cookBook [eInfo.GetHashCode ()] = value;
	}
}
