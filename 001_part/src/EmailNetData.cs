using UnityEngine;
using SimpleJson;

/// <summary>
/// One mail: int fields, sender name, message text and up to two gift entries.
/// </summary>
public class EmailNetData
{
	//好友名称
	string m_friendName;
	//好友信息
	string m_message;

	
	/// <summary>
	/// 1,//已读1/未读0
	/// 2,//是否领取邮件的奖励 1已领取/0未领取
	///	3,//1验证成功/2不成功
	///	4,//类型
	///	5,//引擎ID1
	///	6,//引擎等级1
	///	7,//引擎ID2
	///	8 //引擎等级2
	/// </summary>
	int[] m_email;
	/// <summary>
	/// Rows are gift slots; column 0 holds the id and column 1 the count.
	/// </summary>
	int[,] m_gift = new int[2, 2];
	
	public EmailNetData ()
	{
		m_email = new int[EEmail.max.GetHashCode ()];
		for (int i = 0; i < EEmail.max.GetHashCode (); i++) {
			m_email [i] = 0;
		}
		for (int i = 0; i<2; i++) {
			for (int j=0; j<2; j++) {
				m_gift[i,j]=0;
			}
		}
		m_friendName = string.Empty;
		m_message = string.Empty;
	}
	/// <summary>
	/// 获取普通
	/// </summary>
	/// <returns>邮件的int类型的数据</returns>
	/// <param name="eInfo">类型</param>
	public int GetIntInfo (EEmail eInfo)
	{
		return m_email [eInfo.GetHashCode ()];
	}
	/// <summary>
	/// 获取邮件中字符串类型的数据
	/// </summary>
	/// <returns>邮件中字符串类型的数据</returns>
	/// <param name="eInfo">类型</param>
	public string GetStrInfo (EEmail eInfo)
	{
		if (eInfo == EEmail.RoleName) {
			return m_friendName;
		} else if (eInfo == EEmail.Message) {
			return m_message;
		}
		// Any field other than RoleName and Message yields null.
		return null;
	}
	/// <summary>
	/// 邮件中奖励数组，引擎礼物
	/// </summary>
	/// <returns>The gift info.</returns>
	public int[,] GetGiftInfo()
	{
		return m_gift;
	}
	/// <summary>
	/// 这是引擎礼物
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetGiftInfo(JsonArray data)
	{
		// A null gift list clears both slots.
		if (data == null) {
			m_gift [0, 0] = 0;
			m_gift [0, 1] = 0;
			m_gift [1, 0] = 0;
			m_gift [1, 1] = 0;
		} else {
			// Entries past the second are ignored; with fewer than two, the untouched slot keeps
			// its old values.
			for (int i = 0; i < data.Count&&i<2; i++) {
				object id=null;
				object num=null;
				JsonObject gift=(JsonObject)data[i];
				if(gift.TryGetValue("id",out id)&&gift.TryGetValue("num",out num))
				{
					m_gift[i,0]=System.Convert.ToInt32(id);
					m_gift[i,1]=System.Convert.ToInt32(num);
				} else {
					Debuger.LogError("EEmail data wrong! gift data = " + data);
					// A bad entry stops reading, leaving earlier slots filled and later ones as
					// they were.
					return ;
				}
			}
		}
	}
	/// <summary>
	/// 设置邮件中普通类型数据
	/// </summary>
	/// <param name="eInfo">邮件中数据类型</param>
	/// <param name="value">数值</param>
	public void SetIntInfo (EEmail eInfo, int value)
	{
		m_email [eInfo.GetHashCode ()] = value;
	}
	/// <summary>
	/// 设置邮件中字符串类型数据
	/// </summary>
	/// <param name="eInfo">邮件中数据类型</param>
	/// <param name="value">数值</param>
	public void SetStrInfo (EEmail eInfo, string value)
	{
		if (eInfo == EEmail.RoleName) {
			m_friendName = value;
		} else if (eInfo == EEmail.Message) {
			m_message = value;
		}
	}
}
