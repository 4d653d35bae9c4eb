/*
 * Runs a step-by-step guide for the food contest, moving a single hand pointer from the operation
 * button to the contest tab, the street and then the start button. The step reached is saved under
 * "FoodStep" in SelfPrefs, so a later Start resumes the guide. Each StartStepN acts only when
 * stepNum equals N-1, so calls made out of order are ignored. Step 5 routes the start button's
 * click to StartStep6, which removes the hand and records step 6.
 */
using UnityEngine;

public class FoodContestDir : MonoBehaviour
{
	private Transform m_transform;

	private int stepNum;

	private Transform m_rightDownTrans;//操作按钮的父物体
	private Transform m_operateTrans;//操作按钮
	private Transform m_foodContestTrans;//大赛按钮
	private Transform m_street;//大赛街道
	private Transform m_start;//开始按钮
	private GameObject m_hand;//手引导

	void Start()
	{
		// 0 means not started; values that match no case below, such as 0, 5 and 6, leave the
		// guide hidden.
		stepNum = SelfPrefs.GetInt("FoodStep", 0);
		m_transform = transform;
		m_rightDownTrans = GUIManager.singleton.MainUIGo.transform.FindChild("Bottom_Right");

		m_operateTrans = m_rightDownTrans.FindChild("GoLeft").FindChild("tween").FindChild("Conduct");
		m_foodContestTrans = GameObject.Find("UISystem").transform.FindChild("Operation").FindChild("Tabs").FindChild("Tab 2");
		m_street = GameObject.Find("UISystem").transform.FindChild("Operation/Content 2/Street/CanDo");
		m_start = GameObject.Find("UISystem").transform.FindChild("Operation/Content 2/RightInfo/Button_Start");

		// Each resume case re-enters the saved step from the one before it, as a StartStepN method
		// only runs when stepNum equals N-1.
		switch (stepNum)
		{
			case 1:StartDir(); break;
			case 2:stepNum=1;StartStep2();break;
			case 3:stepNum=2;StartStep3();break;
			case 4:stepNum=3;StartStep4();break;
		}

	}


	/// <summary>
	/// Callers check m_hand after this, and log an error and stop if it is still null.
	/// </summary>
	void LoadHand()
	{
		m_hand = Instantiate(Resources.Load("TaskGuid/14001")) as GameObject;
	}
	/// <summary>
	/// 开启提示
	/// </summary>
	/// <param name="state">flase:教程</param>
	public void  StartTip(bool state=false)
	{
		if (state)
		{
			GUIManager.singleton.UISkip(transform.GetChild(0).gameObject, true);

		}
		else
		{
			GUIManager.singleton.UISkip(transform.GetChild(0).gameObject, 1, true);

		}
	}

	public void StartDir()//点击开始按拈we
	{

		if (transform.GetChild(0).gameObject.activeInHierarchy)
		{
			GUIManager.singleton.UISkip(transform.GetChild(0).gameObject, true);
		}

		if (m_hand == null)
		{
			LoadHand();
			if (m_hand == null)
			{
				Debuger.LogError("TaskGuid/14001  不存在");
				return;
			}
		}

		// Step 1 is saved before the branch so StartStep2 passes its stepNum check.
		stepNum = 1;
		SelfPrefs.SetInt("FoodStep", stepNum);
		// When the operate button is already shown, the guide jumps to step 2; otherwise the hand
		// waits on its Bottom_Right parent until StartStep2 is called.
		if (m_operateTrans.gameObject.activeInHierarchy)
		{
			StartStep2();
		}
		else
		{
			//设置手引导的父物体
			m_hand.transform.parent = m_rightDownTrans;
			m_hand.transform.localPosition = Vector3.zero;
			m_hand.transform.localScale = Vector3.one;
		}
	}

	public void StartStep2()
	{
		if (stepNum != 1)
		{
			return;
		}

		if (m_hand == null)
		{
			LoadHand();
			if (m_hand == null)
			{
				Debuger.LogError("TaskGuid/14001  不存在");
				return;
			}
		}
		// Reparenting, then zeroing the local position and setting unit scale, puts the hand on
		// the target's origin at its own size.
		m_hand.transform.parent =  m_operateTrans;
		m_hand.transform.localPosition = Vector3.zero;
		m_hand.transform.localScale = Vector3.one;

		stepNum = 2;
		SelfPrefs.SetInt("FoodStep", stepNum);
	}

	public void StartStep3()
	{
		if (stepNum != 2)
		{
			return;
		}
		if (m_hand == null)
		{
			LoadHand();
			if (m_hand == null)
			{
				Debuger.LogError("TaskGuid/14001  不存在");
				return;
			}
		}
		m_hand.transform.parent = m_foodContestTrans;
		m_hand.transform.localPosition = Vector3.zero;
		m_hand.transform.localScale = Vector3.one;
		stepNum = 3;
		SelfPrefs.SetInt("FoodStep", stepNum);
	}


	public void StartStep4()
	{

		if (stepNum != 3)
		{
			return;
		}
		if (m_hand == null)
		{
			LoadHand();
			if (m_hand == null)
			{
				Debuger.LogError("TaskGuid/14001  不存在");
				return;
			}
		}
		m_hand.transform.parent = m_street;
		m_hand.transform.localPosition = Vector3.zero;
		m_hand.transform.localScale = Vector3.one;
		stepNum = 4;
		SelfPrefs.SetInt("FoodStep", stepNum);
	}

	public void StartStep5()
	{
		if (stepNum != 4)
		{
			return;
		}
		if (m_hand == null)
		{
			LoadHand();
			if (m_hand == null)
			{
				Debuger.LogError("TaskGuid/14001  不存在");
				return;
			}
		}
		m_hand.transform.parent = m_start;
		m_hand.transform.localPosition = Vector3.zero;
		m_hand.transform.localScale = Vector3.one;
		stepNum = 5;
		SelfPrefs.SetInt("FoodStep", stepNum);

		// Assigning replaces any existing click handler on the start button.
		UIEventListener.Get(m_start.gameObject).onClick = StartStep6;
	}

	public void StartStep6(GameObject gobj)//点击开始之后结束教学
	{

		if (stepNum != 5)
		{
			return;
		}

		if (m_hand != null)
		{
			Destroy(m_hand);
		}
		stepNum =6;
		SelfPrefs.SetInt("FoodStep", stepNum);
		// Unhooked so later clicks no longer reach StartStep6.
		UIEventListener.Get(m_start.gameObject).onClick = null;
	}
}
