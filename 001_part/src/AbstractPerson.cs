/*
 * Base component for state-driven staff: it finds its employee record through the scene hierarchy,
 * holds one current IStateBase, and ticks that state every frame. EnterState binds the host before
 * calling Enter. The state later calls OnLeaveState, which unbinds and clears it and then passes
 * the finished state to the overridable OnStateEnd, where subclasses choose the next state.
 */
using UnityEngine;
using System;

public class AbstractPerson : MonoBehaviour
{
    public raltavioGameObjectEmployee EmployeeData
    {
        get;
        set;
    }
    public raltavioGameObjectRestaurant HostRestaurant
    {
        get;
        set;
    }
    public Animator m_animator;

    private IStateBase _currentState;
    public float m_speed = 2.5f;

    public bool IsIdle = true;

    protected void InitData()
    {
        m_animator = GetComponent<Animator>();
        // The parent object's name must parse as an integer role ID and this object's own name as
        // an employee ID; Convert.ToInt32 throws if either is not numeric.
        int roleID = Convert.ToInt32(transform.parent.name);
        raltavioGameObjectPlayer player = raltavioGameGlobal.Singleton.GetPlayerByRoleID(roleID);
        if (player == null)
        {
            Debuger.LogError(roleID + "玩家未找到");
            return;
        }
        EmployeeData = player.GetEmployeeById(Convert.ToInt32(name));
        if (EmployeeData == null)
        {
            Debuger.LogError(name + "员工未找到");
            return;
        }

        HostRestaurant = EmployeeData.HostRestaurant;
        if (HostRestaurant == null)
        {
            Debuger.LogError("HostRestaurant未找到");
        }
        m_speed = EmployeeData.Data.MoveSpeed;
    }

    public IStateBase GetCurrentState()
    {
        return _currentState;
    }
    /// <summary>
    /// 进入状态
    /// </summary>
    /// <param name="InState"></param>
    public void EnterState(IStateBase InState)
    {
        // The host is bound before Enter so the state can already use it inside Enter.
        _currentState = InState;
        _currentState.SetHost(this);
        InState.Enter();
    }
    /// <summary>
    /// 当状态结束
    /// </summary>
    internal void OnLeaveState()
    {
        // The ended state is kept in a local because the field is cleared before OnStateEnd runs;
        // this lets an override call EnterState there without the new state being wiped
        // afterwards.
        IStateBase temp = _currentState;
        _currentState.SetHost(null);
        _currentState = null;
        OnStateEnd(temp);
    }
    /// <summary>
    /// 一个状态结束
    /// </summary>
    public virtual void OnStateEnd(IStateBase state)
    {
    }
    public virtual void OnWorkHandover()
    {
    }

    public virtual void CancelOrder(int id) { }
    void Update()
    {
        // With no current state the object does nothing per frame.
        if (GetCurrentState() != null)
        {
            GetCurrentState().Update();
        }
    }
}
