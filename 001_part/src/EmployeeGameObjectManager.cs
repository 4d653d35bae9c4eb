/*
 * Hands a restaurant's pending menus to its staff. SC_SyncData must run first to fill the
 * per-profession lists. After that, Logic runs every 0.1 s and looks only at the head of
 * m_MenuList. Its IsGenerated, IsFinished and IsCanGiveToCustom flags decide whether an idle
 * waiter takes the order, an idle kitchener cooks it, or an idle waiter collects every ready menu
 * at once. Menus leave the list when handed over; disabling the object drops all queued menus and
 * cancels work held by kitcheners and waiters.
 */
using System.Collections.Generic;

using UnityEngine;
public class EmployeeGameObjectManager : Person
{
    private raltavioGameObjectRestaurant HostRestaurant;
    public List<Person> m_Waiters;
    public List<Person> m_Kitcheners;
    public List<Person> m_Greeters;
    public List<Person> m_Cashiers;
    public List<Menu> m_MenuList = new List<Menu>();

    void Start()
    {
        // Polling starts at once with a 0.1 second interval; Logic is found by its name as a
        // string, so renaming it breaks this call without a compile error.
        InvokeRepeating("Logic", 0, 0.1f);
    }

    void OnDisable()
    {
        // Food objects spawned for queued menus are destroyed before the list is cleared, so none
        // stay in the scene.
        for (int i = 0; i < m_MenuList.Count; i++)
        {
            if (null != m_MenuList[i].foodObj)
            {
                Destroy(m_MenuList[i].foodObj);
            }
        }
        m_MenuList.Clear();
        for (int i = 0; i < m_Kitcheners.Count; i++)
        {
            (m_Kitcheners[i] as Kitchener).CancelOrderAll();
        }
        for (int i = 0; i < m_Waiters.Count; i++)
        {
            (m_Waiters[i] as Waiter).CancelOrderAll();
        }
    }

    void OnEnable()
    {
        // The lists are filled only by SC_SyncData; before that call OnEnable skips repositioning.
        if (m_Kitcheners != null && m_Waiters != null)
        {
            for (int i = 0; i < m_Kitcheners.Count; i++)
            {
                (m_Kitcheners[i] as Kitchener).InitPos();
            }
            for (int i = 0; i < m_Waiters.Count; i++)
            {
                (m_Waiters[i] as Waiter).InitPos();
            }
        }
    }
    public void SC_SyncData(raltavioGameObjectRestaurant InRest)
    {
        HostRestaurant = InRest;
        m_Waiters = HostRestaurant.GetEmployeeScriptByProfession(EEmployeeProfession.Waiter);
        m_Kitcheners = HostRestaurant.GetEmployeeScriptByProfession(EEmployeeProfession.Kitchener);
        m_Greeters = HostRestaurant.GetEmployeeScriptByProfession(EEmployeeProfession.Greeter);
        m_Cashiers = HostRestaurant.GetEmployeeScriptByProfession(EEmployeeProfession.Cashier);
    }
    public void AddMenu(Menu InMenu)
    {
        m_MenuList.Add(InMenu);
        InMenu.handler = this;
    }
    public override void CancelOrder(int id)
    {
        // Only the first menu with a matching id is removed; if none matches, an error is logged
        // and the list is unchanged.
        for (int i = 0; i < m_MenuList.Count; i++)
        {
            if (m_MenuList[i].menuId == id)
            {
                m_MenuList.RemoveAt(i);
                return;
            }

        }
        Debuger.LogError("不是我该取消的订单-----MenuId：" + id);
    }

    void Logic()
    {
        //主逻辑
        if (m_MenuList.Count > 0)
        {
            // Example: a head menu with flags (false, false, false) goes to an idle waiter, (true,
            // false, false) to an idle kitchener, and (true, true, false) to an idle waiter along
            // with every other ready menu. Any other combination, or no idle worker, leaves the
            // head where it is, and the menus behind it wait until a later tick.
            if (!m_MenuList[0].IsGenerated && !m_MenuList[0].IsFinished && !m_MenuList[0].IsCanGiveToCustom)
            {
                //取得空闲员工
                Person emp = CheckIdleEmployee(m_Waiters);
                if (emp != null)
                {
                    (emp as Waiter).Notify(m_MenuList[0]);
                    m_MenuList.RemoveAt(0);
                }
            }
            else if (m_MenuList[0].IsGenerated && !m_MenuList[0].IsFinished && !m_MenuList[0].IsCanGiveToCustom)
            {
                //取得空闲员工
                Person emp = CheckIdleEmployee(m_Kitcheners);
                if (emp != null)
                {
                    (emp as Kitchener).NotifyKitchenerToCooing(m_MenuList[0]);
                    m_MenuList.RemoveAt(0);
                }
            }
            else if (m_MenuList[0].IsGenerated && m_MenuList[0].IsFinished && !m_MenuList[0].IsCanGiveToCustom)
            {
                //取得空闲员工
                Person emp = CheckIdleEmployee(m_Waiters);
                if (emp != null)
                {
                    // All ready menus are gathered, not just the head, so one waiter carries them
                    // together; i-- keeps the loop from skipping the element that shifts into the
                    // removed slot.
                    List<Menu> tempmenu = new List<Menu>();
                    for (int i = 0; i < m_MenuList.Count; i++)
                    {
                        if (m_MenuList[i].IsGenerated && m_MenuList[i].IsFinished && !m_MenuList[i].IsCanGiveToCustom)
                        {
                            tempmenu.Add(m_MenuList[i]);
                            m_MenuList.RemoveAt(i);
                            i--;
                        }
                    }

                    (emp as Waiter).Notify(tempmenu);
                }
            }
        }
    }
    /// <summary>
    /// 取出一个空闲员工
    /// </summary>
    /// <returns></returns>
    Person CheckIdleEmployee(List<Person> InList)
    {
        for (int i = 0; i < InList.Count; i++)
        {
            // Matching uses the exact runtime type, so only Kitchener and Waiter instances can be
            // returned; the first idle one in list order wins, and null means all are busy.
            if (InList[i].GetType() == typeof(Kitchener))
            {
                if ((InList[i] as Kitchener).kitchenerState == Kitchener.KitchenerState.Idle)
                {
                    return InList[i];
                }
            }
            else if (InList[i].GetType() == typeof(Waiter))
            {
                if ((InList[i] as Waiter).currentState == EWaiterState.Idle)
                {
                    return InList[i];
                }
            }
        }
        return null;
    }
    public void MakeBlow(EEmployeeProfession InEmployee)
    {
        // Only cashiers and greeters bow; other professions are ignored.
        if (InEmployee == EEmployeeProfession.Cashier)
        {
            for (int i = 0; i < m_Cashiers.Count; i++)
            {
                (m_Cashiers[i] as Cashiers).Blow();
            }
        }
        else if (InEmployee == EEmployeeProfession.Greeter)
        {
            for (int i = 0; i < m_Greeters.Count; i++)
            {
                (m_Greeters[i] as Greeters).Blow();
            }
        }

    }
}
