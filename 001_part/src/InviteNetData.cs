using UnityEngine;

/// <summary>
/// A friend the player invited, by EInvNetData position: the role, its head, its restaurant's
/// level and the invite stages whose rewards were taken; the name (position roleName) is kept as
/// a string.
/// </summary>
public class InviteNetData
{
	private int[] m_invite;

	private string m_name;

	public InviteNetData ()
	{
		m_invite = new int[EInvNetData.max.GetHashCode ()];
		m_name = string.Empty;
	}

	public int GetIntInfo (EInvNetData eInfo)
	{
		return m_invite [eInfo.GetHashCode ()];
	}

	public void SetIntInfo (EInvNetData eInfo, int value)
	{
		m_invite [eInfo.GetHashCode ()] = value;
	}

	public string GetName ()
	{
		return m_name;
	}

	public void SetName (string value)
	{
		m_name = value;
	}
}
