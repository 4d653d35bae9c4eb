/*
 * Click handler that enters decorate mode: if the target window is hidden, it hides the main UI,
 * customers, NPCs, roles and employees, initialises ms, and then opens the window through
 * GUIManager.
 */
using UnityEngine;

public class DecorateAltOut : MonoBehaviour
{
	public GameObject YouWantCall;
	public MakeSure ms;
	public void OnClick()
	{
		if (YouWantCall!=null) 
		{
			if(!YouWantCall.activeSelf)
			{
              if(DecorateFillGrid.singleton)
              {
				   DecorateFillGrid.singleton.UIUp(); 
              }
				ConstValue.isDecorateMode = true; 

				GUIManager.singleton.IsAllMainUIDisplay(false);
				raltavioGameObjectRestaurant nowR = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID);
				if(nowR != null)
				{

					nowR.CusManager.HideCustomer();
					nowR.EveNpcManager.HideNpc();
                    nowR.roleManager.HideRole();

                }
				GameObject npcObject = GameObject.Find("NPC");
				// GameObject.Find returns null when no object named NPC exists, so the check below
				// guards the loop.
				Transform NPC = npcObject != null ? npcObject.transform : null;
				if(NPC!=null)
				{ 
					foreach(Transform n in NPC)
					{
						n.gameObject.SetActive(false);
					}
				}
				raltavioGameGlobal.Singleton.Player.GetNowRestaurant().SetEmployeeActive(false);

                ms.Init();
		        ms.InitMoney();
			} 
			else
			{ 
				// An already open window ends the click here, so the New marker and UISkip below
				// are skipped.
				return;
			}
			transform.Find("New").gameObject.SetActive(false);
			GUIManager.singleton.UISkip(YouWantCall,false,false,true);
		}
		else
		{
			Debuger.LogError("你想要打开的窗口是空的");
		}
	}

}
