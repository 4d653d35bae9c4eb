/*
 * Both public methods reset the tab strip so the first tab is on and the other two are off. Each
 * then passes this object to GUIManager.UISkip with the same arguments. Opening and closing
 * therefore run identical steps.
 */
using UnityEngine;

public class OperateManager : MonoBehaviour
{
    //UI
    public int neededOpenTab;
	public bool isDefaultOpen = true;
	public GameObject rightView;

	public GameObject rightView2;
	void OnEnable()
	{
	}
    
    public void CloseOperateUI()
    {
        // Tabs 1 and 2 are turned off before tab 0 is turned on. The same order is used in
        // OpenOperateUI.
        transform.Find("Tabs").GetChild(1).GetComponent<UIToggle>().value = false;
        transform.Find("Tabs").GetChild(2).GetComponent<UIToggle>().value = false;
        transform.Find("Tabs").GetChild(0).GetComponent<UIToggle>().value = true;


        GUIManager.singleton.UISkip(gameObject, true, true, true);
    }
    
    
    public void OpenOperateUI()
    {

        transform.Find("Tabs").GetChild(1).GetComponent<UIToggle>().value = false;
        transform.Find("Tabs").GetChild(2).GetComponent<UIToggle>().value = false;
        transform.Find("Tabs").GetChild(0).GetComponent<UIToggle>().value = true;
        GUIManager.singleton.UISkip(gameObject, true, true, true);
    }
}
