/*
 * Rotates a model about its vertical axis while the user drags, picking the model from the loaded
 * scene's name and keeping the drag from counting as a click.
 */
using UnityEngine;
using System;

public class SpinModel : MonoBehaviour
{
	private Transform mTrans;
	public float speed = 1f;


	void OnDrag (Vector2 delta)
	{
		if(Application.loadedLevelName.Equals("UI")){
			mTrans = GameObject.Find("RoleObject").transform.GetChild(0);
		}else if(Application.loadedLevelName.Equals("Role")){
			if(transform.GetChild(0).gameObject.activeSelf){
				mTrans = transform.GetChild(0);
			}else{
				mTrans = transform.GetChild(1);
			}
		}
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		// Premultiplying turns the model about its parent's Y axis; a drag of 10 at speed 1
		// rotates it by -5 degrees.
		mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;

	}
}
