/*
 * Fills the fire confirmation view with the employee's avatar, outfit, star row and the Fire
 * message text. It reads the employee's real State, not the drag copy StateClone.
 */
using UnityEngine;

public class UIFireCheck : MonoBehaviour 
{
	public UITable 						m_star;		
	public UISprite 					m_clothes;		
	public UISprite 					m_avatar;		
	public UILabel 						m_confessions;		

	
	public void SetItemInfo(raltavioGameObjectEmployee InEmployee)
	{
		if (InEmployee==null)
		{
			// With a null employee, the view keeps what it showed before.
			return;
		}
		m_avatar.spriteName = InEmployee.ItemData.Icon;
		m_avatar.MakePixelPerfect();
		SetClothes(InEmployee.State, InEmployee.Data.Sex);
		
		m_confessions.text = EmployeesLanguageDataManager.GetSingleton().GetLanguage(EmployeesLanguageType.Fire);
		
		SetStar(InEmployee.Data.Star);
	}
	
	private void SetStar(int starNum)
	{
		// Star counts outside 1–5 leave the star row as it was, and nothing is logged.
		if (starNum > 0 && starNum<=5)
		{
			Transform t = m_star.transform;
			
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
			t.GetComponent<UITable>().repositionNow = true;
		}
	}
	
	private void SetClothes(int InState, ESex InSex)
	{
		// Uses the same state-to-sprite mapping as the employee slot; states outside 0–4 keep the
		// current sprite.
		string sex = InSex == ESex.Male ? "ygyf_1":"ygyf_0";
		if (InState == 2)
		{
			m_clothes.spriteName = sex+"2";
		}else if (InState == 1)
		{
			m_clothes.spriteName = sex+"4";
		}else if (InState == 3)
		{
			m_clothes.spriteName = sex+"1";
		}else if (InState == 4)
		{
			m_clothes.spriteName = sex+"3";
		}else if (InState == 0)
		{
			m_clothes.spriteName = sex+"0";
		}	
		m_clothes.MakePixelPerfect();
	}

}
