/*
 * Idle state: plays the clip passed in as a hash and leaves once a state tagged Idle has played
 * through at least once.
 */
using UnityEngine;


public class StateIdle : IStateBase
{
    Animator animator;
    int clipName;
    public StateIdle(AbstractPerson InPerson, int InClip)
        : base(InPerson)
    {
        animator = host.m_animator;
        clipName = InClip;
    }
    public override void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
        {
            // normalizedTime above 1 means one full play has passed; a clip without the Idle tag
            // never ends this state.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                Leave();
            }
        }
    }
    public override void Enter()
    {
        host.m_animator.Play(clipName);
        if (CommunicationManager.singleton != null)
        {
            CommunicationManager.singleton.Say(CommunicationManager.PersonState.A1_1, host.gameObject, host.HostRestaurant);
        }
    }
    public override void Leave()
    {
        host.OnLeaveState();
    }
    public override void Interrupt()
    {
    }
}
