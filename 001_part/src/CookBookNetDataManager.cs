using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton holding the player's recipes and, separately, a friend's recipes.
/// </summary>
public class CookBookNetDataManager
{
	// 菜谱
	/// <summary>
	/// The m_singlenton.
	/// </summary>
	private static CookBookNetDataManager m_singlenton;
	/// <summary>
	/// 菜谱的数据库
	/// </summary>
	private static Dictionary<int, CookBookNetData> m_CookBookDic;
	/// <summary>
	/// 菜谱的好友数据库
	/// </summary>
	private static Dictionary<int, CookBookNetData> m_FCookBookDic;

	#region 初始化,单例
	/// <summary>
	/// Initializes a new instance of the <see cref="CookBookNetDataManager"/> class.
	/// </summary>
	public CookBookNetDataManager ()
	{
		// The dictionaries are static, so creating another instance clears the data seen by the
		// singleton too.
		m_CookBookDic = new Dictionary<int, CookBookNetData> ();
		m_FCookBookDic = new Dictionary<int, CookBookNetData> ();
	}
	/// <summary>
	/// Gets the singlenton.
	/// </summary>
	/// <returns>The singlenton.</returns>
	public static CookBookNetDataManager GetSinglenton ()
	{
		if (m_singlenton == null) {
			m_singlenton = new CookBookNetDataManager ();
		}
		return m_singlenton;
	}
	#endregion

	#region get，set
	/// <summary>
	/// Gets the all data.
	/// </summary>
	/// <returns>The all data.</returns>
	public Dictionary<int, CookBookNetData> GetAllData ()
	{
		// While SystemDataManager.bFriend is set, reads go to the friend table, even though writes
		// only go there when isFriend is passed.
		if (SystemDataManager.bFriend) {	
			return m_FCookBookDic;
		}
		return m_CookBookDic;
	}
	/// <summary>
	/// Gets the data by key.
	/// </summary>
	/// <returns>The data by key.</returns>
	/// <param name="key">Key.</param>
	public CookBookNetData GetDataByKey (int key)
	{
		if (SystemDataManager.bFriend) {
			if (m_FCookBookDic.ContainsKey (key)) {
				return m_FCookBookDic [key];
			} 
			else {
				// A missing key is logged only for the friend table; in both cases null is
				// returned.
				Debuger.LogError ("CookBook Key Not Found -> " + key);
				return null;
			}
		}
		if (m_CookBookDic.ContainsKey (key)) {
			return m_CookBookDic [key];
		} else {
			return null;
		}
	}
	/// <summary>
	/// Sets all data.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetAllData (Dictionary<int, CookBookNetData> value, bool isFriend = false)
	{
		// The given dictionary is stored by reference, not copied; later changes to it by the
		// caller show up here.
		if (isFriend) {			
			m_FCookBookDic = value;
		} else {
			m_CookBookDic = value;
		}
	}
	/// <summary>
	/// Sets the one data.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void SetOneData (int key, CookBookNetData value, bool isFriend = false)
	{
		if (isFriend) {	
			if (m_FCookBookDic.ContainsKey (key)) {
				m_FCookBookDic [key] = value;
			} else {
				m_FCookBookDic.Add (key, value);
			}
		} else {
			if (m_CookBookDic.ContainsKey (key)) {
				m_CookBookDic [key] = value;
			} else {
				m_CookBookDic.Add (key, value);
			}
		}
    }

    /// <summary>
    /// Returns the first recipe in state 2 in dictionary order, or null; only the player's own
    /// table is searched, whatever bFriend says.
    /// </summary>
    public CookBookNetData GetStrengthDataByKey()
    {
        foreach (KeyValuePair<int, CookBookNetData> item in m_CookBookDic)
        {
            if (item.Value.GetIntInfo(ECookBook.State) == 2) 
                return item.Value;
        }

        return null;
    }

	/// <summary>
	/// Same as above for state 1.
	/// </summary>
	public CookBookNetData GetDevelopDataByKey ()
	{
		foreach (KeyValuePair<int, CookBookNetData> item in m_CookBookDic) {
			if (item.Value.GetIntInfo (ECookBook.State) == 1) 
				return item.Value;
		}
		
		return null;
	}
	#endregion
}
