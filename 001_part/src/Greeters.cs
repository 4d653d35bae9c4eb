/*
 * Greeter that plays Animator clips directly. Once placed at its map slot, it rerolls an idle clip
 * every second when the current clip has nearly ended, and shows a particle effect for one of
 * those clips. On click, if that clip is playing, it plays a one-shot effect and switches to one
 * of two other clips.
 */
using System;

using UnityEngine;
public class Greeters : Person
{
    Animator animator;
    /// <summary>
    /// go holds the effect spawned with one idle clip; it is destroyed before any new clip starts,
    /// so at most one exists at a time.
    /// </summary>
    GameObject go;

    #region 动作

    private int[] idleAnimation = new int[]
    {   
        Animator.StringToHash("Base.zhanli"), 
        Animator.StringToHash("Base.keshui")
    };
    #endregion


    public void Start()
    {

        animator = transform.GetComponent<Animator>();
        InitData();
        if (HostRestaurant != null)
        {

            Transform p1 = HostRestaurant.Map.UsherTfPosition(EmployeeData.UpOrderClone - 1);
            transform.position = p1.position;
            transform.rotation = p1.rotation;
        }
        InvokeRepeating("AnimRandom", 0, 1);

    }
    public void Blow()
    {

        Debug.LogError("我是迎宾员 " + transform.name + " 有人掉我鞠躬了");
        if (null != go)
        {
            Destroy(go);
        }
        animator.Play("jugong");
    }

    void AnimRandom()
    {

        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
        {
            // A roll of 0–59 gives 60%, 60–69 gives 10% (with the effect), 70–79 gives 10%, and
            // 80–99 gives 20%.
            int ran = UnityEngine.Random.Range(0, 100);
            if (null != go)
            {
                Destroy(go);
            }
            if (ran < 60)
            {
                animator.Play("zhanli");
            }
            else if (ran < 70)
            {
                animator.Play("keshui");
                //特效
                go = InstantParticle.InstantParicle(transform, new Vector3(0, 2.7f, 0), false, InstantParticle.Type.Shuizhao);

            }
            else if (ran < 80)
            {
                animator.Play("shenlanyao");

            }
            else if (ran < 100)
            {
                animator.Play("kanbiao");

            }
        }
    }

    void OnClick()
    {
        // Clicks react only while the clip with the effect is playing; at other times they do
        // nothing.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.keshui"))
        {
            //特效
            InstantParticle.InstantParicle(transform, new Vector3(0, 3, 0), true, InstantParticle.Type.Jingxing);
            if (null != go)
            {
                Destroy(go);
            }
            int ran = UnityEngine.Random.Range(0, 2);
            if (ran == 0)
            {
                animator.Play("zhanli");
            }
            else
            {
                animator.Play("shenlanyao");
            }
        }
    }
}
