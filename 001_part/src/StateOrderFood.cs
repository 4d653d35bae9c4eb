/*
 * Plays the ordering animation at a table. When the clip is nearly done, it marks the menu
 * generated, tells the customer the order is taken, queues the menu at the restaurant and hands
 * control back to the host.
 */
using UnityEngine;

public class StateOrderFood : IStateBase {

    Animator animator;
    Menu menu;

    public StateOrderFood(AbstractPerson InPerson, Menu InMenu)
        : base(InPerson)
    {
        animator = host.m_animator;
        // The menu is kept unless all three flags are already set. In that case the error is
        // logged and menu stays null.
        if (!InMenu.IsGenerated || !InMenu.IsFinished || !InMenu.IsCanGiveToCustom)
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
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("diancai"))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Leave();
            }
        }
    }

    public override void Enter()
    {
        animator.Play("diancai");
		CommunicationManager.singleton.Say (CommunicationManager.PersonState.A2_2, host.gameObject, host.HostRestaurant, null);
    }

    public override void Leave()
    {
        menu.IsGenerated = true;
        menu.customer.NotifyCustomer(EmployeeInstruction.OrderFood);
        host.HostRestaurant.AddMenu(menu);
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
