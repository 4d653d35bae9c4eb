/*
 * Holds one advert record as seven integers with plain get/set properties and no checks.
 * AdvertNetDao fills it from positions 0 to 6 of the server's "info" array.
 */
using UnityEngine;
using SimpleJson;

public class AdvertNetData {

	private int roleID;
	private int advertID;
	private int advertTime;
	private int advertFirst_0;
	private int advertFirst_1;
	private int advertFirst_2;
	private int advertFirst_3;

	
	public int RoleID
	{
		get
		{
			return roleID;
		}
		set
		{
			roleID = value;
		}
	}

	public int AdvertID
	{
		get
		{
			return advertID;
		}
		set
		{
			advertID = value;
		}
	}

	public int AdvertTime
	{
		get
		{
			return advertTime;
		}
		set
		{
			advertTime = value;
		}
	}

	/// <summary>
	/// AdvertFirst_0 to AdvertFirst_3 receive positions 3 to 6 of that array, in order.
	/// </summary>
	public int AdvertFirst_0
	{
		get
		{
			return advertFirst_0;
		}
		set
		{
			advertFirst_0 = value;
		}
	}

	public int AdvertFirst_1
	{
		get
		{
			return advertFirst_1;
		}
		set
		{
			advertFirst_1 = value;
		}
	}

	public int AdvertFirst_2
	{
		get
		{
			return advertFirst_2;
		}
		set
		{
			advertFirst_2 = value;
		}
	}

	public int AdvertFirst_3
	{
		get
		{
			return advertFirst_3;
		}
		set
		{
			advertFirst_3 = value;
		}
	}
}
