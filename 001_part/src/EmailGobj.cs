/*
 * Makes a scene object open the mailbox panel when clicked. It acts only when the local player
 * owns the current restaurant and decorate mode is off, and it does nothing if the panel is
 * already active.
 */
using UnityEngine;

public class EmailGobj : MonoBehaviour
{
	private GameObject email;
	
	void Start ()
	{
		gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;
	}

	/// <summary>
	/// The click is bound to the given object, not this one, so this call must be made before
	/// clicks do anything.
	/// </summary>
	public void SetClickEvent(GameObject gobj){
		UIEventListener.Get(gobj).onClick = ClickTip;
	}
	
	void ClickTip (GameObject tipObj)
	{
		OnClick();
	}
	
	void OnClick ()
	{
		if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer != raltavioGameGlobal.Singleton.Player) {
			return;
		}
		//选择装修模式后邮箱失去点击响应
		if(ConstValue.isDecorateMode)
		{
			return;
		}
		if (this.email == null) {
			// The panel is found under UISystem on the first click, then cached for later clicks.
			this.email = GameObject.Find("UISystem").transform.Find("Email").gameObject;
		}
		if (!this.email.activeSelf) {
			GUIManager.singleton.UISkip(this.email,true,true,true,null,null);
		}
	}
}
