using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A party of one to four guests and its visit: it walks the street to the restaurant, takes a
/// table (or queues at the gate, or goes home when there is no room), orders through a Menu that
/// the restaurant's staff take, cook and serve, eats, pays at the till (queueing there too) and
/// walks away. Guests who wait too long leave (CustomerOperation watches the waits).
/// </summary>
public class CustomerGroup : MonoBehaviour
{
    public enum CusState
    {
        toDoor,             //走向门口
        queueingIn,         //走进门口的队列
        queueingInAhead,    //门口队列往前
        queueInToDoor,      //出队进门
        toSeat,             //走向座位
        waitOrder,          //等服务员点菜
        waitFood,           //等上菜
        eating,             //吃饭
        toCashier,          //走向收银台
        queueingOut,        //走进结账队列
        queueingOutAhead,   //结账队列往前
        paying,             //结账
        gone,               //离开
    }

    const int MAX_GROUP = 4;
    const float PAY_SECONDS = 1f;

    public raltavioGameObjectRestaurant restaurant;
    public CustomerAlone[] customers;
    public int customerCount;
    /// <summary>Per guest: arrived at the end of the walk under way.</summary>
    public bool[] allArrived;
    /// <summary>Seconds the meal lasts.</summary>
    public float diningTime = 5;
    /// <summary>The street paths the group came by (roadList: which road each guest took).</summary>
    public CustomerReturn bornPlaceRoads;
    /// <summary>The table and seats the group got, and the paths from the gate to them.</summary>
    public CustomerReturn pathStruct;
    /// <summary>The gate-queue wait is being counted.</summary>
    public bool startQueueInTimeCounter;

    public CusState state = CusState.toDoor;
    /// <summary>Seconds spent in the current wait (gate queue, order, food).</summary>
    public float waitTime;
    /// <summary>Queue slot of the first guest (gate queue, then till queue).</summary>
    public int queueIndex = -1;
    public Menu menu;
    public bool isFriend;
    public raltavioGameObjectFriend friend;

    private bool seatsHeld;
    private bool onStreet = true;
    private float eatTime;
    private float payTime;
    private List<GameObject> dishes = new List<GameObject>();

    private CustomerManager CusManager
    {
        get { return restaurant != null ? restaurant.CusManager : null; }
    }

    /// <summary>
    /// Makes the guests (a friend comes alone, in the friend's own looks) and sends them along the
    /// street towards the restaurant. The group has up to cusData.NumList guests.
    /// </summary>
    public void InitClients(CustomerData cusData, raltavioGameObjectRestaurant InRestaurant, bool InIsFriend, raltavioGameObjectFriend InFriend)
    {
        restaurant = InRestaurant;
        isFriend = InIsFriend && InFriend != null;
        friend = InFriend;
        int most = System.Math.Max(1, System.Math.Min(cusData.NumList, MAX_GROUP));
        customerCount = isFriend ? 1 : UnityEngine.Random.Range(1, most + 1);
        bornPlaceRoads = restaurant.Map.CustomerGoToRestaurant(customerCount);
        customers = new CustomerAlone[customerCount];
        allArrived = new bool[customerCount];
        bool promotion = CusManager != null && CusManager.isPromotionState;
        for (int i = 0; i < customerCount; i++)
        {
            int model = UnityEngine.Random.Range(1, 7);
            GameObject go = isFriend ? CreateFriendFigure() : null;
            if (go == null)
            {
                go = Instantiate(Resources.Load("Customer/" + model), Vector3.zero, Quaternion.identity) as GameObject;
            }
            go.transform.parent = transform;
            CustomerAlone cus = go.AddComponent<CustomerAlone>();
            SetKind(cus, isFriend ? 0 : model);
            if (promotion)
            {
                cus.speed = cus.speed * 1.5f;
            }
            cus.GetItemsAlready();
            cus.restaurant = restaurant;
            cus.fatherTrans = transform;
            cus.fatherCus = this;
            cus.whichOne = i + 1;
            customers[i] = cus;
            if (isFriend)
            {
                go.name = "FriCustomer_" + friend.FRoleID;
                go.AddComponent<FriendCustom>().Init(friend);
            }
        }
        if (CusManager != null && !CusManager.curOnLoad.Contains(this))
        {
            CusManager.curOnLoad.Add(this);
        }
        for (int i = 0; i < customerCount; i++)
        {
            List<Vector3> road = bornPlaceRoads.path != null && i < bornPlaceRoads.path.Count ? bornPlaceRoads.path[i] : null;
            if (road != null && road.Count > 0)
            {
                customers[i].transform.position = road[0];
            }
            customers[i].GoRightNow(road, CusState.toDoor);
        }
    }

    /// <summary>
    /// Model 1-6, for the street's guests and CustomerVisit's: 1-2 B1 (2), 3 B2 (3), 4 B3 (3),
    /// 5 B4 (2.5), 6 B5 (2.5); any other model is a friend, F (2.5).
    /// </summary>
    internal static void SetKind(CustomerAlone InCus, int InModel)
    {
        switch (InModel)
        {
            case 1:
            case 2:
                InCus.cusType = "B1";
                InCus.speed = 2f;
                break;
            case 3:
                InCus.cusType = "B2";
                InCus.speed = 3f;
                break;
            case 4:
                InCus.cusType = "B3";
                InCus.speed = 3f;
                break;
            case 5:
                InCus.cusType = "B4";
                InCus.speed = 2.5f;
                break;
            case 6:
                InCus.cusType = "B5";
                InCus.speed = 2.5f;
                break;
            default:
                InCus.cusType = "F";
                InCus.speed = 2.5f;
                break;
        }
    }

    private GameObject CreateFriendFigure()
    {
        if (friend.FSexID == 1 && RoleCustomizationNan.instance != null)
        {
            return RoleCustomizationNan.instance.LoadFBX(string.Empty, friend.FHeadModeID, friend.FBodyModeID, transform);
        }
        if (friend.FSexID != 1 && RoleCustomizationNv.instance != null)
        {
            return RoleCustomizationNv.instance.LoadFBX(string.Empty, friend.FHeadModeID, friend.FBodyModeID, transform);
        }
        return null;
    }

    void Update()
    {
        if (state == CusState.waitOrder || state == CusState.waitFood || startQueueInTimeCounter)
        {
            waitTime += Time.deltaTime;
        }
        if (state == CusState.eating)
        {
            eatTime -= Time.deltaTime;
            if (eatTime <= 0)
            {
                EatEnd();
            }
        }
        else if (state == CusState.paying)
        {
            payTime -= Time.deltaTime;
            if (payTime <= 0)
            {
                Pay();
            }
        }
    }

    public void ChangeState(CusState InState)
    {
        state = InState;
        if (InState == CusState.eating)
        {
            onStreet = false;
            waitTime = 0;
            eatTime = diningTime;
            if (pathStruct != null && pathStruct.tableId >= 0)
            {
                seatsHeld = true;
            }
            if (CusManager != null)
            {
                CusManager.RemoveBeforeOrder(this);
            }
            ServeDishes();
            for (int i = 0; i < customers.Length; i++)
            {
                customers[i].Play("chifan");
            }
        }
    }

    /// <summary>
    /// A waiter's word: the order is taken (OrderFood), or the food is on the table (TakeFood).
    /// </summary>
    public void NotifyCustomer(EmployeeInstruction InInstruction)
    {
        if (InInstruction == EmployeeInstruction.OrderFood && state == CusState.waitOrder)
        {
            state = CusState.waitFood;
            waitTime = 0;
            if (CusManager != null)
            {
                CusManager.RemoveBeforeOrder(this);
            }
        }
        else if (InInstruction == EmployeeInstruction.TakeFood && (state == CusState.waitFood || state == CusState.waitOrder))
        {
            ChangeState(CusState.eating);
        }
    }

    #region 走路
    public void OnCustomerSetOff(CustomerAlone InCus, CusState InState)
    {
        int i = InCus.whichOne - 1;
        if (allArrived != null && i > -1 && i < allArrived.Length)
        {
            allArrived[i] = false;
        }
        state = InState;
    }

    /// <summary>
    /// A guest reached the end of its walk; once all have, the group goes on from where they are.
    /// </summary>
    public void OnCustomerArrived(CustomerAlone InCus, CusState InState)
    {
        int i = InCus.whichOne - 1;
        if (allArrived == null || i < 0 || i >= allArrived.Length)
        {
            return;
        }
        allArrived[i] = true;
        for (int k = 0; k < allArrived.Length; k++)
        {
            if (!allArrived[k])
            {
                return;
            }
        }
        for (int k = 0; k < allArrived.Length; k++)
        {
            allArrived[k] = false;
        }
        switch (InState)
        {
            case CusState.toDoor:
                AtTheDoor(false);
                break;
            case CusState.queueInToDoor:
                AtTheDoor(true);
                break;
            case CusState.toSeat:
                SitDown();
                break;
            case CusState.toCashier:
                JoinTillQueue();
                break;
            case CusState.queueingOut:
            case CusState.queueingOutAhead:
                if (queueIndex == 0)
                {
                    StartPaying();
                }
                break;
            case CusState.gone:
                Remove();
                break;
            default:
                break;     // standing in the gate queue: the CustomerManager calls the group in
        }
    }

    private void WalkAll(List<List<Vector3>> InPaths, CusState InState)
    {
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].GoRightNow(InPaths != null && i < InPaths.Count ? InPaths[i] : null, InState);
        }
    }

    private int[] RoadList()
    {
        if (bornPlaceRoads != null && bornPlaceRoads.roadList != null && bornPlaceRoads.roadList.Length >= customerCount)
        {
            return bornPlaceRoads.roadList;
        }
        int[] roads = new int[customerCount];
        for (int i = 0; i < customerCount; i++)
        {
            roads[i] = i;
        }
        return roads;
    }
    #endregion

    #region 进店
    /// <summary>
    /// In front of the restaurant (or at the door, out of the gate queue): take the table the map
    /// finds, queue when it is full, go home when it is closed or has no tables.
    /// </summary>
    private void AtTheDoor(bool InFromQueue)
    {
        startQueueInTimeCounter = false;
        if (CusManager == null || (!InFromQueue && (CusManager.timeToCloseDoor || ConstValue.isDecorateMode)))
        {
            GoHome();
            return;
        }
        if (!InFromQueue)
        {
            pathStruct = restaurant.Map.CustomerEnterRestaurant(customerCount, RoadList());
        }
        if (pathStruct != null && pathStruct.tableId >= 0)
        {
            EnterRestaurant(!InFromQueue);
        }
        else if (pathStruct != null && pathStruct.tableId == -1 && JoinGateQueue())
        {
            return;
        }
        else
        {
            GoHome();
        }
    }

    private void EnterRestaurant(bool InFromStreet)
    {
        seatsHeld = true;
        LeaveStreet();
        if (InFromStreet)
        {
            // Guests out of the gate queue are listed by the CustomerManager itself.
            CusManager.currentClientsInDoor.Add(this);
            CusManager.curBeforeOrder.Add(this);
        }
        EmployeeGameObjectManager staff = restaurant.EmployeeGameObjects;
        if (staff != null && staff.m_Greeters != null)
        {
            staff.MakeBlow(EEmployeeProfession.Greeter);
        }
        int[] roads = RoadList();
        List<List<Vector3>> paths = new List<List<Vector3>>();
        for (int i = 0; i < customerCount; i++)
        {
            List<Vector3> path = new List<Vector3>();
            // From the street the guests first take their road's way to the door.
            List<List<Vector3>> roadToDoor = restaurant.Map.RoadToDoor;
            if (InFromStreet && roadToDoor != null && roadToDoor.Count > 0)
            {
                path.AddRange(roadToDoor[roads[i] % roadToDoor.Count]);
            }
            if (pathStruct.path != null && i < pathStruct.path.Count && pathStruct.path[i] != null)
            {
                path.AddRange(pathStruct.path[i]);
            }
            paths.Add(path);
        }
        WalkAll(paths, CusState.toSeat);
    }

    private bool JoinGateQueue()
    {
        int index = CusManager.JudgeQueue(CusManager.queueIn, this, 0);
        if (index < 0)
        {
            return false;
        }
        List<ReturnData> lrd = restaurant.Map.CustomerQueuing(HumanType.customer, PointType.frontGate, customerCount, index);
        queueIndex = index;
        waitTime = 0;
        startQueueInTimeCounter = true;
        for (int i = 0; i < customers.Length; i++)
        {
            ReturnData rd = i < lrd.Count ? lrd[i] : null;
            customers[i].Walk(rd != null ? rd.path : null, CusState.queueingIn, rd != null, rd != null ? rd.lookAtVector3 : Vector3.zero);
        }
        return true;
    }

    /// <summary>
    /// The first group of the gate queue gives up waiting and walks away.
    /// </summary>
    public void GiveUpQueue()
    {
        if ((state != CusState.queueingIn && state != CusState.queueingInAhead) || queueIndex != 0 || CusManager == null)
        {
            return;
        }
        startQueueInTimeCounter = false;
        CusManager.GoOffInQueue(this);
        WalkAll(restaurant.Map.CustomerQueueOut(customerCount), CusState.gone);
    }

    private void GoHome()
    {
        WalkAll(restaurant.Map.CustomerGoBack(customerCount), CusState.gone);
    }
    #endregion

    #region 用餐
    private void SitDown()
    {
        for (int i = 0; i < customers.Length; i++)
        {
            CustomerAlone cus = customers[i];
            if (pathStruct.seatTf != null && i < pathStruct.seatTf.Count && pathStruct.seatTf[i] != null)
            {
                cus.transform.parent = pathStruct.seatTf[i];
                cus.transform.localPosition = Vector3.zero;
                cus.transform.localRotation = Quaternion.identity;
            }
            if (pathStruct.dishAnchorTf != null && i < pathStruct.dishAnchorTf.Count)
            {
                cus.dishTrans = pathStruct.dishAnchorTf[i];
            }
        }
        state = CusState.waitOrder;
        waitTime = 0;
        CusManager.menuId++;
        menu = new Menu(CusManager.menuId, pathStruct.tableId, customers[0].transform.position, this, 0, pathStruct.seatId);
        restaurant.AddMenu(menu);
    }

    private void ServeDishes()
    {
        for (int i = 0; i < customers.Length; i++)
        {
            if (customers[i].dishTrans == null)
            {
                continue;
            }
            GameObject dish = raltavioGameGlobal.CreateGameObject("Foods/" + 5001, restaurant);
            if (dish == null)
            {
                continue;
            }
            dish.transform.parent = customers[i].dishTrans;
            dish.transform.localPosition = Vector3.zero;
            dish.transform.localRotation = Quaternion.identity;
            dishes.Add(dish);
        }
    }

    private void ClearDishes()
    {
        for (int i = 0; i < dishes.Count; i++)
        {
            if (dishes[i] != null)
            {
                Destroy(dishes[i]);
            }
        }
        dishes.Clear();
    }

    /// <summary>
    /// The meal is over: report it, free the seats and walk to the till.
    /// </summary>
    private void EatEnd()
    {
        ClearDishes();
        menu = null;
        if (EatEndSendToServer.singleton != null)
        {
            EatEndSendToServer.singleton.SendToServer(restaurant.RestaurantID, isFriend ? friend.FRoleID : 0);
        }
        List<List<Vector3>> paths = restaurant.Map.CustomerLeaveRestaurant(HumanType.customer, pathStruct.tableId, pathStruct.seatId, PointType.cashierCustomer);
        seatsHeld = false;
        StandUp();
        if (CusManager != null)
        {
            CusManager.curAfterEat.Add(this);
            CusManager.QueueInRefresh(restaurant.Item.Furniture.GetCurrentMaxSeatNum());
        }
        WalkAll(paths, CusState.toCashier);
    }

    /// <summary>
    /// Gets up without being served (the wait for the waiter or the food ran out) and leaves by the
    /// front gate; the order is called off.
    /// </summary>
    public void LeaveUnserved()
    {
        if (state != CusState.waitOrder && state != CusState.waitFood)
        {
            return;
        }
        if (menu != null)
        {
            if (menu.handler != null)
            {
                menu.handler.CancelOrder(menu.menuId);
            }
            if (menu.foodObj != null)
            {
                Destroy(menu.foodObj);
            }
            menu = null;
        }
        List<List<Vector3>> paths = restaurant.Map.CustomerLeaveRestaurant(HumanType.customer, pathStruct.tableId, pathStruct.seatId, PointType.frontGate);
        seatsHeld = false;
        StandUp();
        if (CusManager != null)
        {
            CusManager.RemoveBeforeOrder(this);
            CusManager.currentClientsInDoor.Remove(this);
            CusManager.QueueInRefresh(restaurant.Item.Furniture.GetCurrentMaxSeatNum());
        }
        EnterStreet();
        WalkAll(paths, CusState.gone);
    }

    private void StandUp()
    {
        for (int i = 0; i < customers.Length; i++)
        {
            Vector3 position = customers[i].transform.position;
            customers[i].transform.parent = transform;
            customers[i].transform.position = position;
        }
    }
    #endregion

    #region 结账
    private void JoinTillQueue()
    {
        int index = CusManager != null ? CusManager.JudgeQueue(CusManager.queueOut, this, 1) : -1;
        if (index < 0)
        {
            LeaveTill();    // the till queue is full
            return;
        }
        queueIndex = index;
        List<ReturnData> lrd = restaurant.Map.CustomerQueuing(HumanType.customer, PointType.cashierCustomer, customerCount, index);
        for (int i = 0; i < customers.Length; i++)
        {
            ReturnData rd = i < lrd.Count ? lrd[i] : null;
            customers[i].Walk(rd != null ? rd.path : null, CusState.queueingOut, rd != null, rd != null ? rd.lookAtVector3 : Vector3.zero);
        }
    }

    private void StartPaying()
    {
        state = CusState.paying;
        payTime = PAY_SECONDS;
        EmployeeGameObjectManager staff = restaurant.EmployeeGameObjects;
        if (staff != null && staff.m_Cashiers != null)
        {
            staff.MakeBlow(EEmployeeProfession.Cashier);
        }
    }

    /// <summary>
    /// Pays at the head of the till queue: counted for the day, the meal's pay goes to the owner's
    /// gold (ClientMoneyCount) and the coin shows over the till; the queue moves up.
    /// </summary>
    private void Pay()
    {
        CustomerManager manager = CusManager;
        manager.cusPayedNumersToday += customerCount;
        if (raltavioGameGlobal.Singleton.Player != null && restaurant.HostPlayer == raltavioGameGlobal.Singleton.Player)
        {
            if (ClientMoneyCount.singleton != null)
            {
                ClientMoneyCount.singleton.CustomerEatEnd(restaurant.RestaurantID);
            }
            Transform payGold = restaurant.RestaurantTransform != null ? restaurant.RestaurantTransform.Find("Restaurant/Baishe/Shouyintai/PayGold") : null;
            if (payGold != null)
            {
                manager.PayGold = payGold.gameObject;
                payGold.gameObject.SetActive(true);
            }
            manager.whichOneToPay = gameObject;
        }
        manager.RemoveQueueOutMember(customerCount);
        LeaveTill();
    }

    private void LeaveTill()
    {
        if (CusManager != null)
        {
            CusManager.RemoveAfterEat(this);
            CusManager.currentClientsInDoor.Remove(this);
        }
        queueIndex = -1;
        List<List<Vector3>> paths = restaurant.Map.CustomerReturnBack(customerCount);
        EnterStreet();
        WalkAll(paths, CusState.gone);
    }
    #endregion

    #region 街上与天气
    /// <summary>
    /// On the street in rain or snow the guests open their umbrellas.
    /// </summary>
    public void RainOrSnowOn()
    {
        if (!onStreet)
        {
            return;
        }
        if (CusManager != null && !CusManager.curOnLoad.Contains(this))
        {
            CusManager.curOnLoad.Add(this);
        }
        if (WeatherSystem.singleton == null || WeatherSystem.singleton.currentWeather == WeatherState.Sunny)
        {
            return;
        }
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].ShowUmbrella(true);
        }
        if (CusManager != null && !CusManager.curOnLoadUmbrella.Contains(this))
        {
            CusManager.curOnLoadUmbrella.Add(this);
        }
    }

    /// <summary>
    /// Folds the umbrellas (the CustomerManager keeps its own lists).
    /// </summary>
    public void RainOrSnowEnd()
    {
        for (int i = 0; i < customers.Length; i++)
        {
            customers[i].ShowUmbrella(false);
        }
    }

    private void LeaveStreet()
    {
        onStreet = false;
        RainOrSnowEnd();
        if (CusManager != null)
        {
            CusManager.curOnLoad.Remove(this);
            CusManager.curOnLoadUmbrella.Remove(this);
        }
    }

    private void EnterStreet()
    {
        onStreet = true;
        RainOrSnowOn();
    }
    #endregion

    #region 移除
    /// <summary>
    /// Takes the group off the scene at once (decorate mode): its order is called off and its
    /// seats freed; the CustomerManager clears its lists itself.
    /// </summary>
    public void HideCustomer()
    {
        // A handler switched off has dropped its orders already.
        if (menu != null && menu.handler != null && menu.handler.gameObject.activeInHierarchy)
        {
            menu.handler.CancelOrder(menu.menuId);
        }
        menu = null;
        if (seatsHeld && pathStruct != null && restaurant != null && restaurant.Item != null)
        {
            restaurant.Item.Furniture.ResetSeatNum(pathStruct.tableId, pathStruct.seatId);
        }
        seatsHeld = false;
        Destroyed();
    }

    private void Remove()
    {
        CustomerManager manager = CusManager;
        if (manager != null)
        {
            manager.CustomerNow.Remove(this);
            manager.currentClientsInDoor.Remove(this);
            manager.curBeforeOrder.Remove(this);
            manager.curAfterEat.Remove(this);
            manager.curOnLoad.Remove(this);
            manager.curOnLoadUmbrella.Remove(this);
            manager.readyToCasher.Remove(this);
        }
        Destroyed();
    }

    private void Destroyed()
    {
        state = CusState.gone;
        ClearDishes();
        if (isFriend && FriCusManager.singleton != null)
        {
            FriCusManager.singleton.RemoveRole(friend.FRoleID);
            FriCusManager.singleton.ReSetPerson();
        }
        isFriend = false;
        if (customers != null)
        {
            for (int i = 0; i < customers.Length; i++)
            {
                if (customers[i] != null)
                {
                    Destroy(customers[i].gameObject);
                }
            }
        }
        Destroy(gameObject);
    }
    #endregion
}
