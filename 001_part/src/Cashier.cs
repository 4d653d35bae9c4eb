/*
 * Cashier on the shared state machine: after moving to its map slot it bows when asked while idle,
 * and goes back to an idle state when the bow ends.
 */
using UnityEngine;
public class Cashier : AbstractPerson
{

    DelDo mGotoNextToDo;

    #region 动作

    private int idleAnimation = Animator.StringToHash("Base.zhanli");

    #endregion

    void Start()
    {
        InitData();
        if (HostRestaurant != null)
        {

            // UpOrderClone is treated as one-based, so slot 1 maps to index 0.
            Transform p1 = HostRestaurant.Map.CashierTfPosition(EmployeeData.UpOrderClone - 1);
            transform.position = p1.position;
            transform.rotation = p1.rotation;
        }
    }

    public override void OnStateEnd(IStateBase state)
    {
        if (mGotoNextToDo != null)
        {
            mGotoNextToDo();
            mGotoNextToDo = null;
        }
        // Only a finished bow leads back into idle; when an idle state ends, nothing new is
        // entered and the cashier is left with no state.
        if (state.GetType() == typeof(StateBow))
        {
            EnterState(new StateIdle(this, idleAnimation));
            IsIdle = true;
        }

    }

    #region 动作
    public void Blow()
    {
        if (IsIdle)
        {
            EnterState(new StateBow(this));
            IsIdle = false;
        }

    }
    #endregion
}
