/*
 * Click handler that calls UIUp on the table's DecorateFillGrid, found in Start, then opens
 * YouWantCall if it is hidden.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour
{
	public GameObject YouWantCall;

    private DecorateFillGrid dfg;

    private void Start()
	{
		dfg = GameObject.Find("Decorate/FurnitureGoods/Table").GetComponent<DecorateFillGrid>();
	}

	public void OnClick()
	{
        dfg.UIUp();
        if (!YouWantCall.activeSelf)
		{
			GUIManager.singleton.UISkip(YouWantCall,true,true,true);
		}
	}
}
