/*
 * Cooking state for the shared state machine: it plays the cooking clip and, once the clip passes
 * a threshold, marks the menu finished and returns control to the host. The constructor keeps the
 * menu only if it is generated, not finished and not yet given.
 */
using System.Collections.Generic;

using UnityEngine;
public class StateCooking : IStateBase
{
    Animator animator;
    Menu menu;
    float time = 0.9f;
    public StateCooking(AbstractPerson InPerson, Menu InMenu)
        : base(InPerson)
    {
        animator = host.m_animator;
        // The Animator's object name is matched against employee IDs; a cook with 4 or 5 stars
        // finishes after 10% of the clip instead of 90%.
        List<raltavioGameObjectEmployee> list = raltavioGameGlobal.Singleton.Player.GetDataByDevelop(EEmployeeProfession.Kitchener);
        foreach (raltavioGameObjectEmployee item in list)
        {
            if (item.ItemData.ID.ToString() == animator.name)
            {
                if(item.Data.Star ==4 || item.Data.Star == 5)
                {
                    time = 0.1f;
                }
                break;
            }
        }
        if (InMenu.IsGenerated && !InMenu.IsFinished && InMenu.IsCanGiveToCustom == false)
        {
            menu = InMenu;
        }
        else
        {
            Debuger.LogError("不是我该处理的" + InMenu.IsGenerated + ":" + InMenu.IsFinished + ":" + InMenu.IsCanGiveToCustom);
        }
    }
    public override void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("zuofan"))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > time)
            {
                Leave();
            }
        }
    }
    public override void Enter()
    {
        animator.Play("zuofan");
    }
    /// <summary>
    /// 目前先在这里加
    /// </summary>
    public override void Leave()
    {
        this.menu.IsFinished = true;
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
