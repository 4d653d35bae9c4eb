/*
 * Greeter on the shared state machine: it stands at its map slot and moves through idle states one
 * after another. Each time a bow or idle state ends it picks one of two idle clips at random, and
 * it bows when asked while idle.
 */
using System;

using UnityEngine;
public class Greeter : AbstractPerson
{


    #region 动作

    int[] idleAnimation = new int[] { Animator.StringToHash("Base.zhanli"), Animator.StringToHash("Base.keshui") };

    #endregion

    DelDo mGotoNextToDo;

    static float[] tempPos = new float[] { -2.5f, -7.5f };
    static int posIndex = 0;

    void Start()
    {
        InitData();
        if (HostRestaurant != null)
        {

            Transform p1 = HostRestaurant.Map.UsherTfPosition(EmployeeData.UpOrderClone - 1);
            transform.position = p1.position;
            transform.rotation = p1.rotation;
        }


        EnterState(new StateIdle(this, idleAnimation[0]));
    }

    public override void OnStateEnd(IStateBase state)
    {
        if (mGotoNextToDo != null)
        {
            mGotoNextToDo();
            mGotoNextToDo = null;
        }
        if (state.GetType() == typeof(StateBow) || state.GetType() == typeof(StateIdle))
        {
            // Random.Range with int bounds excludes the upper bound, so each of the two clips is
            // chosen with equal chance.
            int ran = UnityEngine.Random.Range(0, idleAnimation.Length);
            EnterState(new StateIdle(this, idleAnimation[ran]));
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
