using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of everyone who walks a restaurant: staff (Waiter, Kitchener, Greeters, Cashiers and their
/// manager), customers, visitors and cars. A subclass calls Move with its path every frame from its
/// own Update; finished turns true once the last point is reached, and InitMove starts a new walk.
/// </summary>
public class Person : INetWork
{
    /// <summary>Walk clip pace: an animator plays at speed 1 when the person walks this fast.</summary>
    const float WALK_CLIP_SPEED = 2.5f;

    public raltavioGameObjectEmployee EmployeeData
    {
        get;
        set;
    }
    public raltavioGameObjectRestaurant HostRestaurant
    {
        get;
        set;
    }
    /// <summary>Metres per second along the path.</summary>
    public float speed = 2.5f;
    /// <summary>True once the current path has been walked to its end.</summary>
    public bool finished;

    private int pathIndex;
    private List<Vector3> walkingPath;

    /// <summary>
    /// For staff: the role ID is the parent object's name and the employee ID this object's name
    /// (as raltavioDrawGameObject names them); fills EmployeeData, HostRestaurant and speed.
    /// </summary>
    protected void InitData()
    {
        int roleID;
        int employeeID;
        if (transform.parent == null || !int.TryParse(transform.parent.name, out roleID) || !int.TryParse(name, out employeeID))
        {
            Debuger.LogError(name + " 不是员工对象");
            return;
        }
        raltavioGameObjectPlayer player = raltavioGameGlobal.Singleton.GetPlayerByRoleID(roleID);
        if (player == null)
        {
            Debuger.LogError(roleID + "玩家未找到");
            return;
        }
        EmployeeData = player.GetEmployeeById(employeeID);
        if (EmployeeData == null)
        {
            Debuger.LogError(name + "员工未找到");
            return;
        }
        HostRestaurant = EmployeeData.HostRestaurant;
        if (HostRestaurant == null)
        {
            Debuger.LogError("HostRestaurant未找到");
        }
        speed = EmployeeData.Data.MoveSpeed;
    }

    /// <summary>
    /// Starts a new walk: the next Move begins at the first point of the path it is given.
    /// </summary>
    public void InitMove()
    {
        pathIndex = 0;
        walkingPath = null;
        finished = false;
    }

    /// <summary>
    /// Walks speed * Time.deltaTime along the path, facing the way it goes; a point reached is left
    /// behind and the walk goes on to the next in the same frame. Sets finished at the last point
    /// (at once for an empty or null path). A different path object starts from its first point.
    /// </summary>
    public void Move(List<Vector3> path)
    {
        if (finished)
        {
            return;
        }
        if (path == null || path.Count == 0)
        {
            finished = true;
            return;
        }
        if (!ReferenceEquals(path, walkingPath))
        {
            walkingPath = path;
            pathIndex = 0;
        }
        float step = speed * Time.deltaTime;
        Vector3 position = transform.position;
        while (pathIndex < path.Count)
        {
            Vector3 to = path[pathIndex] - position;
            float distance = to.magnitude;
            Vector3 flat = new Vector3(to.x, 0, to.z);
            if (flat.magnitude > 0.0001f)
            {
                transform.forward = flat;
            }
            if (step < distance)
            {
                position = position + to * (step / distance);
                step = 0;
                break;
            }
            position = path[pathIndex];
            step -= distance;
            pathIndex++;
        }
        transform.position = position;
        if (pathIndex >= path.Count)
        {
            finished = true;
        }
    }

    /// <summary>
    /// As Move(path), and keeps the animator's clip pace in step with the walking speed while the
    /// walk lasts (back to 1 at its end).
    /// </summary>
    public void Move(List<Vector3> path, Animator animator)
    {
        Move(path);
        if (animator != null)
        {
            animator.speed = finished ? 1f : speed / WALK_CLIP_SPEED;
        }
    }

    /// <summary>
    /// Drops the order with this menu ID; staff who handle orders override it.
    /// </summary>
    public virtual void CancelOrder(int id)
    {
    }

    /// <summary>
    /// The employee's level changed: take the walking speed of the figures again.
    /// </summary>
    public void LevelNumUp()
    {
        if (EmployeeData != null && EmployeeData.Data != null)
        {
            speed = EmployeeData.Data.MoveSpeed;
        }
    }
}
