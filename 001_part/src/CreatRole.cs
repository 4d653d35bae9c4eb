/*
 * Drives the character-creation screen. Start wires NGUI click listeners for the gender toggles,
 * the dice, the enter button and the two region tips, then sets male defaults, a random role name
 * and a default restaurant name. The gender toggles and the dice refill the name field from the
 * name tables. EnterGame checks both names and hands them to the login manager, and ReturnFail
 * shows any error code the server sends back. clickDice and clickEnter lock their buttons until
 * WaitSomeSecond or a failure releases them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 角色创建
/// </summary>
public class CreatRole : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it points at whichever instance started most recently.
	/// </summary>
	public static CreatRole singleton;
	
	/// <summary>
	/// 性别选择
	/// </summary>
	public GameObject manTog;
	public GameObject womanTog;

	/// <summary>
	/// 投骰子
	/// </summary>
	public GameObject dice;
	
	/// <summary>
	/// 切换Toggle
	/// </summary>
	public GameObject left;
	public GameObject right;
    
	/// <summary>
	/// 进入游戏
	/// </summary>
	public GameObject enter;
    
	/// <summary>
	/// 角色名或餐厅名重复
	/// </summary>
	public GameObject wrong;
	
	/// <summary>
	/// 提示名
	/// </summary>
	private GameObject tipLabel;
	private GameObject shanghai;
	private GameObject sichuan;

	/// <summary>
	/// 角色性别
	/// </summary>
	private ESex sex;
	
	/// <summary>
	/// 餐厅地理位置索引
	/// </summary>
	private int restAddressID;
	
	/// <summary>
	/// 头像ID索引
	/// </summary>
	private int headID;
	
	/// <summary>
	/// 角色名和餐厅名
	/// </summary>
	private string roleName;
	private string restName;
	
	/// <summary>
	/// 男人还是女人
	/// </summary>
	private string choicedName;

	/// <summary>
	/// Re-entry locks: while set, the matching click handler returns at once.
	/// </summary>
	private bool clickEnter;
	private bool clickDice;

	void Start ()
	{
		singleton = this;
        
		UIEventListener.Get(manTog).onClick = ManSelect;
		UIEventListener.Get(womanTog).onClick = GirlSelect;
		UIEventListener.Get(dice).onClick = DiceClick;
		UIEventListener.Get(enter).onClick = EnterGame;

		tipLabel = GameObject.Find("Tips");
		UIEventListener.Get(tipLabel).onClick = CloseTips;
		
		shanghai = GameObject.Find("ShangHai");
		UIEventListener.Get(shanghai).onClick = ShowTip;

		sichuan = GameObject.Find("SiChuan");
		UIEventListener.Get(sichuan).onClick = ShowTip;

		sex = ESex.Male;
		//选择性别为男

		restAddressID = 1;
        
		headID = 1;
		//默认头像
        
		ManSelect(gameObject);

		transform.GetChild(0).Find("Model").Find("Role_Nan").gameObject.SetActive(true);

		//随机名字初始化
		RandomName(ESex.Male);

		GameObject.Find("Input_RestName").GetComponent<UIInput>().value = "舌尖大酒店";
        
		clickEnter = false;
		clickDice = false;
		if (SoundManager.GetSoundState())
		{
			SoundManager.singleton.ChangeMusic(SoundManager.SoundEnum.greateRole);
		}

	}
	
	void ManSelect(GameObject gobj)
	{
		choicedName = "b0";
		// The swap runs only when the gender really changes, so clicking the toggle that is
		// already selected keeps the current name and model.
		if(sex == ESex.Female)
		{
			sex = ESex.Male;
			RandomName(sex);
			
			transform.GetChild(0).Find("Model").Find("Role_Nan").gameObject.SetActive(true);
			transform.GetChild(0).Find("Model").Find("Role_Nv").gameObject.SetActive(false);
            // Resets the turn of the model that has just become visible.
            transform.GetChild(0).Find("Model").Find("Role_Nan").localRotation = Quaternion.Euler(3f,0f,0f);
        }
	}
	
	void GirlSelect(GameObject gobj)
	{
		choicedName = "g0";
		if(sex == ESex.Male)
		{
			sex = ESex.Female;
			RandomName(sex);
			
			transform.GetChild(0).Find("Model").Find("Role_Nan").gameObject.SetActive(false);
			transform.GetChild(0).Find("Model").Find("Role_Nv").gameObject.SetActive(true);
            transform.GetChild(0).Find("Model").Find("Role_Nv").localRotation = Quaternion.Euler(3f,0f,0f);
        }
	}

	void DiceClick(GameObject gobj)
	{
		if(clickDice)
		{
			return;
		}
		clickDice = true;
		RandomName(sex);
		gobj.GetComponent<UI2DSpriteAnimation>().Play();
		// Type 0 releases the dice lock after 1 second, which limits rerolls to one per second.
		StartCoroutine(WaitSomeSecond(0, 1));
	}
    
	void EnterGame(GameObject gobj)
	{
		if(clickEnter)
		{
			return;
		}
		clickEnter = true;
		restName = GameObject.Find("Input_RestName").GetComponent<UIInput>().value;
		roleName = GameObject.Find("Input_Name").GetComponent<UIInput>().value;
		
        // Length is checked before emptiness because InNameWordNum returns true for an empty
        // string, so an empty name needs its own check below.
        if(!InNameWordNum(roleName))
        {
			wrong.SetActive(true);
			wrong.GetComponent<UILabel>().text = "角色名字太长，请重新命名！！！";

			Invoke("HideWrongTip", 2f);
			clickEnter = false;
			return;
        }
		if (roleName.Length == 0)
		{
			wrong.SetActive(true);
			wrong.GetComponent<UILabel>().text = "角色名不能为空，请重新命名！！！";
			Invoke("HideWrongTip", 2f);
			clickEnter = false;
			return;
		}
        if (!InNameWordNum(restName))
		{
			wrong.SetActive(true);
			wrong.GetComponent<UILabel>().text = "餐厅名字太长，请重新命名！！！";
			Invoke("HideWrongTip", 2f);
			clickEnter = false;
			return;
        }
        if (restName.Length == 0)
        {
            wrong.SetActive(true);
            wrong.GetComponent<UILabel>().text = "餐厅名不能为空，请重新命名！！！";

            Invoke("HideWrongTip", 2f);
            clickEnter = false;
            return;
        }

		// This status message has no hide timer, so it stays up until ReturnFail replaces it.
		wrong.SetActive(true);
		wrong.GetComponent<UILabel>().text = "创建中......请稍候";

		// The head ID comes from the gender, so the earlier default of 1 only matters for male
		// roles.
		if (sex == ESex.Male)
		{
			headID = 1;
		}
		else
		{
			headID = 11;
		}

		SystemDataManager.loginManager.CreateRole(roleName, (int)sex, headID, restAddressID, restName);

		// If no failure reply arrives first, the enter lock is released after 5 seconds so the
		// player can retry.
		StartCoroutine(WaitSomeSecond(1, 5));
	}
	
	/// <summary>
	/// 投骰子随机产生教名和身体名
	/// </summary>
	/// <param name="sex"></param>
	void RandomName(ESex sex)
	{
		// Integer Random.Range excludes its upper bound, so the key is between "1" and Count;
		// the tables are read by these string keys.
		int ran = Random.Range(1, FamilyNameManager.GetSinglenton().GetData().Count + 1);
		// This relies on the table keys running without gaps from "1" to Count, because a missing
		// key would make this lookup fail.
		string fmName = FamilyNameManager.GetSinglenton().GetData()[ran.ToString()].Familyname;
		
		string body;
		
		if(sex == ESex.Female)
		{
			ran = Random.Range(1, FemaleNameManager.GetSinglenton().GetData().Count + 1);
			body = FemaleNameManager.GetSinglenton().GetData()[ran.ToString()].FemaleName;
		}
		else
		{
			ran = Random.Range(1, MaleNameManager.GetSinglenton().GetData().Count + 1);
			body = MaleNameManager.GetSinglenton().GetData()[ran.ToString()].MaleName;
		}
		
		string totalName = fmName + body;
		
		GameObject.Find("Input_Name").GetComponent<UIInput>().value = totalName;
	}

	/// <summary>
	/// Counts a character in the range 0x4E00 to 0x9FA5 as 2 and any other character as 1, and
	/// accepts a total of up to 12. For example, two such characters plus "abc" give 2+2+1+1+1 = 7,
	/// which passes, while seven such characters give 14, which fails.
	/// </summary>
	bool InNameWordNum(string name)
	{
		int num = 0;
		for (int i = 0; i < name.Length; i++)
		{
			char t = name[i];
			int x = t;
			if (x >= 0x4e00 && x <= 0x9fa5)
			{
				num += 2;
			}
			else
			{
				num++;
			}
		}

		if (num > 12)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Type 0 clears the dice lock and any other value clears the enter lock, after num seconds.
	/// </summary>
	IEnumerator WaitSomeSecond(int type, int num)
	{
		yield return new WaitForSeconds(num);

		if(type == 0)
		{
			clickDice = false;
		}
		else
		{
			clickEnter = false;
		}
	}

	/// <summary>
	/// 改变地址
	/// </summary>
	/// <param name="gobj"></param>
	public void ChangeAddress(GameObject gobj)
	{
		// The clicked object's name must be a numeric restaurant ID, such as the names
		// LoadRestAddress gives its buttons. Otherwise Convert.ToInt32 throws.
		restAddressID = System.Convert.ToInt32(gobj.name);
		GameObject.Find("ChoiceAddress").SetActive(false);
	}

	public void ReturnFail(int result)
	{
		// Cancels the hide timer left by an earlier message so it cannot cut this message short. A
		// new 2-second timer is set below.
		CancelInvoke("HideWrongTip");
		string text = string.Empty; 
		// Code 12 means the role name is taken, 13 means the role name contains a blocked word,
		// and 23 means the restaurant name contains one. Any other code leaves the label empty.
		if (result == 12)
		{
			text = "角色名称已存在，请重新命名！";
		}
		else if (result == 13)
		{
			text = "角色名称不能包含屏蔽字，请重新输入！";
		}
		else if (result == 23)
		{
			text = "饭店名称不能包含屏蔽字，请重新输入！";
		}
		wrong.GetComponent<UILabel>().text = text;
		wrong.SetActive(true);

		Invoke("HideWrongTip", 2f);
		clickEnter = false;

	}

	void HideWrongTip()
	{
		wrong.SetActive(false);
	}

	void ShowTip(GameObject gobj)
	{
		// Stops the tween and zeroes the alpha so the tip always fades in from fully transparent.
		tipLabel.GetComponent<TweenAlpha>().enabled = false;
		tipLabel.GetComponent<UILabel>().alpha = 0f;
		tipLabel.GetComponent<TweenAlpha>().PlayForward();

    }

	public void CloseTip()
	{
		// Plays the same tween backwards, which fades the tip out.
		tipLabel.GetComponent<TweenAlpha>().PlayReverse();
	}

	void CloseTips(GameObject gobj)
	{
		// Unlike CloseTip, this hides the tip at once, with no fade.
		tipLabel.GetComponent<TweenAlpha>().enabled = false;
		tipLabel.GetComponent<UILabel>().alpha = 0f;
        
	}
}
