/*
 * Serving state: plays the standing clip and, after 40% of it, gives the menu back to the
 * restaurant before leaving. The constructor keeps the menu only if it is generated, finished and
 * not yet given.
 */
using UnityEngine;
public class StatePutFood : IStateBase
{
    Animator animator;
    Menu menu;
    public StatePutFood(AbstractPerson InPerson, Menu InMenu)
        : base(InPerson)
    {
        animator = host.m_animator;
        if (InMenu.IsGenerated && InMenu.IsFinished && InMenu.IsCanGiveToCustom == false)
        {
            menu = InMenu;
        }
        else
        {
            Debuger.LogError("不是我该处理的");
        }
    }
    public override void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("zhanli"))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f)
            {
                Leave();
            }
        }
    }
    public override void Enter()
    {
        animator.Play("zhanli");
    }
    public override void Leave()
    {
        // AddMenu runs before OnLeaveState, so the menu is back with the restaurant before the
        // host picks its next state.
        host.HostRestaurant.AddMenu(menu);
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
