/*
 * Cook that runs its own four-value state machine in Update rather than the shared IStateBase
 * states. After NotifyKitchenerToCooing gives it a menu, it walks to a map point, cooks on a
 * timer, walks to a second point, and spawns the food there. It then marks the menu finished, puts
 * it back on the restaurant, and returns to idle wandering. The ReturnData from the map links
 * these steps; its mapPoint is passed back through ReturnZaoTaiPosition when work ends, is
 * cancelled or the cook is destroyed. Walking uses the inherited InitMove, Move and finished
 * members.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
public class Kitchener : Person
{
    /// <summary>
    /// States advance GotoCooking → Cooking → TakeFood → Idle; only Idle lets the manager's
    /// CheckIdleEmployee assign a new menu.
    /// </summary>
    public enum KitchenerState
    {
        Idle = 0,//闲置状态
        GotoCooking = 1,//去做饭
        Cooking = 2,//烹饪状态
        TakeFood = 3//取菜状态
    }
    private EmployeeNetData m_data;
    public KitchenerState kitchenerState;
    public List<Vector3> paths;
    Menu menu;
    Animator animator;
    /// <summary>
    /// tempTime is a countdown in seconds reused per state: 2 while cooking, and 1 for the pause
    /// after the food is placed.
    /// </summary>
    public float tempTime;
    private int foodID;
    private float skillID;
    GameObject panzi;

    private ReturnData returnvalue;
    bool isRandomAnim;
    GameObject go;
    /// <summary>
    /// Setup runs in Awake, before any Start, so the employee record and its restaurant must be
    /// resolvable as soon as the object is instantiated.
    /// </summary>
    void Awake()
    {
        tempTime = 1;
        skillID = 1;
        kitchenerState = KitchenerState.Idle;
        animator = transform.GetComponent<Animator>();
        InitData();
        speed = EmployeeData.Data.MoveSpeed;
        InitMove();
        paths = HostRestaurant.Map.HumanBirthPostion(HumanType.cook, 1);

        if (paths.Count > 0)
        {
            transform.position = paths[0];
        }
        if (CommunicationManager.singleton != null)
        {
            CommunicationManager.singleton.Say(CommunicationManager.PersonState.A3_3, gameObject, HostRestaurant);
        }
        // The child found at this fixed bone path is shown from the end of cooking until the food
        // is placed or the order is cancelled.
        panzi = transform.Find("Bip01/Bip01 Prop1/Daoju_Panzi02").gameObject;

    }

    void Update()
    {
        if (kitchenerState == KitchenerState.GotoCooking)
        {
            GoToCooking();

        }
        else if (kitchenerState == KitchenerState.Cooking)
        {

            Cooking();
        }
        else if (kitchenerState == KitchenerState.TakeFood)
        {

            TakeFood();
        }
        else if (kitchenerState == KitchenerState.Idle)
        {
            Idle();


        }
    }
    /// <summary>
    /// 闲置状态
    /// </summary>
    void Idle()
    {

        // The cook walks until the current path is done; after that it plays random clips, and
        // AnimRandom fetches a new wandering path when a clip ends.
        if (!finished && paths != null)
        {
            animator.Play("zou");
            Move(paths, animator);
            isRandomAnim = false;

        }
        else
        {
            AnimRandom();
        }
    }
    /// <summary>
    /// 去做饭的时候  首先去找地图  地图判断是哪个图 然后返还图的map点  就是上面的paths吧     
    /// </summary>
    public void GoToCooking()
    {
        if (!finished && paths != null)
        {
            Move(paths, animator);
            animator.Play("zou");
        }
        else
        {
            // Reaching the end of the path starts a 2 second cooking timer, facing the look-at
            // point from the same ReturnData.
            tempTime = 2;
            kitchenerState = KitchenerState.Cooking;
            transform.LookAt(returnvalue.lookAtVector3);
            animator.Play("zuofan");
            if (CommunicationManager.singleton != null)
            {
                CommunicationManager.singleton.Say(CommunicationManager.PersonState.A3_1, gameObject, HostRestaurant);
            }
        }
    }

    void Cooking()
    {
        // Example: at 60 fps tempTime drops about 0.0167 per frame, so cooking ends after roughly
        // 120 frames.
        tempTime -= Time.deltaTime;
        if (tempTime <= 0)
        {
            InitMove();
            // This call passes the mapPoint claimed when cooking began, and its result replaces
            // returnvalue, so later steps use the new path and targets.
            returnvalue = HostRestaurant.Map.CookCooking(HumanType.cook, transform, PointType.qucankouCook, returnvalue.mapPoint);
            paths = returnvalue.path;
            kitchenerState = KitchenerState.TakeFood;
            panzi.SetActive(true);
            tempTime = 1;
        }
    }
    void TakeFood()
    {
        if (!finished && paths != null)
        {
            animator.Play("duancaizou");
            Move(paths, animator);
        }
        else
        {
            // tempTime is 1 on arrival, so this block runs only on the first arrival frame; the
            // same frame subtracts deltaTime, and the cook then stands about one second before
            // going idle.
            if (tempTime >= 1)
            {
                InstanceFood(returnvalue.positionTf);
                menu.FoodIndex = returnvalue.index;
                paths = HostRestaurant.Map.HumanSaunter(HumanType.cook, transform);
                transform.LookAt(returnvalue.lookAtVector3);
                menu.IsGenerated = true;
                menu.IsFinished = true;
                // Both flags are set before the menu goes back to the restaurant, matching the
                // manager's delivery branch (generated, finished, not yet given).
                HostRestaurant.AddMenu(menu);
                panzi.gameObject.SetActive(false);
                animator.Play("zhanli");
            }
            tempTime -= Time.deltaTime;
            if (tempTime < 0)
            {
                tempTime = 1;
                kitchenerState = KitchenerState.Idle;
                InitMove();
                paths = HostRestaurant.Map.HumanSaunter(HumanType.cook, transform);
                if (CommunicationManager.singleton != null)
                {
                    CommunicationManager.singleton.Say(CommunicationManager.PersonState.A3_2, gameObject, HostRestaurant);
                }
            }

            
        }

    }

    void InstanceFood(Transform foodPoint)
    {
        // The prefab path is fixed, so every dish spawns the same model whatever the menu.
        GameObject foodGo = raltavioGameGlobal.CreateGameObject("Foods/" + 5001, HostRestaurant);
        foodGo.transform.parent = foodPoint;
        foodGo.transform.localPosition = Vector3.zero;
        foodGo.transform.localRotation = Quaternion.Euler(0, 0, 0);
        menu.foodObj = foodGo;
    }

    /// <summary>
    /// If the cook is destroyed while busy, the menu goes back as generated but unfinished, the
    /// state the manager's cooking branch picks up, and the claimed map point is returned.
    /// </summary>
    void OnDestroy()
    {
        if (menu != null)
        {
            if (!menu.IsFinished && menu.IsGenerated && kitchenerState == KitchenerState.Idle)
            {
                UnityEngine.Debug.LogError(string.Format("取消订单失败!{0}=={1}=={2}=={3}=={4}=={5}", transform.name, menu.menuId, menu.IsGenerated, menu.IsFinished, menu.IsCanGiveToCustom, kitchenerState));
            }
            else if (kitchenerState != KitchenerState.Idle)
            {
                menu.IsGenerated = true;
                menu.IsFinished = false;
                menu.IsCanGiveToCustom = false;
                HostRestaurant.AddMenu(menu);
                if (returnvalue != null && returnvalue.mapPoint != null)
                {
                    HostRestaurant.Map.ReturnZaoTaiPosition(returnvalue.mapPoint);
                }
            }
        }

    }

    /// <summary>
    /// Cancelling drops the menu without giving it back to the restaurant, releases the map point
    /// and returns to Idle; an id mismatch or an idle cook only logs an error.
    /// </summary>
    public override void CancelOrder(int id)
    {
        //如果有菜单，而且并且不是只在闲置中
        if (menu != null && kitchenerState != KitchenerState.Idle)
        {
            if (menu.menuId == id)
            {
                menu = null;
                if (returnvalue != null && returnvalue.mapPoint != null)
                {
                    HostRestaurant.Map.ReturnZaoTaiPosition(returnvalue.mapPoint);
                }
                kitchenerState = KitchenerState.Idle;
                panzi.gameObject.SetActive(false);
            }
            else
            {
                UnityEngine.Debug.LogError("取消订单找错人了");
            }
        }
        else
        {
            UnityEngine.Debug.LogError("订单有误!取消订单失败");
        }
    }

    /// <summary>
    /// Unlike CancelOrder, this ignores ids and also destroys any spawned food; a generated,
    /// unfinished menu held while idle is only logged and kept.
    /// </summary>
    public void CancelOrderAll()
    {
        if (menu != null)
        {
            if (menu.IsGenerated && !menu.IsFinished && kitchenerState == KitchenerState.Idle)
            {
                UnityEngine.Debug.LogError(string.Format("取消订单失败!{0}=={1}=={2}=={3}=={4}=={5}", transform.name, menu.menuId, menu.IsGenerated, menu.IsFinished, menu.IsCanGiveToCustom, kitchenerState));
            }
            else
            {
                if (returnvalue != null && returnvalue.mapPoint != null)
                {
                    HostRestaurant.Map.ReturnZaoTaiPosition(returnvalue.mapPoint);
                }
                if (null != menu.foodObj)
                {
                    Destroy(menu.foodObj);
                }
                menu = null;
                kitchenerState = KitchenerState.Idle;
                if (null != panzi)
                {
                    panzi.gameObject.SetActive(false);
                }
            }
        }
    }

    public void NotifyKitchenerToCooing(Menu InMenu)
    {
        menu = InMenu;
        InMenu.handler = this;
        // Switching to GotoCooking here stops CheckIdleEmployee from offering this cook until it
        // is Idle again.
        kitchenerState = KitchenerState.GotoCooking;
        InitMove();
        returnvalue = HostRestaurant.Map.CookCooking(HumanType.cook, transform, PointType.zaotai);
        paths = returnvalue.path;
        if (null != go)
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Runs in two phases toggled by isRandomAnim. The first call picks a clip: 0 is 10% and spawns
    /// the effect, 1–5 is 50%, 6–9 is 40%. Later calls wait until that clip is 98% done, then start
    /// a new wandering path and release any claimed map point.
    /// </summary>
    void AnimRandom(int ran = -1)
    {
        if (!isRandomAnim)
        {
            if (null != go)
            {
                Destroy(go);
            }
            if (ran == -1)
            {
                ran = UnityEngine.Random.Range(0, 10);
            }
            if (ran == 0)
            {
                animator.Play("keshui");
                //特效
                go = InstantParticle.InstantParicle(transform, new Vector3(0, 2.7f, 0), false, InstantParticle.Type.Shuizhao);

            }
            else if (ran < 6)
            {
                animator.Play("huwushaozi");
            }
            else if (ran < 10)
            {
                animator.Play("zhanli");
            }
            isRandomAnim = true;
        }
        else
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.98f)
            {
                if (null != go)
                {
                    Destroy(go);
                }
                InitMove();
                paths = HostRestaurant.Map.HumanSaunter(HumanType.cook, transform);
                if (CommunicationManager.singleton != null)
                {
                    CommunicationManager.singleton.Say(CommunicationManager.PersonState.A3_3, gameObject, HostRestaurant);
                }
                if (returnvalue != null && returnvalue.mapPoint != null)
                {
                    HostRestaurant.Map.ReturnZaoTaiPosition(returnvalue.mapPoint);
                }
                isRandomAnim = false;
            }
        }
    }
    #region 动作 只有在闲置状态下才能改变
    public void InitPos()
    {

        paths = HostRestaurant.Map.HumanBirthPostion(HumanType.cook, 1);
        if (paths.Count > 0)
        {
            transform.position = paths[0];
        }
        kitchenerState = KitchenerState.Idle;
        // Marking the path finished sends the next Idle tick straight to random clips instead of
        // walking.
        finished = true;
    }

    void OnClick()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.keshui"))
        {
            //特效
            InstantParticle.InstantParicle(transform, new Vector3(0, 3, 0), true, InstantParticle.Type.Jingxing);
            isRandomAnim = false;
            // A roll of 5–9 skips the clip with the effect, so a click never leads straight back
            // into it.
            AnimRandom(UnityEngine.Random.Range(5, 10));
        }
    }
    #endregion
}
