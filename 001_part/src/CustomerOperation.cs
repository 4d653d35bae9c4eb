using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Watches the patience of a restaurant's guests once a second, with the limits the
/// CustomerManager read from the system table (seconds; 0 means no limit): the first group of the
/// gate queue gives up after waitForQueueInTime, a seated group leaves when no waiter has taken its
/// order within waitForOrderTime, or no food came within waitForServiceTime.
/// </summary>
public class CustomerOperation : MonoBehaviour
{
    public raltavioGameObjectRestaurant restaurant;

    public void InitData(raltavioGameObjectRestaurant InRestaurant)
    {
        restaurant = InRestaurant;
        CancelInvoke("CheckPatience");
        InvokeRepeating("CheckPatience", 1, 1);
    }

    void CheckPatience()
    {
        CustomerManager manager = restaurant != null ? restaurant.CusManager : null;
        if (manager == null || manager.CustomerNow == null)
        {
            return;
        }
        // Copied: a group that leaves may change the manager's lists.
        List<CustomerGroup> groups = new List<CustomerGroup>(manager.CustomerNow);
        for (int i = 0; i < groups.Count; i++)
        {
            CustomerGroup group = groups[i];
            if (group == null)
            {
                continue;
            }
            switch (group.state)
            {
                case CustomerGroup.CusState.queueingIn:
                case CustomerGroup.CusState.queueingInAhead:
                    if (group.startQueueInTimeCounter && OverLimit(group.waitTime, manager.waitForQueueInTime))
                    {
                        group.GiveUpQueue();
                    }
                    break;
                case CustomerGroup.CusState.waitOrder:
                    if (OverLimit(group.waitTime, manager.waitForOrderTime))
                    {
                        group.LeaveUnserved();
                    }
                    break;
                case CustomerGroup.CusState.waitFood:
                    if (OverLimit(group.waitTime, manager.waitForServiceTime))
                    {
                        group.LeaveUnserved();
                    }
                    break;
            }
        }
    }

    private static bool OverLimit(float InWaited, int InLimit)
    {
        return InLimit > 0 && InWaited > InLimit;
    }
}
