/*
 * Shows a red dot on the employee panel while it is open and a new employee is added. It clears
 * the dot when the start tab is selected and returns to that tab whenever the panel closes. Exit
 * leaves tutorial mode before closing.
 */
using UnityEngine;

/// <summary>
/// 员工面板控制
/// </summary>
public class UIEmployeeRoot : MonoBehaviour
{
	public UIToggle 	startTab;			//开始界面标签
	public GameObject 	newPoint;			//新员工
	public Transform 	NewPerson;			//新员工栏位
	
	void OnEnable()
	{
		newPoint.SetActive(false);
		// Paired with the unregister in OnDisable, so the handler only fires while the panel is
		// open.
		raltavioGameGlobal.Singleton.Player.RegisterPropertyChanged("EmployeeAdd", _UpdateView_WhenAddEmployee);
	}
	
	void OnDisable()
	{
		// Selecting the start tab here makes the panel reopen on it.
		startTab.value	= true;
		raltavioGameGlobal.Singleton.Player.UnRegisterPropertyChanged("EmployeeAdd", _UpdateView_WhenAddEmployee);
	}
	
	/// <summary>
	/// 点开始标签页-清除红点
	/// </summary>
	public void OnStartTab()
	{
		if (startTab.value)
		{
			newPoint.SetActive(false);
		}
	}
	
	/// <summary>
	/// 添加员工(红点显示)
	/// </summary>
	/// <param name="InGameObject"></param>
	/// <param name="InPropertyName"></param>
	/// <param name="InValue"></param>
	/// <param name="InOldValue"></param>
	void _UpdateView_WhenAddEmployee(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
		newPoint.SetActive(true);
	}
	
	public void Exit()
	{
		if (TutorialManager.isInTutorialMode)
		{
			TutorialManager.singleton.DirectOuttutorial();
		}
		
		GUIManager.singleton.UISkip(gameObject,true,true,true);
	}
}
