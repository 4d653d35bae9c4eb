using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One guest of a CustomerGroup. It walks the paths its group or the CustomerManager gives it and
/// tells the group when it has arrived; the group decides what comes next.
/// </summary>
public class CustomerAlone : Person
{
    /// <summary>The guest's kind (B1 to B5 by model; friends are "F"), which sets its pace.</summary>
    public string cusType;
    public Transform dishTrans;
    public CustomerGroup fatherCus;
    public Transform fatherTrans;
    public raltavioGameObjectRestaurant restaurant;
    /// <summary>Place in the group, from 1.</summary>
    public int whichOne;
    public Animator animator;

    private List<Vector3> road;
    private CustomerGroup.CusState walkState;
    private bool walking;
    private bool lookOnArrival;
    private Vector3 lookAt;
    private GameObject umbrella;

    /// <summary>
    /// Picks up the model's animator and its umbrella (child "Yusan", folded until it rains).
    /// </summary>
    public void GetItemsAlready()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        Transform found = FindDeep(transform, "Yusan");
        if (found != null)
        {
            umbrella = found.gameObject;
            umbrella.SetActive(false);
        }
    }

    public void ShowUmbrella(bool InShow)
    {
        if (umbrella != null)
        {
            umbrella.SetActive(InShow);
        }
    }

    /// <summary>
    /// Sets off along the path at once; on arrival the group hears of it with this state.
    /// </summary>
    public void GoRightNow(List<Vector3> InPath, CustomerGroup.CusState InState)
    {
        Walk(InPath, InState, false, Vector3.zero);
    }

    /// <summary>
    /// Moves up the gate queue from slot InStart to slot InEnd.
    /// </summary>
    public void GoAheadAtQueueIn(int InStart, int InEnd, CustomerGroup.CusState InState)
    {
        GoAheadInQueue(PointType.frontGate, InStart, InEnd, InState);
    }

    /// <summary>
    /// Moves up the till queue from slot InStart to slot InEnd.
    /// </summary>
    public void GoAheadAtQueueOut(int InStart, int InEnd, CustomerGroup.CusState InState)
    {
        GoAheadInQueue(PointType.cashierCustomer, InStart, InEnd, InState);
    }

    private void GoAheadInQueue(PointType InQueue, int InStart, int InEnd, CustomerGroup.CusState InState)
    {
        if (fatherCus != null && whichOne == 1)
        {
            fatherCus.queueIndex = InEnd;
        }
        ReturnData rd = restaurant.Map.CustomerMoveInQueue(InQueue, InStart, InEnd);
        Walk(rd.path, InState, true, rd.lookAtVector3);
    }

    /// <summary>
    /// Sets off along the path (a null or empty path arrives on the next frame), looking at
    /// InLookAt on arrival when InLook is set.
    /// </summary>
    public void Walk(List<Vector3> InPath, CustomerGroup.CusState InState, bool InLook, Vector3 InLookAt)
    {
        road = InPath;
        walkState = InState;
        lookOnArrival = InLook;
        lookAt = InLookAt;
        walking = true;
        InitMove();
        Play("zou");
        if (fatherCus != null)
        {
            fatherCus.OnCustomerSetOff(this, InState);
        }
    }

    public void Play(string InClip)
    {
        if (animator != null)
        {
            animator.Play(InClip);
        }
    }

    void Update()
    {
        if (!walking)
        {
            return;
        }
        Move(road, animator);
        if (!finished)
        {
            return;
        }
        walking = false;
        if (lookOnArrival)
        {
            transform.LookAt(lookAt);
        }
        Play("zhanli");
        if (fatherCus != null)
        {
            fatherCus.OnCustomerArrived(this, walkState);
        }
    }

    private static Transform FindDeep(Transform InParent, string InName)
    {
        foreach (Transform child in InParent)
        {
            if (child.name == InName)
            {
                return child;
            }
            Transform found = FindDeep(child, InName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
