/*
 * Lets the food-contest building react to the player. When the UI scene loads, it checks the
 * opened contest days and raises the building's tip if any opened day has an empty value. A click,
 * wired in through SetClickEvent, opens the Operation panel on its second tab.
 */
using UnityEngine;
using SimpleJson;

public class ClickFoodContest : MonoBehaviour {
	//美食大赛更新提示
	private GameObject tip;

	void Start () {
		this.gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(level == (int)ScenesLevel.UI)
		{           
            bool isFirst=true;
            int num = 1;//第一天Data是空的

            //检查是否有题目，有题进入这个建筑字会亮，没题让其显示关闭状态
            for (ERoleMatch dataType = ERoleMatch.matchTime_1; dataType <= ERoleMatch.matchTime_7 && num<= SystemDataManager.m_foodMatch.GetData(ERoleMatch.openNum) ; dataType++, num++)      
            {
                if(SystemDataManager.m_foodMatch.GetData(dataType) == 0)
                {
                    isFirst = false;
                    break;
                }
            }

            if(!isFirst && BuildingIconTips.singleton!=null)
            {
                BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.foodcontest);
            }
                
		}
	}
	
	public void SetClickEvent(GameObject gobj){
		UIEventListener.Get(gobj).onClick = ClickTip;
	}

	void ClickTip(GameObject tipObj){
		OnClick();		
	}
	
	void OnClick()
	{
		Debug.LogError("OnClickOnClickOnClickOnClickOnClick");
		// Clicks count only in the player's own restaurant and outside decorate mode.
		if(raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer.RoleID!=raltavioGameGlobal.Singleton.Player.RoleID)		//当前餐厅不是自己的                
			return;
		
		if (ConstValue.isDecorateMode)
			return;
		
		Transform operation = GameObject.Find("UISystem").transform.Find("Operation");
		// Every tab is cleared before Tab 2 is set, so only one tab ends up selected.
		foreach(Transform child in operation.Find("Tabs"))
		{
			child.GetComponent<UIToggle>().value = false;
		}
		operation.Find("Content 1").gameObject.SetActive(false);
		operation.Find("Content 3").gameObject.SetActive(false);
		GUIManager.singleton.UISkip(operation.gameObject,true);
		operation.Find("Tabs").Find("Tab 2").GetComponent<UIToggle>().value = true;
	}
}
