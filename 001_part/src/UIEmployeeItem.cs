/*
 * Drives one employee slot in the employee panel's work or rest grid. SetInfo fills the slot from
 * an employee or shows it as empty, chooses the salary or hope label by whether the parent is
 * named "RestGrid", and subscribes to that employee's "Power" changes. In the rest grid, a
 * repeating PowerRecover timer moves the power slider up until power is full. OnDisable and
 * OnDestroy undo the subscription and the timer, and clicking the slot opens the shared
 * information panel.
 */
using UnityEngine;
public class UIEmployeeItem : MonoBehaviour
{
	public raltavioGameObjectEmployee EmployeeRaltavioData
	{
		get; private set;
	}
	public GameObject 		active;
	public GameObject 		inActive;
	public GameObject 		newPoint;
	public CustomUIDragDropItem dragScript;
	public UISprite			clothes;
	public UISprite 		avatar;
	public UISprite 		sliderBgk;
	public UISprite 		sliderFgk;
	public UILabel 			ename;
	public UILabel 			level;
	public UILabel 			salary;
	public UILabel 			hope;
	public UITable 			star;
	public UISlider 		slider;

	/// <summary>
	/// Slot index passed to SetInfo; it is stored here but not read in this class.
	/// </summary>
	public int mTranIndex;
	public void SetInfo(raltavioGameObjectEmployee InEmployee, int index)
	{
		// The slot can be reused for another employee, so the previous employee's recovery timer
		// must stop first.
		CancelInvoke();
		//先取消注册
		if (EmployeeRaltavioData != null)
		{
			EmployeeRaltavioData.UnRegisterPropertyChanged("Power", _UpdatePower_WhenUpdatePower);
		}
		
		// The slot index is stored before the null check, so empty slots keep it too.
		mTranIndex = index;

		if (InEmployee != null)
		{
			EmployeeRaltavioData		= InEmployee;

			active.SetActive(true);
			inActive.SetActive(false);
			
			dragScript.enabled = true;
			
			SetClothes(InEmployee.StateClone, InEmployee.Data.Sex);
			SetSprite(avatar, InEmployee.ItemData.Icon);
			avatar.MakePixelPerfect();

			SetLabel(ename, InEmployee.ItemData.Name);
			SetLabel(level, InEmployee.LevelNum);
			SetLabel(salary, InEmployee.Data.GetPay(InEmployee.LevelNum));
			SetLabel(hope, InEmployee.Data.GetHope());
			SetStar(InEmployee.Data.Star);
			
			if (transform.parent.name.Equals("RestGrid"))
			{
				//休息室
				salary.transform.parent.gameObject.SetActive(false);
				hope.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				//工作间
				salary.transform.parent.gameObject.SetActive(true);
				hope.transform.parent.gameObject.SetActive(false);
			}

			// Bar width scales with max power using integer math, e.g. PowerMax 100 gives 60 px,
			// and the fill matches it.
			sliderBgk.width = 6 * InEmployee.Data.PowerMax / 10;
			sliderFgk.width = sliderBgk.width;
			// Snaps the slider to steps of 10 power, e.g. Power 40 with PowerMax 100 gives 4 × 0.1
			// = 0.4.
			slider.value 	= Mathf.RoundToInt(InEmployee.Power / 10) * (10f/ InEmployee.Data.PowerMax) ;
			// Occupied slots are named by EmployeeID and empty ones "0"; the manager counts slots
			// not named "0".
			name 			= InEmployee.EmployeeID.ToString();
			//疲劳值恢复
			if (transform.parent.name.Equals("RestGrid") && InEmployee.Power != InEmployee.Data.PowerMax && !IsInvoking())
			{
				InvokeRepeating("PowerRecover", 0, 0.5f);
			}
			
			newPoint.SetActive(InEmployee.IsNew);
			
			// Subscribes only after the old subscription is removed, so one item listens to one
			// employee.
			EmployeeRaltavioData.RegisterPropertyChanged("Power", _UpdatePower_WhenUpdatePower);
		}
		else
		{
			dragScript.enabled = false;
			active.SetActive(false);
			inActive.SetActive(true);
			EmployeeRaltavioData = null;
			newPoint.SetActive(false);
			name 			= "0";
		}
	}
	
	void _UpdatePower_WhenUpdatePower(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
		// Shows the exact power ratio; the timer's stepped values can differ from it.
		slider.value 	= (float)EmployeeRaltavioData.Power/ (float)EmployeeRaltavioData.Data.PowerMax;
		
		if (EmployeeRaltavioData.Power == EmployeeRaltavioData.Data.PowerMax)
		{
			// Once power is full, any running recovery timer stops; a new one starts only while
			// still in the rest grid below max.
			CancelInvoke();
		}

		if (transform.parent.name.Equals("RestGrid") && EmployeeRaltavioData.Power != EmployeeRaltavioData.Data.PowerMax && !IsInvoking())
		{
			InvokeRepeating("PowerRecover", 0, 0.5f);
		}
	}
	private void SetSprite(UISprite InSprite, string SpriteName)
	{
		if (InSprite == null)
		{
			Debuger.LogError("参数为空");
			return;
		}
		
		InSprite.spriteName = SpriteName;
	}
	private void SetLabel(UILabel InLabel, object Content)
	{
		if (InLabel == null)
		{
			Debuger.LogError("参数为空");
			return;
		}
		
		// Uses ToString, so numeric values such as level or pay can be shown too.
		InLabel.text = Content.ToString();
	}
	private void SetStar(int starNum)
	{
		if (starNum > 0 && starNum<=5)
		{
			Transform t = star.transform;

			// Turns on the first starNum children and hides the rest; e.g. 3 stars shows children
			// 0–2.
			for (int i=0; i<t.childCount; i++)
			{
				if (i < starNum)
				{
					t.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					t.GetChild(i).gameObject.SetActive(false);
				}
			}
			// The table must lay out again so only the visible stars are spaced.
			t.GetComponent<UITable>().repositionNow = true;
		}
		else
		{
			// Only stars 1 to 5 are drawn; this log reads EmployeeRaltavioData, so it must be set
			// before SetStar runs.
			Debuger.LogError(EmployeeRaltavioData.EmployeeID+"超出星级");
		}
	}
	
	private void SetClothes(int InState, ESex InSex)
	{
		// Each known state adds its own suffix to the sex prefix, e.g. male with state 1 gives
		// "ygyf_14"; any other state keeps the current sprite.
		string sex = InSex == ESex.Male ? "ygyf_1":"ygyf_0";
		if (InState == 2)
		{
			SetSprite(clothes, sex+"2");
		}else if (InState == 1)
		{
			SetSprite(clothes, sex+"4");
		}else if (InState == 3)
		{
			SetSprite(clothes, sex+"1");
		}else if (InState == 4)
		{
			SetSprite(clothes, sex+"3");
		}else if (InState == 0)
		{
			SetSprite(clothes, sex+"0");
		}	
		clothes.MakePixelPerfect();
	}
	
	
	
	private void PowerRecover()
	{
		// CancelInvoke stops later ticks, but this tick still moves the slider.
		if (EmployeeRaltavioData.Power == EmployeeRaltavioData.Data.PowerMax)
		{
			CancelInvoke();
		}

		if (slider.value >= 1f)
		{
			// Once the animation reaches full, the slider snaps back to the real stepped power and
			// goes on climbing.
			slider.value = Mathf.RoundToInt(EmployeeRaltavioData.Power / 10) * (10f / EmployeeRaltavioData.Data.PowerMax);	
		}
		else
		{
			// Each 0.5 s tick adds one step of 10 power.
			slider.value = slider.value + 10f / EmployeeRaltavioData.Data.PowerMax;	
		}
	}
	
	void OnClick()
	{
		if (UIEmployeeManager.Singleton == null)
		{
			Debuger.LogError("找不到UIEmployeeManager单例");
			return;
		}
		
		if (UIEmployeeManager.Singleton.EmployeeInformation == null)
		{
			Debuger.LogError("请将UIEmployeeInformation拖到UIEmployeeManager上");
			return;
		}
		
		// Sends the slot's data to the shared panel; for an empty slot this is null.
		UIEmployeeManager.Singleton.EmployeeInformation.SetInfo(EmployeeRaltavioData);
	}
	
	void OnDisable()
	{
		if (EmployeeRaltavioData!=null)
		{
			// The "Power" handler is removed here, so a disabled item stops reacting to power
			// changes.
			EmployeeRaltavioData.UnRegisterPropertyChanged("Power", _UpdatePower_WhenUpdatePower);			
		}
		CancelInvoke();
	}
	
	void OnDestroy()
	{
		// Reuses the disable cleanup so the subscription and timer end even when the item is
		// destroyed directly.
		OnDisable();
	}
}
