/*
 * Bow state: plays the bow clip on Enter and leaves once that clip is over 95% through, so the
 * host can pick its next state.
 */
using UnityEngine;

public class StateBow : IStateBase
{
    Animator animator;
    public StateBow(AbstractPerson InPerson)
        : base(InPerson)
    {
        animator = host.m_animator;
    }
    public override void Update()
    {
        // Checking the clip name first skips frames where the Animator has not switched to the bow
        // clip yet.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("jugong"))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                Leave();
            }
        }
    }
    public override void Enter()
    {
        animator.Play("jugong");
    }
    public override void Leave()
    {
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
