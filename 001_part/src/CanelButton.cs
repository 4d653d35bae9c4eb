/*
 * Wires two NGUI buttons: confirm quits the application, and cancel hides this object's parent.
 */
using UnityEngine;

public class CanelButton : MonoBehaviour 
{
	public UIButton ConfirmBtn;
	public UIButton CanelBtn;
	void Start()
	{
		EventDelegate.Add(ConfirmBtn.onClick, Quit);
		EventDelegate.Add(CanelBtn.onClick, Back);
	}
	
	void Quit()
	{
		Application.Quit();
	}

	void Back()
	{
		transform.parent.gameObject.SetActive(false);
	}
}
