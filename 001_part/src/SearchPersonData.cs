using UnityEngine;

/// <summary>
/// The player a friend search found, by ESearch position: roleName and restaurantName are kept
/// as strings, the other fields as ints.
/// </summary>
public class SearchPersonData
{
	private int[] m_intInfo;
	private string[] m_strInfo;

	public SearchPersonData ()
	{
		m_intInfo = new int[ESearch.max.GetHashCode ()];
		m_strInfo = new string[ESearch.max.GetHashCode ()];
		for (int i = 0; i < ESearch.max.GetHashCode (); i++) {
			m_strInfo [i] = string.Empty;
		}
	}

	public int GetIntInfo (ESearch eInfo)
	{
		return m_intInfo [eInfo.GetHashCode ()];
	}

	public void SetIntInfo (ESearch eInfo, int value)
	{
		m_intInfo [eInfo.GetHashCode ()] = value;
	}

	public string GetStrInfo (ESearch eInfo)
	{
		return m_strInfo [eInfo.GetHashCode ()];
	}

	public void SetStrInfo (ESearch eInfo, string value)
	{
		m_strInfo [eInfo.GetHashCode ()] = value;
	}
}
