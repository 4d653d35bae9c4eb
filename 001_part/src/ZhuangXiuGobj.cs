/*
 * Enters the restaurant's decoration mode when its button is clicked. OnClick acts only for the
 * restaurant's host player, only when decorate mode is off and only when the Decorate panel is
 * inactive. It then sets ConstValue.isDecorateMode; hides the main UI, customers, NPCs, roles and
 * employees; initialises the MakeSure panel; and switches to the Decorate panel through
 * GUIManager.UISkip.
 */
using UnityEngine;

public class VirualMeshData 
{
}

/// <summary>
/// 餐厅装修按钮 the Zhangxiu button
/// </summary>
public class ZhuangXiuGobj : MonoBehaviour
{
    private GameObject m_ZhuangXiu;         //装修界面 the zhangxiu ui
    private MakeSure ms;

    // Use this for initialization
    void Start()
    {
        // Attaches a SoundYouWantPlay component set to the body sound when the button starts.
        gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;
    }


    void OnClick()
    {
        if (raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer != raltavioGameGlobal.Singleton.Player)
        {
            return;
        }

        if (ConstValue.isDecorateMode)
        {
            return;
        }

        //首次获取
        if (m_ZhuangXiu == null)
        {
            //装修界面对象
            m_ZhuangXiu = GameObject.Find("UISystem").transform.Find("Decorate").gameObject;

            // The panel and MakeSure are looked up on the first click and cached, so later clicks
            // reuse both references.
            ms = m_ZhuangXiu.transform.Find("MakeSure").GetComponent<MakeSure>();
        }

        //界面没打开
        if (!m_ZhuangXiu.activeSelf)
        {
            ConstValue.isDecorateMode = true;           // 装修模式

            // 关闭之前界面的相关设置
            GUIManager.singleton.IsAllMainUIDisplay(false);


            if (DecorateFillGrid.singleton)
            {
                //恢复物品列表
                DecorateFillGrid.singleton.UIUp();
            }
            //NPC
            raltavioGameObjectRestaurant rt = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID);
            if (rt != null)
            {
                rt.CusManager.HideCustomer();     //隐藏顾客
                rt.EveNpcManager.HideNpc();		  //隐藏NPC
                rt.roleManager.HideRole();		  //隐藏角色

            }
                Transform npc = GameObject.Find("NPC").transform;
                if (npc != null)
                {
                    // Every direct child of the NPC object is also deactivated, in addition to
                    // what the restaurant's managers hide.
                    foreach (Transform t in npc)
                    {
                        t.gameObject.SetActive(false);
                    }
                }
            

            //隐藏女服务员
            raltavioGameGlobal.Singleton.Player.GetNowRestaurant().SetEmployeeActive(false);

            ms.Init();
            ms.InitMoney();
        }
        else
        {
            return;
        }

        // Tutorial mode passes true as the third UISkip flag; the other flags are the same.
        if (TutorialManager.isInTutorialMode)
        {
            GUIManager.singleton.UISkip(m_ZhuangXiu, false, true, true);
        }
        else
            GUIManager.singleton.UISkip(m_ZhuangXiu, false, false, true);
    }



}
