/*
 * Cashier that drives its Animator directly instead of through states: it moves to its map slot,
 * then once a second picks a new idle clip if the current one has nearly finished. Blow plays a
 * fixed clip right away.
 */
using System;

using UnityEngine;
public class Cashiers : Person
{
    Animator animator;
    private ReturnData returnvalue;

    #region 动作

    private int idleAnimation = Animator.StringToHash("Base.zhanli");

    #endregion

    public void Start()
    {
        animator = transform.GetComponent<Animator>();
        InitData();
        if (HostRestaurant != null)
        {
            Transform p1 = HostRestaurant.Map.CashierTfPosition(EmployeeData.UpOrderClone - 1);
            transform.position = p1.position;
            transform.rotation = p1.rotation;
        }

        InvokeRepeating("AnimRandom", 0, 1);
    }

    #region 动作
    public void Blow()
    {
        animator.Play("shouyin");
    }

    void AnimRandom()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
        {
            // A roll of 0–7 (80%) picks the first clip and 8–9 (20%) the second.
            int ran = UnityEngine.Random.Range(0, 10);
            if (ran < 8)
            {
                animator.Play("zhanli");
            }
            else if (ran < 10)
            {
                animator.Play("kanbiao");
            }
        }
    }
    #endregion
}
