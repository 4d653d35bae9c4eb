/*
 * Runs a waiter as a per-frame loop over a queue of menus, where the three flags of the head menu
 * pick the current phase. Notify fills the empty queue and plans a route, and Update walks it with
 * Move. On arrival Update flips the flags so the next frame falls into the next phase. An order
 * walks to the customer and is handed back to the restaurant after a one-second stand; a pickup
 * batch walks to the pickup point, then each dish goes to its table in turn. With an empty queue
 * the waiter strolls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Waiter : Person
{
    private EmployeeNetData m_data;
    public EWaiterState currentState;
    /// <summary>
    /// One-second timer shared by the order-return pause and the dish-placing pause; reset to 0
    /// when a pause ends.
    /// </summary>
    float ftime=0;
    float stollTime=0;
    /// <summary>
    /// Set after the last queued dish is delivered, so the placing pause ends in Idle rather than
    /// SendFood.
    /// </summary>
    bool sendIsOver=false;
    float maxSpeed = 3f;
    float zouSpeed;
    ReturnData returnvalue;
    List<Menu> menuList=new List<Menu> ();
    /// <summary>
    /// Current route. Null means no route is planned yet, which the delivery and idle branches
    /// treat as the cue to request one.
    /// </summary>
    List<Vector3> pathList=null;
    Animator animator;
    GameObject panzi;
    Vector3 lookPoint;
    /// <summary>
    /// Limits AnimRandom to one pick per idle period; cleared when a stroll ends or on click.
    /// </summary>
    bool isRandomAnim = false;
    GameObject go;
    bool is6clockflag = true;
    public int TranslateDishNum()
    {
        return 3;
    }
    void Awake()
    {
        // The parent object's name must be an integer string, or Convert.ToInt32 throws before the
        // waiter is placed.
        int seatIndex = System.Convert.ToInt32(transform.parent.name);
        this.animator = this.GetComponent<Animator>();
        this.InitData();
        List<Vector3> pointsBuffer = this.HostRestaurant.Map.HumanBirthPostion(HumanType.server, 1);//获取服务员出生位置
        if (pointsBuffer.Count > 0)
        {
            this.transform.position = pointsBuffer[0];
        }
    }
    void Start()
    {
        pathList = null;
        finished = false;
        maxSpeed = 3f;
        zouSpeed = EmployeeData.Data.MoveSpeed;
        currentState = EWaiterState.Idle;
        animator = GetComponent<Animator>();
        if (animator == null)
            Debug.LogError(gameObject.name + "haven't Animator component");
        // The model must contain this bone path; otherwise Find returns null and reading
        // .gameObject throws.
        panzi = transform.Find("Bip01/Bip01 Prop1/Bone023/Daoju_Panzi01").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // The branches below test exclusive flag combinations of the head menu, so only one phase
        // runs per frame.
        if (menuList.Count != 0)//服务员有任务进行
        {
            // All flags false means walking to the customer to take the order. On arrival the menu
            // becomes generated-only, which sends later frames into the order-return branch.
            if (!menuList[0].IsGenerated && !menuList[0].IsFinished && !menuList[0].IsCanGiveToCustom)//走向客户
            {
                if (pathList != null)
                {
                    this.Move(pathList, animator);
                    animator.Play("zou");
                    if (finished)
                    {
                        transform.LookAt(lookPoint);
                        pathList = null;
                        finished = false;
                        InitMove();
                        menuList[0].customer.NotifyCustomer(EmployeeInstruction.OrderFood);
                        menuList[0].IsGenerated = true;
                        menuList[0].IsFinished = false;
                        menuList[0].IsCanGiveToCustom = false;
                        currentState = EWaiterState.Ording;
                    }
                }
            }
            else if (menuList[0].IsGenerated && menuList[0].IsFinished && !menuList[0].IsCanGiveToCustom)//去取菜
            {
                if (pathList != null)
                {
                    this.Move(pathList, animator);
                    animator.Play("zou");
                    if (finished)
                    {

                        transform.LookAt(lookPoint);
                        animator.Play("zhanli");
                        pathList = null;
                        finished = false;
                        InitMove();
                        if (menuList != null)
                            SendFood(menuList);
                        else
                            Debug.LogError("have a look why the menuList is null");
                    }
                }
            }
            else if (menuList[0].IsGenerated && menuList[0].IsFinished && menuList[0].IsCanGiveToCustom)//送餐
            {
                if (pathList == null)
                {
                    returnvalue = this.HostRestaurant.Map.positionToTable(HumanType.server, transform, menuList[0].deskId, menuList[0].seatId);
                    pathList = returnvalue.path;
                    lookPoint = returnvalue.lookAtVector3;
                }
                else
                {
                    this.Move(pathList, animator);
                    animator.Play("duancaizou");
                    panzi.SetActive(true);
                    if (finished)
                    {
                        animator.Play("zhanli");
                        finished = false;
                        pathList = null;
                        InitMove();
                        if (menuList[0].customer != null)
                        {
                            menuList[0].customer.NotifyCustomer(EmployeeInstruction.TakeFood);
                        }
                        // If dishes remain, the new head still has all flags true, so the next
                        // frame plans its route. After the last dish, sendIsOver lets the outer
                        // PutDishOntoTable branch run the one-second placing pause and end in
                        // Idle.
                        menuList.RemoveAt(0);
                        if (menuList.Count == 0)
                        {
                            panzi.SetActive(false);
                            sendIsOver = true;
                            menuList.Clear();
                        }
                        currentState = EWaiterState.PutDishOntoTable;
                        transform.LookAt(lookPoint);
                    }
                }
            }
            else if (menuList[0].IsGenerated && !menuList[0].IsFinished && !menuList[0].IsCanGiveToCustom)//订单退回餐厅
            {
                ftime += Time.deltaTime;
                animator.Play("zhanli");
                if (ftime >= 1)
                {
                    ftime = 0;
                    this.HostRestaurant.AddMenu(menuList[0]);
                    menuList.RemoveAt(0);
                    currentState = EWaiterState.Idle;
                }
            }
            else if (currentState == EWaiterState.PutDishOntoTable)
            {
                ftime += Time.deltaTime;
                animator.Play("fangcai");
                if (ftime >= 1)
                {
                    if (!sendIsOver)
                        currentState = EWaiterState.SendFood;
                    else
                        currentState = EWaiterState.Idle;
                    ftime = 0;
                }
            }
        }
        else if (currentState == EWaiterState.Idle)
        {//服务员无任务进行
            stollTime += Time.deltaTime;

            if (stollTime >= 1)
            {
                if (null != go)
                {
                    Destroy(go);
                }
                if (pathList == null)
                {
                    this.Stroll();
                    animator.Play("zhanli");
                }
                else
                {
                    this.Move(pathList, animator);
                    animator.Play("zou");
                    if (finished)
                    {
                        // Resetting the timer and isRandomAnim starts a fresh idle period with a
                        // newly picked animation.
                        stollTime = 0;
                        isRandomAnim = false;
                        finished = false;
                        pathList = null;
                        InitMove();
                    }
                }
            }
            else
            {
                AnimRandom();
            }
        }
        else if (currentState == EWaiterState.PutDishOntoTable)
        {
            ftime += Time.deltaTime;
            animator.Play("fangcai");
            if (ftime >= 1)
            {
                if (!sendIsOver)
                    currentState = EWaiterState.SendFood;
                else
                    currentState = EWaiterState.Idle;
                ftime = 0;
            }
        }
    }

    /// <summary>
    /// Plans the route to the menu's desk and seat and switches to task speed; Update does the
    /// walking.
    /// </summary>
    void ToServer(Menu m)
    {
        returnvalue = HostRestaurant.Map.positionToTable(HumanType.server, transform, m.deskId, m.seatId);
        pathList = returnvalue.path;
        lookPoint = returnvalue.lookAtVector3;
        speed = maxSpeed;
        currentState = EWaiterState.ToServer;
    }
    /// <summary>
    /// Collects each menu's FoodIndex and asks the map for a route to the server pickup point. For
    /// example, menus with FoodIndex 4 and 7 pass {4, 7}.
    /// </summary>
    void TakeFood(List<Menu> _menuList)
    {
        int[] number = new int[_menuList.Count];
        for (int i = 0; i < _menuList.Count; i++)
        {
            number[i] = _menuList[i].FoodIndex;
        }
        returnvalue = HostRestaurant.Map
            .TransformToPoint(HumanType.server, transform, PointType.qucankouServer, number);
        pathList = returnvalue.path;
        lookPoint = returnvalue.lookAtVector3;
        speed = maxSpeed;
        currentState = EWaiterState.TakeFood;
    }
    /// <summary>
    /// Called with menuList itself on pickup arrival. It marks every queued menu deliverable and
    /// destroys its food object, because the dishes are now carried.
    /// </summary>
    void SendFood(List<Menu> _menuList)//送餐
    {
        for (int i = 0; i < _menuList.Count; i++)
        {
            menuList[i].IsGenerated = true;
            menuList[i].IsFinished = true;
            menuList[i].IsCanGiveToCustom = true;
            Destroy(menuList[i].foodObj);
        }
        speed = maxSpeed;
        currentState = EWaiterState.SendFood;
    }
    void OpenDoor()
    {
        InitMove();
        pathList = HostRestaurant.Map.TransformToPoint(HumanType.server, transform, PointType.frontGate, null).path;
        currentState = EWaiterState.GoToTheDoor;
    }
    void Stroll()
    {
        speed = zouSpeed;
        returnvalue=HostRestaurant.Map.TransformToPoint(HumanType.server, transform, PointType.saunter, null);
        pathList = returnvalue.path;
    }

    /// <summary>
    /// 通知去做事
    /// </summary>
    /// <param name="menu"></param>
    public void Notify(Menu menu)
    {
        // A waiter takes a new order only with an empty queue. Otherwise the error is logged and
        // the new menu is handed back to the restaurant.
        if (menuList.Count == 0)//服务员无任务的时候，才分配任务
        {
            menu.handler = this;
            menuList.Add(menu);
            InitMove();
            stollTime = 0;
            ToServer(menu);
        }
        else
        {
            Debug.LogError("服务员状态检查错误！" + menuList.Count);
            HostRestaurant.AddMenu(menu);
        }
        if (null != go)
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Accepts a pickup batch only when the queue is empty. Every menu must be generated and
    /// finished but not yet deliverable; the first one that fails ends the call before anything is
    /// queued. A busy waiter logs and hands each menu back.
    /// </summary>
    public void Notify(List<Menu> _menuList)
    {
        if (menuList.Count == 0)
        {
            for (int i = 0; i < _menuList.Count; i++)
            {
                if (!_menuList[i].IsGenerated || !_menuList[i].IsFinished || _menuList[i].IsCanGiveToCustom)
                {
                    Debug.LogError("取餐数据检查错误");
                    return;
                }
                _menuList[i].handler = this;
            }
            menuList.AddRange(_menuList);
            InitMove();
            stollTime = 0;
            TakeFood(_menuList);
        }
        else
        {
            Debug.LogError("服务员状态检查错误！" );
            for (int i = 0; i < _menuList.Count; i++)
            {
                HostRestaurant.AddMenu(_menuList[i]);
            }
        }
        if (null != go)
        {
            Destroy(go);
        }
       
    }
    /// <summary>
    /// 获取当前属性数据
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    public int GetData(EEmployee property)
    {
        // Returns -1 while no network data has been set.
        if ( m_data!= null)
        {
            return m_data.GetIntInfo(property, false);
        }

        return -1;
    }
    /// <summary>
    /// 设置属性数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(EmployeeNetData data)
    {
        m_data = data;
	}
	private void OnDestroy()
	{
		if (menuList.Count > 0) { //服务员被释放 还有菜单没有做，则主动释放
			for (int i = 0; i < menuList.Count; i++) {
                // Menus are handed back; when the waiter was mid-placement they are also logged.
                if (currentState != EWaiterState.PutDishOntoTable)
                {
                    this.HostRestaurant.AddMenu(menuList[i]);
                }
                else
                {
                    Debug.LogError("服务员订单错误 " + menuList[i].menuId + "==" + menuList[i].IsGenerated + "==" + menuList[i].IsFinished
                        + "==" + menuList[i].IsCanGiveToCustom);
                    this.HostRestaurant.AddMenu(menuList[i]);
                }
			}
		}
	}
    /// <summary>
    /// Removes the first queued menu with this id. If that empties the queue, the waiter drops to
    /// Idle and hides the plate. An unknown id is logged; an empty queue does nothing.
    /// </summary>
    public override void CancelOrder(int id)
    {
        if (menuList.Count > 0)
        {
            for (int i = 0; i < menuList.Count; i++)
            {
                if (menuList[i].menuId == id)
                {
                    menuList.RemoveAt(i);
                    InitMove();
                    if (menuList.Count == 0)
                    {
                        currentState = EWaiterState.Idle;
                        panzi.gameObject.SetActive(false);
                    }
                    return;
                }
            }
            Debug.LogError("取消订单失败");
        }
    }
    /// <summary>
    /// Drops every queued menu without handing any back to the restaurant. panzi is null until
    /// Start runs, hence the check.
    /// </summary>
    public void CancelOrderAll()
    {
        menuList.Clear();
        currentState = EWaiterState.Idle;
        if (null != panzi)
        {
            panzi.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks one idle animation per idle period, rolling 0..9 when ran is -1. A roll of 0 plays
    /// dish-washing and stores a water particle in go, 1..5 plays wiping sweat and 6..9 plays
    /// standing. For example, ran = 4 plays cahan.
    /// </summary>
    void AnimRandom(int ran = -1)
    {
        if (!isRandomAnim)
        {
            if (ran == -1)
            {
                ran = Random.Range(0, 10);
            }
            if (ran == 0)
            {//刷盘子
                animator.Play("keshui");
                go = InstantParticle.InstantParicle(transform, new Vector3(0f, 2.7f, 0f), false, InstantParticle.Type.Shuizhao);
            }
            else if (ran < 6)
            {   //擦汗
                animator.Play("cahan");
            }
            else if (ran > 3 && ran < 10)
            {   //站立
                animator.Play("zhanli");
            }
            isRandomAnim = true;
        }
    }
	public void InitPos(){
		List<Vector3> pointsBuffer = this.HostRestaurant.Map.HumanBirthPostion (HumanType.server, 1);//获取服务员出生位置
		currentState = EWaiterState.Idle;
		finished = true;
		if (pointsBuffer.Count > 0) {
			this.transform.position = pointsBuffer[0];
		}
	}
    /// <summary>
    /// While the washing animation plays, a click spawns another particle and forces a new pick
    /// from 1..9, which excludes washing.
    /// </summary>
    private void OnClick()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.keshui"))
        {
            InstantParticle.InstantParicle(transform, new Vector3(0, 3f, 0), true, InstantParticle.Type.Jingxing);
            isRandomAnim = false;
            AnimRandom(Random.Range(1, 10));
        }
    }
}
