/*
 * Plays the plate-placing animation at the table. Near its end it tells the customer to take the
 * food, clears the menu's handler and returns control to the host.
 */
using UnityEngine;

public class StateSendFood : IStateBase {

    Animator animator;
    Menu menu;

    public StateSendFood(AbstractPerson InPerson, Menu InMenu)
        : base(InPerson)
    {
        animator = host.m_animator;
        // Only a menu with all three flags set is accepted; anything else leaves menu null.
        if (InMenu.IsGenerated && InMenu.IsFinished && InMenu.IsCanGiveToCustom)
        {
            menu = InMenu;           
        }
        else
        {
            Debuger.LogError("不是我该处理的");
            Debug.DebugBreak();
        }
    }

    public override void Update()
    {
        
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("fangcai"))
        {
            // Passing 0.9 of the clip counts as done.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
            {
                Leave();
            }
          
        }
    }

    public override void Enter()
    {
        host.m_animator.Play("fangcai");
    }

    public override void Leave()
    {
        menu.customer.NotifyCustomer(EmployeeInstruction.TakeFood);
        menu.handler = null;
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
