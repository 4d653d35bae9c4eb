/*
 * Stands at the pickup point for just over one second, then marks each listed menu ready to give
 * to its customer and returns control to the host.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateTakeFood : IStateBase {
    
    float orderTime = 0;
    List<Menu> menuList;

    public StateTakeFood(AbstractPerson InPerson, List<Menu> InMenuList)
        : base(InPerson)
    {
        menuList = InMenuList;
    }

    public override void Update()
    {
        orderTime += Time.deltaTime;
        // Frame time accumulates here, so Leave runs on the first frame past one second.
        if (orderTime > 1)
        {
            Leave();
        }
    }

    public override void Enter()
    {
        host.m_animator.Play("zhanli");
    }

    public override void Leave()
    {
        for (int i = 0; i < menuList.Count; i++)
        {
            menuList[i].IsCanGiveToCustom = true;
        }
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
