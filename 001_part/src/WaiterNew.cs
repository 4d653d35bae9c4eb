/*
 * Drives a waiter through a state machine: each task enters a StateGoto and stores its follow-up
 * in mGotoNextToDo, which OnStateEnd runs when the walk ends. Ordering goes table, StateOrderFood,
 * then strolling. A pickup batch goes to the pickup point, then StateTakeFood, then one
 * StateSendFood trip per head menu until the list is empty. Strolling at half speed ends in a
 * random StateIdle and then strolls again. GotoAndDoMenu refuses work while IsIdle is false, which
 * the task methods set and GoAndSay clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaiterNew :AbstractPerson {

    Menu m_currentMenu;
    List<Menu> m_currentMenuList;
    GameObject plate;
    DelDo mGotoNextToDo;
    /// <summary>
    /// Animator state hashes for the two idle poses that GoAndSay picks between.
    /// </summary>
    int[] idleAnimation = new int[]{ Animator.StringToHash("Base.zhanli"), Animator.StringToHash("Base.cahan") };

    void Awake()
    {
        InitData();
        Transform temp = transform.Find("Bip01/Bip01 Prop1/Bone023/Daoju_Panzi01");
        if (temp!=null)
            plate = temp.gameObject;
        else
            Debuger.LogError(this.name + "没找到盘子");
        m_currentMenuList = new List<Menu>();
    }

    void OnEnable()
    {
		List<Vector3> pointsBuffer = this.HostRestaurant.Map.HumanBirthPostion (HumanType.server, 1);//获取服务员出生位置
        if (pointsBuffer.Count > 0)
        {
            this.transform.position = pointsBuffer[0];
        }
        GoAndSay();
    }

    /// <summary>
    /// Returns unfinished work to the restaurant before the menu references are dropped.
    /// </summary>
    void OnDisable()
    {
        OnWorkHandover();
        m_currentMenu = null;
        m_currentMenuList = new List<Menu>();
        IsIdle = true;
    }

    public void GotoAndDoMenu(Menu InMenu)
    {
        if (!IsIdle)
        {
            Debuger.LogError("我现在很忙");
            return;
        }
        // Only an untouched menu (all flags false) starts an order trip; anything else is logged
        // and dropped.
        if (!InMenu.IsGenerated && !InMenu.IsFinished && !InMenu.IsCanGiveToCustom)
        {
            m_currentMenu = InMenu;
            GotoAndOrder(InMenu);
        }
        else
        {
            Debuger.LogError("不是我该处理的");
            m_currentMenu = null;
        }

    }

    public void GotoAndDoMenu(List<Menu> InMenuList)
    {
        if (!IsIdle)
        {
            Debuger.LogError("我现在很忙");
            return;
        }
        for (int i = 0; i < InMenuList.Count; i++)
        {
            var temp = InMenuList[i];
            if (!temp.IsGenerated || !temp.IsFinished || temp.IsCanGiveToCustom)//判断是否已经做菜
            {
                Debuger.LogError("送餐队列出错");
            }
        }
        // The caller's list object is stored rather than copied, so the later RemoveAt calls
        // change it for the caller too. Flag mismatches are only logged.
        m_currentMenuList = InMenuList;
        GotoAndTakeFoods(InMenuList);
    }

    void GotoAndOrder(Menu InMenu)
    {
		mGotoNextToDo = () => { EnterState(new StateOrderFood(this, InMenu)); };
        ReturnData retrunValue = this.HostRestaurant.Map.positionToTable(HumanType.server, this.transform, InMenu.deskId, InMenu.seatId);
        EnterState(new StateGoto(this, retrunValue, m_speed));
        m_animator.Play("zou");
        IsIdle = false;
    }

    void GotoAndTakeFoods(List<Menu> InMenuList)
    {
        mGotoNextToDo = () => { EnterState(new StateTakeFood(this, InMenuList)); };
        ReturnData retrunValue = this.HostRestaurant.Map.TransformToPoint(HumanType.server, this.transform, PointType.qucankouServer, null);
        EnterState(new StateGoto(this, retrunValue, m_speed));
        m_animator.Play("zou");
        IsIdle = false;
    }

    void GotoAndSendFoods(List<Menu> InMenuList)
    {
        // Each trip serves only the head menu; OnStateEnd removes it and calls back here for the
        // next one.
        mGotoNextToDo = () => { EnterState(new StateSendFood(this, InMenuList[0])); };
        ReturnData retrunValue = this.HostRestaurant.Map.positionToTable(HumanType.server, this.transform, InMenuList[0].deskId, InMenuList[0].seatId);
        EnterState(new StateGoto(this, retrunValue, m_speed));
        m_animator.Play("duancaizou");
        plate.SetActive(true);
        IsIdle = false;
    }

    void GoAndSay()
    {
        mGotoNextToDo = () => 
        {
            int ran = Random.Range(0, idleAnimation.Length);
            EnterState(new StateIdle(this, idleAnimation[ran]));
        };
		ReturnData retrunValue = this.HostRestaurant.Map.TransformToPoint(HumanType.server, this.transform, PointType.saunter, null);
        // IsIdle is set true here, so new work may replace the stroll.
        EnterState(new StateGoto(this, retrunValue, m_speed / 2));
        m_animator.Play("zou");
        IsIdle = true;
    }

    public override void OnStateEnd(IStateBase state)
    {
        // The pending follow-up runs first and is then cleared, so it fires once, at the end of
        // the StateGoto it was queued with. For example, after the walk to a table it enters
        // StateOrderFood; when that state ends, the field is null and only the type checks below
        // apply.
        if (mGotoNextToDo != null)
        {
            mGotoNextToDo();
            mGotoNextToDo = null;
        }
        if (state.GetType() == typeof(StateOrderFood) || state.GetType() == typeof(StateIdle))
        {
            GoAndSay();
            m_currentMenu = null;
        }
        if (state.GetType() == typeof(StateTakeFood))
        {
            GotoAndSendFoods(m_currentMenuList);
        }
        if (state.GetType() == typeof(StateSendFood))
        {
            m_currentMenuList.RemoveAt(0);
            if (m_currentMenuList.Count > 0)
            {
                GotoAndSendFoods(m_currentMenuList);
            }
            else
            {
                plate.SetActive(false);
                GoAndSay();
            }
        }
    }

    public override void OnWorkHandover()
    {
        // Runs only for a busy waiter whose loaded level index equals ScenesLevel.UI's hash code.
        // A pending order gets IsGenerated cleared and is requeued; pending deliveries get
        // IsCanGiveToCustom cleared and are requeued. Having both or neither is logged.
        if (!IsIdle && m_currentMenuList != null && Application.loadedLevel == ScenesLevel.UI.GetHashCode())
        {
            if (m_currentMenu != null && m_currentMenuList.Count == 0)
            {	
                m_currentMenu.IsGenerated = false;
                HostRestaurant.AddMenu(m_currentMenu);
            }
            else if (m_currentMenu == null && m_currentMenuList.Count > 0)
            {
                for (int i = 0; i < m_currentMenuList.Count; i++)
                {
                    m_currentMenuList[i].IsCanGiveToCustom = false;
                    HostRestaurant.AddMenu(m_currentMenuList[i]);
                }
            }
            else
                Debuger.LogError("工作交接有点问题");
        }
    }

    public override void CancelOrder(int id)
    {
        // An order in progress is dropped whatever the id, and the waiter goes back to strolling.
        if (m_currentMenu != null && !IsIdle)
        {
            GoAndSay();
            m_currentMenu = null;
        }
        else if (m_currentMenuList.Count > 0 && !IsIdle)
        {
            for (int i = 0; i < m_currentMenuList.Count; i++)
            {
                if (m_currentMenuList[i].menuId == id)
                {
                    m_currentMenuList.RemoveAt(i);
                    // If the removed menu was the one being carried and others remain, the trip is
                    // re-routed to the new head's table.
                    if (i == 0 && plate.activeSelf && m_currentMenuList.Count > 0)
                        GotoAndSendFoods(m_currentMenuList);
                    break;
                }
            }
            if (m_currentMenuList.Count == 0)
            {
                IsIdle = true;
                plate.SetActive(false);
                GoAndSay();
            }
        }
        else
        {
            Debuger.LogError("不是我该取消的订单-----MenuId：" + id
                                      + "原因：m_currentMenu :" + (m_currentMenu == null)
                                      + " count --" + m_currentMenuList.Count + ";" + IsIdle);
        }
    }

    void OnDestroy()
    {
        OnWorkHandover();
    }
}
