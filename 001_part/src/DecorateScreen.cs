/*
 * Scales the FurnitureGoods child once at start, so its widget fits the device screen relative to
 * a 960x640 reference.
 */
using UnityEngine;

// <summary>适配装修界面</summary>
public class DecorateScreen : MonoBehaviour
{

	private float device_width;
	private float device_height;
	private float standard_width = 960f;
	private float standard_height = 640f;

	void Start()
	{
		device_width = Screen.width;
		device_height = Screen.height;

		//算出标准的宽高比
		var standard_width_height = standard_width / standard_height;
		//算出设备的宽高比
		var device_width_height = device_width / device_height;
		//如果宽高比不同则计算离标准宽高比的值 如16/10  16/9 1280/720 =16/9
		var value = standard_width_height / device_width_height;
		Transform Container = transform.Find("FurnitureGoods");
		UIWidget wid = Container.GetComponent<UIWidget>();

		Debuger.Log(device_width + "<----------------------------------------->" + wid.width);

		// Example: a 1280x720 screen gives value 1.5 / 1.778 = 0.844. With a 960-wide widget,
		// modify = 1280 / 960 / 0.844 ≈ 1.58, so the scale is divided by 1.58.
		float modify = device_width / wid.width / value;
		Container.localScale /= modify;
	}
}
