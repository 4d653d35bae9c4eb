using UnityEngine;

public class GetUIGoldNum : MonoBehaviour
{
    public int CurrentUIGoldNum = 0;

    private void Awake()
    {
        // Init is called before the null check below, so that check does not cover this call.
        ClientMoneyCount.singleton.Init(SystemDataManager.m_DayMoney);//配置表每天的初始金币值
        if (ClientMoneyCount.singleton != null)
        {
            CurrentUIGoldNum = ClientMoneyCount.singleton.GetCurrentUIGold(raltavioGameGlobal.Singleton.Player.RoleGold);
            
                ClientMoneyCount.singleton.ChangeGoldUINum();
        }
    }
}
