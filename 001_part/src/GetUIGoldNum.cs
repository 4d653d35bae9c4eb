/*
 * On Awake, if ClientMoneyCount exists, this seeds it with the day's starting gold, stores the UI
 * gold derived from the player's gold, and refreshes the gold display.
 */
using UnityEngine;

public class GetUIGoldNum : MonoBehaviour
{
    public int CurrentUIGoldNum = 0;

    private void Awake()
    {
        if (ClientMoneyCount.singleton != null)
        {
            ClientMoneyCount.singleton.Init(SystemDataManager.m_DayMoney);//配置表每天的初始金币值
            CurrentUIGoldNum = ClientMoneyCount.singleton.GetCurrentUIGold(raltavioGameGlobal.Singleton.Player.RoleGold);
            
                ClientMoneyCount.singleton.ChangeGoldUINum();
        }
    }
}
