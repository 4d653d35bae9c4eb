using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomerManager : MonoBehaviour
{
    public raltavioGameObjectRestaurant restaurant;
    float duringTime; //创建的持续时间
    /// <summary>
    /// Real seconds since the last timed spawn. Update adds Time.deltaTime every frame and sets it
    /// back to 0 after each timed Create.
    /// </summary>
    float lastDuringTime;
    int currentResLevel = 1;//当前餐厅的等级
    int currentResGrade = 1;//当前餐厅的阶级
    /// <summary>
    /// The rows stay in config index order, and Update's time lookup expects them in ascending
    /// BeginTime order.
    /// </summary>
    List<CustomerData> currentCustomerData;//当前等级和级别的条件数据
    CustomerData createCustomerData;//当前配置数据
    public int waitForQueueInTime; // 顾客等待时间
    public int waitForOrderTime;//顾客等待点饭菜的时间
    public int waitForServiceTime;//顾客等待服务上菜的时间
    public int menuId;

    string currentTime;
    /// <summary>
    /// Read only by the next Create. That call also clears isFriCustomer, so only one group is
    /// tagged to the friend.
    /// </summary>
    raltavioGameObjectFriend currentFriend;//当前创建的是哪个好友的客户
    int customerNumber;
    public GameObject PayGold;
    public GameObject whichOneToPay;

    //统计
    public int cusPayedNumersToday = 0;//顾客结账人数

    /// <summary>
    /// Running name counter for spawned group objects. CustomerVisit increments the same counter,
    /// so names stay unique across both spawners.
    /// </summary>
    public int count = 1;

    //所有进店的客户,包括正在  排队，正在点菜，正在用餐
    public List<CustomerGroup> currentClientsInDoor;
    public List<CustomerGroup> curBeforeOrder;//当前点菜之前的顾客
    public List<CustomerGroup> curAfterEat;//当前吃完饭之后的顾客
    public List<CustomerGroup> curOnLoadUmbrella;// 上载有伞的顾客
    public List<CustomerGroup> curOnLoad; //上载所有顾客
    //从两边连接各条边的主路
    public CustomerAlone[] queueIn;
    public CustomerAlone[] queueOut;
    /// <summary>
    /// The groups waiting in queueIn, in line order. A group's start slot is the sum of the sizes
    /// of the groups before it, and QueueInRefresh uses that sum.
    /// </summary>
    List<CustomerGroup> queueInCustomers;
    public List<CustomerGroup> readyToCasher;//结账时可能需要排队，这两个队列负责这一块内容
    public List<CustomerGroup> CustomerNow;

    //当前时间
    string lastInitTime;
    public bool timeToCloseDoor;
    public bool isFriCustomer;

    public bool isPromotionState;

    public CustomerOperation cusOperation;

    /// <summary>
    /// Must run before Start, because Start and Update read currentCustomerData and restaurant, and
    /// both are created or set only here. The three wait times all come from system config entry 1.
    /// </summary>
    public void InitGameObjResData(raltavioGameObjectRestaurant hostRes)
    {
        curOnLoadUmbrella = new List<CustomerGroup>();
        curOnLoad = new List<CustomerGroup>();
        queueInCustomers = new List<CustomerGroup>();
        currentCustomerData = new List<CustomerData>();
        CustomerNow = new List<CustomerGroup>();
        readyToCasher = new List<CustomerGroup>();
        waitForQueueInTime = SystemJsonData.GetSinglenton().GetDataByKey(1).WaitforQueueInTime;
        waitForOrderTime = SystemJsonData.GetSinglenton().GetDataByKey(1).WaitForOrderTime;
        waitForServiceTime = SystemJsonData.GetSinglenton().GetDataByKey(1).WaitForServiceTime;
        restaurant = hostRes;
        cusPayedNumersToday = 0;
        cusOperation = gameObject.AddComponent<CustomerOperation>();
        cusOperation.InitData(restaurant);
    }

    /// <summary>
    /// Awake creates the lists and empty line arrays that the queue methods and HideCustomer use
    /// even before InitGameObjResData has run.
    /// </summary>
    void Awake()
    {
        currentClientsInDoor = new List<CustomerGroup>();
        curBeforeOrder = new List<CustomerGroup>();
        curAfterEat = new List<CustomerGroup>();
        queueIn = new CustomerAlone[10];
        for (int i = 0; i < queueIn.Length; i++)
        {
            queueIn[i] = null;
        }
        queueOut = new CustomerAlone[10];
        for (int i = 0; i < queueOut.Length; i++)
        {
            queueOut[i] = null;
        }
    }

    /// <summary>
    /// Needs at least one config row for the restaurant's level and grade, because it reads index 0
    /// directly and spawns the first group at once.
    /// </summary>
    void Start()
    {
        GetCustomerData();
        createCustomerData = currentCustomerData[0];
        Create(createCustomerData);
    }
    public void InitCusManagerData()
    {


    }

    /// <summary>
    /// Each frame it selects the config row for the current game time and spawns a group once that
    /// row's interval has passed. Until TimeManager exists, even the timer does not advance.
    /// </summary>
    void Update()
    {
        if (TimeManager.singlenton == null)
        {
            return;
        }
        lastDuringTime += Time.deltaTime;
        currentTime = TimeManager.singlenton.currentTime;
        int currentTimeInt = TimeToInt(currentTime);
        // Row i applies from its BeginTime up to the next row's BeginTime, and the last row
        // applies from its BeginTime onward. Example: rows begin at 08:00 and 12:00, and the time
        // is 13:15, giving 1315. That is at least 1200, so the last row is chosen. Before 08:00 no
        // row matches, and createCustomerData and duringTime keep their earlier values.
        for (int i = 0; i < currentCustomerData.Count; i++)
        {
            int beginTimeInt = TimeToInt(currentCustomerData[i].BeginTime);
            if (i + 1 == currentCustomerData.Count)
            {
                if (currentTimeInt >= beginTimeInt)
                {
                    createCustomerData = currentCustomerData[i];
                    duringTime = currentCustomerData[i].DuringTime;
                    break;
                }
            }
            else
            {
                int nextBeginTimeInt = TimeToInt(currentCustomerData[i + 1].BeginTime);
                if (currentTimeInt >= beginTimeInt && currentTimeInt < nextBeginTimeInt)
                {
                    createCustomerData = currentCustomerData[i];
                    duringTime = currentCustomerData[i].DuringTime;
                    break;
                }
            }
        }
        //一个县城是60秒，现实中的60秒为game中的5分钟
        if (lastDuringTime * SystemDataManager.realTimeToGame / 60 >= duringTime && !ConstValue.isDecorateMode)
        {
            if (createCustomerData == null)
            {
                return;
            }
            Create(createCustomerData);
            lastDuringTime = 0;
        }
    }

    /// <summary>
    /// Only arms the next Create. The friend group appears when that call runs, whether from the
    /// timer or from AddCreateSpeed.
    /// </summary>
    public void CreFriCustomer(raltavioGameObjectFriend friend)
    {
        currentFriend = friend;
        isFriCustomer = true;
    }


    /// <summary>
    /// Turns "HH:MM" into HH*100+MM, so times compare as plain integers. Example: "09:30" gives 930
    /// and "12:05" gives 1205. The input needs a colon, or timeSpl[1] is out of range.
    /// </summary>
    int TimeToInt(string timeStr)
    {
        string[] timeSpl = timeStr.Split(':');
        if (timeSpl[0] != null && timeSpl[1] != null)
        {
            return Convert.ToInt32(timeSpl[0]) * 100 + Convert.ToInt32(timeSpl[1]);
        }
        return -1; 

    }
    /// <summary>
    /// Outside the "UI" scene, currentResGrade keeps its earlier value, which starts at 1.
    /// </summary>
    void GetCurrentGrade()
    {
        // In the "UI" scene, grade is forced to 4 only while an advertisement plays; otherwise it
        // is the restaurant's own.
        if (Application.loadedLevelName == "UI")
        {
            if (AdvertisementManager.singleton.isAdvertisrmenting)
            {
                currentResGrade = 4;
            }
            else
            {
                currentResGrade = restaurant.Item.Grade;
            }
        }
    }
    /// <summary>
    /// 获得当前等级和级别的数据
    /// </summary>
    public void GetCustomerData()
    {
        GetCurrentGrade();
        currentCustomerData.Clear();
        // Keys take the form level_grade_index. For level 3 and grade 2 the lookups are "3_2_0",
        // "3_2_1" and so on, up to CustomerConstValue.maxNum - 1. Missing keys are skipped, so the
        // list holds only the rows that exist, in index order.
        string id = restaurant.LevelNum.ToString() + "_" + currentResGrade.ToString() + "_";
        for (int i = 0; i < CustomerConstValue.maxNum; i++)
        {
            string idCar = id + i.ToString();
            CustomerData cusData = CustomerDataManager.GetSingleton().GetData(idCar);
            if (cusData != null)
            {
                currentCustomerData.Add(cusData);
            }
        }


    }

    public void CreateCliens()
    {
    }

    public void CloseDoor()
    {
        timeToCloseDoor = true;
    }

    //立即隐藏当前所有的顾客
    public void HideCustomer()
    {
        // Each group hides its own customers first. Then both lines and every tracking list are
        // emptied, so none of the later queue or promotion calls reach those groups.
        for (int i = 0; i < CustomerNow.Count; i++)
        {
            if (CustomerNow[i] != null)
            {
                CustomerNow[i].HideCustomer();
            }
        }
        for (int i = 0; i < queueIn.Length; i++)
        {
            queueIn[i] = null;
        }
        for (int i = 0; i < queueOut.Length; i++)
        {
            queueOut[i] = null;
        }
        readyToCasher.Clear();
        currentClientsInDoor.Clear();
        curBeforeOrder.Clear();
        curAfterEat.Clear();
        queueInCustomers.Clear();
        CustomerNow.Clear();
        curOnLoad.Clear();
        curOnLoadUmbrella.Clear();

        // Hides the payment-gold marker at the cashier of the currently drawn restaurant, found by
        // its path under the restaurant transform.
        GameObject temp = raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantTransform.Find("Restaurant/Baishe/Shouyintai/PayGold").gameObject;
        if (temp != null)
        {
            temp.SetActive(false);
        }

    }
    /// <summary>
    /// 增加生成顾客的速度
    /// </summary>
    public void AddCreateSpeed()
    {
        // Spawns one group now. The first call also starts a repeating invoke of this method every
        // second after a one-second delay. Later calls, including those from the invoke itself,
        // find IsInvoking true and do not stack a second invoke. So from then on, one extra group
        // per second is added on top of Update's timer.
        Create(createCustomerData);
        if (!IsInvoking("AddCreateSpeed"))
        {
            InvokeRepeating("AddCreateSpeed", 1, 1);
        }
    }

    //父物体挂customerGroup,下面挂customer

    /// <summary>
    /// 创建顾客组群
    /// </summary>
    /// <param name="cusData">配置表里的数据</param>
    void Create(CustomerData cusData)
    {
        // A null row spawns nothing and leaves count unchanged.
        if (cusData == null)
        {
            return;
        }
        customerNumber = cusData.NumList;
        GameObject go = new GameObject();
        go.name = count.ToString();
        count++;
        CustomerGroup cusGroup = go.AddComponent<CustomerGroup>();
        // The friend flag is used once and then cleared. Only non-friend groups get RainOrSnowOn
        // at spawn.
        if (isFriCustomer)
        {
            cusGroup.InitClients(cusData, restaurant, true, currentFriend);
            isFriCustomer = false;
        }
        else
        {
            cusGroup.InitClients(cusData, restaurant, false, null);
            cusGroup.RainOrSnowOn();

        }
        go.transform.parent = gameObject.transform;
        // Every spawned group is kept in CustomerNow, which HideCustomer and the promotion speed
        // changes go through.
        CustomerNow.Add(cusGroup);
    }
    /// <summary>
    /// 检测并让顾客排队
    /// </summary>
    public int JudgeQueue(CustomerAlone[] que, CustomerGroup customer, int flag)
    {
        // Because the line is packed from slot 0, the first null slot is its end. The group is
        // placed there only if all its members fit before slot 10, in consecutive slots, and the
        // start slot is returned. Example: slots 0-6 are taken. A group of 3 gets slots 7-9 and
        // returns 7, while a group of 4 returns -1. A full line also returns -1.
        int customerCount = customer.customerCount;   //顾客总人数
        CustomerAlone[] cusArrary = customer.customers;  //某类型顾客数组

        for (int i = 0; i < que.Length; i++)
        {
            if (que[i] == null)
            {
                if (i + customerCount <= 10)
                {
                    for (int j = 0; j < customerCount; j++)
                    {
                        que[i + j] = cusArrary[j];    
                    }
                    // Only flag 0 records the group in queueInCustomers. Any other flag only fills
                    // the slots.
                    if (flag == 0)
                    {
                        queueInCustomers.Add(customer);
                    }
                    return i;
                }
                else
                {
                    return -1; 
                }
            }
        }
        return -1;
    }
    //排队的人进店，队列往前移动
    public void RemoveQueueInMember(int num, int index)
    {
        // Removes num members starting at index and moves every member behind them forward by num,
        // keeping the line packed. Example: 6 occupied, index 1, num 2. Slots 1-2 are cleared,
        // needChangeNum is 6-1-2 = 3, and the members at 3, 4 and 5 move to 1, 2 and 3. Each
        // member is told its old and new slot through GoAheadAtQueueIn.
        int length = 0;
        int needChangeNum = 0;
        for (int i = 0; i < queueIn.Length; i++)
        {
            if (queueIn[i] != null)
            {
                length++;
            }
        }
        needChangeNum = length - index - num;
        for (int i = 0; i < num; i++)
        {
            queueIn[index + i] = null;
        }
        if (needChangeNum > 0)
        {
            for (int i = 0; i < needChangeNum; i++)
            {
                queueIn[index + num + i].GoAheadAtQueueIn(num + index + i, index + i, CustomerGroup.CusState.queueingInAhead);
                queueIn[index + i] = queueIn[index + num + i];
                queueIn[index + num + i] = null;
            }
        }
    }
    //排队买单完队列往前
    public void RemoveQueueOutMember(int num)
    {
        // Same as the entry line, but always from slot 0. Example: 5 occupied and num 2. Slots 0-1
        // are cleared, and the members at 2, 3 and 4 move to 0, 1 and 2.
        int length = 0;
        int needChangeNum = 0;
        for (int i = 0; i < queueOut.Length; i++)
        {
            if (queueOut[i] != null)
            {
                length++;
            }
        }
        needChangeNum = length - num;

        for (int i = 0; i < num; i++)
        {
            queueOut[i] = null;
        }
        if (needChangeNum > 0)
        {

            for (int i = 0; i < needChangeNum; i++)
            {
                queueOut[num + i].GoAheadAtQueueOut(num + i, i, CustomerGroup.CusState.queueingOutAhead);
                queueOut[i] = queueOut[num + i];
                queueOut[num + i] = null;
            }
        }
        length = 0;
    }

    /// <summary>
    /// Sends the first waiting group whose size is at most maxNum toward the door. Any remaining
    /// capacity is then offered to the line again by recursion. Example: groups of sizes [4,1,2]
    /// and maxNum 3. The 4 is skipped, so currentNum is 4, and the 1 at slot 4 goes in. The call
    /// then recurses with 2, skips the 4 again, and sends the 2, now shifted to slot 4. Values of
    /// maxNum outside 1-4 do nothing.
    /// </summary>
    public void QueueInRefresh(int maxNum)
    {
        int currentNum = 0;
        if (queueInCustomers != null)
        {
            switch (maxNum)
            {
                case 1:
                    foreach (CustomerGroup cus in queueInCustomers)
                    {
                        if (cus.customerCount == 1)
                        {
                            // GoAheadInQueue removes the group from queueInCustomers, so the loop
                            // must break at once. Stepping a foreach enumerator after its list
                            // changes throws InvalidOperationException. The recursive calls start
                            // fresh enumerators.
                            GoAheadInQueue(currentNum, cus);
                            break;
                        }
                        currentNum += cus.customerCount;
                    }
                    break;
                case 2:
                    foreach (CustomerGroup cus in queueInCustomers)
                    {
                        if (cus.customerCount == 1)
                        {
                            GoAheadInQueue(currentNum, cus);
                            QueueInRefresh(1);
                            break;
                        }
                        else if (cus.customerCount == 2)
                        {
                            GoAheadInQueue(currentNum, cus);
                            break;
                        }
                        currentNum += cus.customerCount;
                    }
                    break;
                case 3:
                    foreach (CustomerGroup cus in queueInCustomers)
                    {
                        if (cus.customerCount == 1)
                        {
                            GoAheadInQueue(currentNum, cus);
                            QueueInRefresh(2);
                            break;
                        }
                        else if (cus.customerCount == 2)
                        {
                            GoAheadInQueue(currentNum, cus);
                            QueueInRefresh(1);
                            break;
                        }
                        else if (cus.customerCount == 3)
                        {
                            GoAheadInQueue(currentNum, cus);
                            break;
                        }
                        currentNum += cus.customerCount;
                    }
                    break;
                case 4:
                    foreach (CustomerGroup cus in queueInCustomers)
                    {
                        if (cus.customerCount == 1)
                        {
                            GoAheadInQueue(currentNum, cus);
                            QueueInRefresh(3);
                            break;
                        }
                        else if (cus.customerCount == 2)
                        {
                            GoAheadInQueue(currentNum, cus);
                            QueueInRefresh(2);
                            break;
                        }
                        else if (cus.customerCount == 3)
                        {
                            GoAheadInQueue(currentNum, cus);
                            QueueInRefresh(1);
                            break;
                        }
                        else if (cus.customerCount == 4)
                        {
                            GoAheadInQueue(currentNum, cus);
                            break;
                        }
                        currentNum += cus.customerCount;
                    }
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// 往前走一个
    /// </summary>
    /// <param name="index"></param>
    /// <param name="cus"></param>
    void GoAheadInQueue(int index,CustomerGroup cus)
    {
        // The paths are computed from the group's current slot before RemoveQueueInMember moves
        // the later members forward. Reversing these two steps would route the group from a slot
        // that another group now holds.
        QueueInToDoor(index, cus);
        RemoveQueueInMember(cus.customerCount, index);
        queueInCustomers.Remove(cus);
    }
    //顾客直接放弃排队
    public void GoOffInQueue(CustomerGroup cus)
    {
        // Clears the group's members as though they stand at the front of the line, from slot 0,
        // and moves the rest forward.
        RemoveQueueInMember(cus.customerCount, 0);
        queueInCustomers.Remove(cus);
    }
    /// <summary>
    /// 前往门里的路径
    /// </summary>
    /// <param name="index"></param>
    void QueueInToDoor(int index, CustomerGroup cus)
    {
        // Stops the line wait timer. Then one path from the line slot to the door is built per
        // member, along with the inside route used after entry. QueueToRestaurant has to return at
        // least customerCount paths, because each member i takes roads[i].
        cus.startQueueInTimeCounter = false;
        List<List<Vector3>> roads = restaurant.Map.QueueToRestaurant(index, cus.customerCount);
        cus.pathStruct = restaurant.Map.CustomerEnterRestaurant(cus.customerCount, cus.bornPlaceRoads.roadList);
        for (int i = 0; i < cus.customerCount; i++)
        {
            cus.customers[i].GoRightNow(roads[i], CustomerGroup.CusState.queueInToDoor);
        }
        StartCoroutine(AddToInDoorList(cus));
    }

    /// <summary>
    /// Runs on this manager. After a two-second delay the group becomes visible to the in-door and
    /// before-order lists, so for that time it is in neither line nor those lists.
    /// </summary>
    IEnumerator AddToInDoorList(CustomerGroup cus)
    {
        yield return new WaitForSeconds(2f);
        currentClientsInDoor.Add(cus);
        curBeforeOrder.Add(cus);
    }

    /// <summary>
    /// 询问有没有排此类人数的队伍
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool AskQueueIn(int num)   
    {
        // Needs an exact size match. A waiting group of 3 does not count for num 2.
        foreach (CustomerGroup cus in queueInCustomers)
        {
            if (cus.customerCount == num)
            {
                return true;
            }
        }
        return false;
    }

    #region//补充代码
    public List<List<Vector3>> leaveRoad()
    {
        return null;
    }

    #endregion
    /// <summary>
    /// 运营活动时，顾客移动速度增加
    /// </summary>
    public void ChangePromotionState()
    {
        // Multiplies the current speed of every member in CustomerNow by 1.5, for example 2 to 3.
        // Each call multiplies again, so two calls give 2.25 times. Groups created later are not
        // touched by this loop.
        isPromotionState = true;
        for (int i = 0; i < CustomerNow.Count; i++)
        {
            for (int j = 0; j < CustomerNow[i].customers.Length; j++)
            {
                CustomerNow[i].customers[j].speed = (float)(CustomerNow[i].customers[j].speed * 1.5);
            }
        }
    }
    /// <summary>
    /// 运营活动结束，顾客移动速度恢复常速
    /// </summary>
    public void PromotionStateOver()
    {
        // Speeds are set back to fixed values per customer type rather than divided by 1.5: B1 is
        // 2, B2 and B3 are 3, and all others are 2.5. This gives the same result however many
        // times the promotion was applied.
        isPromotionState = false;
        for (int i = 0; i < CustomerNow.Count; i++)
        {
            for (int j = 0; j < CustomerNow[i].customers.Length; j++)
            {
                string type = CustomerNow[i].customers[j].cusType;
                switch(type)
                {
                    case "B1":
                        CustomerNow[i].customers[j].speed = 2f;
                        break;
                    case "B2":
                    case "B3":
                        CustomerNow[i].customers[j].speed = 3f;
                        break;
                    case "B4":
                    case "B5":
                        CustomerNow[i].customers[j].speed = 2.5f;
                        break;
                    default:
                        CustomerNow[i].customers[j].speed = 2.5f;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 点饭完毕移除当前点饭队列
    /// </summary>
    /// <param name="cus"></param>
    public void RemoveBeforeOrder(CustomerGroup cus)
    {
        // A group that is not in the list is ignored.
        if (curBeforeOrder.Contains(cus))
        {
            curBeforeOrder.Remove(cus);
        }
    }

    /// <summary>
    /// 结账完毕移除当前结账队列
    /// </summary>
    /// <param name="cus"></param>
    public void RemoveAfterEat(CustomerGroup cus)
    {
        // A group that is not in the list is ignored.
        if (curAfterEat.Contains(cus))
        {
            curAfterEat.Remove(cus);
        }
    }
    //下雨顾客上伞
    public void OnRainOrSnowBegin()
    {
        // Opens umbrellas for every group in curOnLoad. The list itself is left unchanged.
        for (int i = 0; i < curOnLoad.Count; i++)
        {
            curOnLoad[i].RainOrSnowOn();
        }
    }
    //下雨顾客下伞
    public void OnRainOrSnowEnd()
    {
        // Walks backward so that RemoveAt(i) does not shift the entries still to be visited. The
        // list ends empty.
        for (int i = curOnLoadUmbrella.Count - 1; i >= 0; i--)
        {
            curOnLoadUmbrella[i].RainOrSnowEnd();
            curOnLoadUmbrella.RemoveAt(i);
        }
    }


}

/// <summary>
/// 客户来访的数据
/// </summary>
public class CustomerVisit : MonoBehaviour
{
    /// <summary>
    /// Fractions of the seat count. The eating count uses 0.4, and the arriving count and passer-by
    /// count each use 0.1, all rounded up.
    /// </summary>
    const float roomInFactor = 0.4f, roomOutFactor = 0.1f;  //最多可坐满40%,对街的人不能超过10%
    public raltavioGameObjectRestaurant restaurant;
    int currentChairNum;  //当前椅子数量，包括对面街道
    int rInNum, rOutCusNum, rOutNotCusNum;
    List<CustomerReturn> CusOnChair;

    List<CustomerReturn> CusLoadComing;
    List<CustomerReturn> CusLoadGoing;

    public void InitResData(raltavioGameObjectRestaurant hostRes)
    {
        restaurant = hostRes;
    }

    /// <summary>
    /// Builds a snapshot of customers: diners on seats, customers walking to the door, and
    /// passers-by. The seat count sets each number, and the map supplies one position or path per
    /// customer. Example: 12 seats gives 5 diners, 2 arriving and 2 passers-by. With 0 seats,
    /// nothing is created.
    /// </summary>
    public void VisitShow()
    {
        currentChairNum = restaurant.Item.Furniture.GetCurrentSeatNum();
        rInNum = CalTopIntFun(currentChairNum, roomInFactor);
        CusOnChair = restaurant.Map.InitCustomerPos(rInNum, CustomerState.eating);
        InitVisitCustomer(rInNum, CusOnChair, CustomerState.eating);

        rOutCusNum = CalTopIntFun(currentChairNum, roomOutFactor);
        CusLoadComing = restaurant.Map.InitCustomerPos(rOutCusNum, CustomerState.coming);
        InitVisitCustomer(rOutCusNum, CusLoadComing, CustomerState.coming);

        rOutNotCusNum = CalTopIntFun(currentChairNum, roomOutFactor);
        CusLoadGoing = restaurant.Map.InitCustomerPos(rOutNotCusNum, CustomerState.passerby);
        InitVisitCustomer(rOutNotCusNum, CusLoadGoing,CustomerState.passerby);
    }


    /// <summary>
    /// Ceiling of a*b. Example: 12 * 0.4 = 4.8 truncates to 4, which is less than 4.8, so the
    /// result is 5. 12 * 0.1 = 1.2 gives 2. Whole products are kept as they are.
    /// </summary>
    int CalTopIntFun(int a, float b)
    {
        int result = (int)(a * b);  //向下取整，向下取不会超过其限制
        if (result < a * b)  //如果不是整数 
        {
            result = result + 1;
        }
        return result;
    }

    /// <summary>
    /// Creates num single-member groups, one per map entry. If the count and the entry count
    /// differ, it logs and creates none. Each group is named from CusManager.count and added to
    /// CusManager.CustomerNow, so HideCustomer and the promotion speed changes reach these
    /// customers too.
    /// </summary>
    void InitVisitCustomer(int num,List<CustomerReturn> cusReturn,CustomerState state)
    {
        if (num != cusReturn.Count)
        {
            Debuger.LogError("人数和路径数量不对，请张三检查");
            return;
        }
        for (int i = 0; i < num; i++)
        {
            GameObject go = new GameObject();
            go.name = restaurant.CusManager.count.ToString();
            restaurant.CusManager.count++;
            CustomerGroup cusGroup = go.AddComponent<CustomerGroup>();
            restaurant.CusManager.CustomerNow.Add(cusGroup);
            cusGroup.bornPlaceRoads = cusReturn[i];
            cusGroup.restaurant = restaurant;
            go.transform.parent = restaurant.CusManager.gameObject.transform;

            // Random.Range with ints excludes the upper bound, so ran is 1 to 6, matching prefabs
            // "Customer/1" to "Customer/6" and the kinds CustomerGroup.SetKind gives.
            int ran = UnityEngine.Random.Range(1, 7);
            string cusPath = "Customer/" + ran.ToString();

            GameObject cusGo = Instantiate(Resources.Load(cusPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            cusGo.transform.parent = go.transform;
            CustomerAlone cus = cusGo.AddComponent<CustomerAlone>();
            CustomerGroup.SetKind(cus, ran);

            cus.GetItemsAlready();
            cus.restaurant = restaurant;
            cus.fatherTrans = cusGroup.transform;
            cus.fatherCus = cusGroup;
            cus.whichOne = 1;

            // Sets up the one-member group by hand, as InitClients would for a config group, with
            // a dining time of 5.
            cusGroup.customers = new CustomerAlone[1];
            cusGroup.customerCount = 1;
            cusGroup.customers[0] = cus;
            cusGroup.allArrived = new bool[1];
            cusGroup.allArrived[0] = false;
            cusGroup.diningTime = 5;

            switch (state)
            {
                // Arriving customers start at the first point of their first path and walk it
                // toward the door.
                case CustomerState.coming:
                    cusGroup.RainOrSnowOn();
                    cusGo.transform.position = cusReturn[i].path[0][0]; 
                    cus.GoRightNow(cusReturn[i].path[0], CustomerGroup.CusState.toDoor);
                    break;
                // Diners are parented to the seat at local zero, play the "chifan" clip and go
                // straight to the eating state. A missing dish anchor is logged and leaves
                // dishTrans unset.
                case CustomerState.eating:
                    if(cusReturn[i].dishAnchorTf[0] !=null)
                    {
                        cus.dishTrans = cusReturn[i].dishAnchorTf[0];
                    }
                    else
                    {
                        Debuger.LogError("盘子点为空");
                    }
                    cusGroup.pathStruct = cusReturn[i];
                    cusGo.transform.parent = cusReturn[i].seatTf[0];
                    cusGo.transform.localPosition = new Vector3(0, 0, 0);
                    cusGo.transform.localRotation =Quaternion.identity;
                    if (cus.animator == null)
                    {
                        cus.animator = cusGo.GetComponent<Animator>();
                    }
                    cus.animator.Play("chifan");
                    cusGroup.ChangeState(CustomerGroup.CusState.eating);
                    break;
                // Passers-by walk their path with the gone state instead of entering.
                case CustomerState.passerby:
                    cusGroup.RainOrSnowOn();
                    cusGo.transform.position = cusReturn[i].path[0][0];
                    cus.GoRightNow(cusReturn[i].path[0], CustomerGroup.CusState.gone);
                    break;
                default:
                    break;
            }
        }
    }
}
/// <summary>
/// One piece of a diamond effect. Its parent is the effect root, and its grandparent is the UI icon
/// that DiamondControll placed that root under.
/// </summary>
public class DiamondAlone : MonoBehaviour 
{
    public GameObject firstParent;
    public GameObject uiDiamondIcon;

    public Animator animator;
    AnimatorStateInfo aniInfo;
    public float speed;
    float distance;

    UIPlayTween tweenScale;

	// Use this for initialization
	void Start ()
    {
        // Caches the hierarchy: the grandparent is the icon, and its UIPlayTween pulses on each
        // arrival.
        speed = 5;
        uiDiamondIcon = transform.parent.parent.gameObject;
        tweenScale = uiDiamondIcon.GetComponent<UIPlayTween>();
        firstParent = transform.parent.gameObject;
        animator = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // After the spawn clip reaches its end (normalizedTime past 1 on layer 0), the animator is
        // switched off and the piece moves a speed*deltaTime share of the remaining distance
        // toward the icon each frame. At 5 and 60 fps that is about 8 percent per frame. Because
        // Lerp never reaches 0, arrival is a distance under 20.
        aniInfo = animator.GetCurrentAnimatorStateInfo(0);
        if(aniInfo.normalizedTime > 1f)         //动画播放完，动画状态机的时间是从0到1
        {
            animator.enabled=false;             //关闭动画播放
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, 0, speed * Time.deltaTime),
                                                 Mathf.Lerp(transform.localPosition.y, 0, speed * Time.deltaTime), 0);
            distance = Mathf.Sqrt(Mathf.Pow(transform.localPosition.x, 2) + Mathf.Pow(transform.localPosition.y, 2));
            if(distance < 20)
            {
                // Arrivals are counted on the shared singleton. The piece that brings the count to
                // childCount plays the tween backward, resets the counter and destroys the whole
                // effect root. Earlier pieces play it forward.
                DiamondControll.singleton.arrivedCount ++;           
                if(DiamondControll.singleton.arrivedCount == DiamondControll.singleton.childCount)
                {
                    tweenScale.Play(false);
                    DiamondControll.singleton.arrivedCount = 0;
                    Destroy(firstParent);
                }
                else
                {
                    tweenScale.Play(true);
                }
                Destroy(this.gameObject);
            }
        }
	}
}
/// <summary>
/// Singleton that launches the diamond effect and holds the arrival count its pieces update. Awake
/// assigns the static field, so the last instance woken is the one used.
/// </summary>
public class DiamondControll : MonoBehaviour 
{
    public static DiamondControll singleton;
    public GameObject diamondEffects;
    public GameObject uiDiamondIcon;
    public GameObject MainUI;
    public int arrivedCount;
    public int childCount;
    public AudioSource audSource;

    void Awake()
    {
        singleton = this;
    }
	// Use this for initialization
	void Start ()
    {
        MainUI = GameObject.Find("UI Root/Camera/Panel/MainUI");
	}

    public void DiamondInit()
    {
  
        // With the main UI hidden, nothing is spawned and no sound plays.
        if(!MainUI.activeInHierarchy)
        {
            return;
        }

        arrivedCount = 0;
        childCount = 0;
        uiDiamondIcon = GameObject.FindGameObjectWithTag("UIDiamond");
            diamondEffects = Instantiate(Resources.Load("Customer/Diamond"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // childCount is the number of pieces in the prefab, which the pieces compare
            // arrivedCount against.
            childCount = diamondEffects.transform.childCount;
            diamondEffects.transform.parent = uiDiamondIcon.transform;
            diamondEffects.transform.localPosition = new Vector3(0, 0, 0);
            diamondEffects.transform.localScale = new Vector3(1, 1, 1);
        if (SoundManager.GetSoundState())
        SoundManager.singleton.PlaySound(SoundManager.SoundEnum.diamand);
    }
}
/// <summary>
/// 吃饭送菜完毕结束时的监听事件 
/// </summary>
public class EatEndSendToServer : INetWork 
{
    /// <summary>
    /// Assigned in Awake, so the last instance woken is the one other code reaches.
    /// </summary>
    public static EatEndSendToServer singleton;
    /// <summary>
    /// 输入餐厅和好友ID
    /// </summary>
    /// <param name="restId"></param>
    /// <param name="friId"></param>
    public void SendToServer(int restId, int friId)
    {
        // Sends only when the local player's role owns the restaurant currently drawn. In all
        // other cases nothing is sent. The request goes to the "cs.handler.eatEnd" handler, with
        // this object passed in to receive the Return callbacks.
        if (raltavioGameGlobal.Singleton.Player.RoleID == raltavioDrawGameObject.Singleton.CurrentRestaurant.RoleID)
        {
            SimpleJson.JsonObject Data = new SimpleJson.JsonObject();
            Data.Add("npcID",1);
            Data.Add("restID", restId);
            Data.Add("friendID",friId);
            Debuger.Log("我吃完饭发过去了！");
            GameManager.singleton.UploadData("cs.handler.eatEnd", Data, this);
            return;

        }
        else
        {
            return; 
        }

    }

    //实现网络监听
    public override void ReturnSuccess()
    {
    }

    public override void ReturnFail()
    {
    }

    public override void ReturnSuccess(SimpleJson.JsonObject data)
    {
        Debuger.Log("吃饭返回成功！");
    }

    public override void ReturnFail(SimpleJson.JsonObject data)
    {
    }
    void Awake()
    {
        singleton = this;
    }
}
/// <summary>
/// One piece of a fund effect. It flies to the icon that FundControll placed its root under, in the
/// same way as DiamondAlone.
/// </summary>
public class FundAlone : MonoBehaviour 
{
    public GameObject firstParent;
    public GameObject uiFundIcon;

    public Animator animator;
    AnimatorStateInfo aniInfo;
    public float speed;
    float distance;

    UIPlayTween tweenScale;

	// Use this for initialization
	void Start ()
    {
        speed = 5;
        uiFundIcon = transform.parent.parent.gameObject;
        tweenScale = uiFundIcon.GetComponent<UIPlayTween>();
        firstParent = transform.parent.gameObject;
        animator = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // After the clip ends, it eases toward the icon and counts as arrived within 20 units,
        // just like the diamond and gold pieces.
        aniInfo = animator.GetCurrentAnimatorStateInfo(0);
        if(aniInfo.normalizedTime > 1f)         //动画播放完，动画状态机的时间是从0到1
        {
            animator.enabled=false;             //关闭动画播放
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, 0, speed * Time.deltaTime),
                                                 Mathf.Lerp(transform.localPosition.y, 0, speed * Time.deltaTime), 0);
            distance = Mathf.Sqrt(Mathf.Pow(transform.localPosition.x, 2) + Mathf.Pow(transform.localPosition.y, 2));
            if(distance < 20)
            {
                // The last piece to arrive, when the count equals childCount, reverses the tween
                // and removes the effect root. Each earlier arrival pulses the icon.
                FundControll.singleton.arrivedCount ++;           
                if(FundControll.singleton.arrivedCount == FundControll.singleton.childCount)
                {
                    tweenScale.Play(false);
                    FundControll.singleton.arrivedCount = 0;
                    Destroy(firstParent);
                }
                else
                {
                    tweenScale.Play(true);
                }
                Destroy(this.gameObject);
            }
        }
	}
}
/// <summary>
/// Singleton that launches the fund effect and holds its arrival counter. Awake assigns the static
/// field.
/// </summary>
public class FundControll : MonoBehaviour 
{
    public static FundControll singleton;
    public GameObject fundEffects;
    public GameObject uiFundIcon;
    public GameObject MainUI;
    public int arrivedCount;
    public int childCount;
    public AudioSource audSource;

    void Awake()
    {
        singleton = this;
    }
	// Use this for initialization
	void Start ()
    {
        MainUI = GameObject.Find("UI Root/Camera/Panel/MainUI");
	}

    public void FundInit()
    {
        //其他人吃饭处理。由于服务器广播问题，导致不是金钱拥有者的玩家也进入此，所以进行判断。
        //只有整个钱的拥有者可以进行资金效果。
        if(raltavioDrawGameObject.Singleton.CurrentRestaurant.HostPlayer!=raltavioGameGlobal.Singleton.Player)
        {
            return;
        }
        if(!MainUI.activeInHierarchy)
        {
            return;
        }

        arrivedCount = 0;
        childCount = 0;
        uiFundIcon = GameObject.FindGameObjectWithTag("UIFund");
            fundEffects = Instantiate(Resources.Load("Customer/Fund"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // Its pieces stop at this count when they arrive, so it must be read from the prefab
            // just created.
            childCount = fundEffects.transform.childCount;
            fundEffects.transform.parent = uiFundIcon.transform;
            fundEffects.transform.localPosition = new Vector3(0, 0, 0);
            fundEffects.transform.localScale = new Vector3(1, 1, 1);
        if (SoundManager.GetSoundState())
            SoundManager.singleton.PlaySound(SoundManager.SoundEnum.jijin);
    }
}
/// <summary>
/// One piece of a gold effect. It flies to the icon that GoldControll placed its root under.
/// </summary>
public class GoldAlone : MonoBehaviour 
{
    public GameObject firstParent;       //总游戏物体
    public GameObject uiGoldIcon;        //最终的UI图标物体

    public Animator animator;
    AnimatorStateInfo aniInfo;
    public float speed;
    float distance;

    UIPlayTween tweenScale;

	// Use this for initialization
	void Start ()
    {
        speed = 5;
        uiGoldIcon = transform.parent.parent.gameObject;
        tweenScale = uiGoldIcon.GetComponent<UIPlayTween>();
        firstParent = transform.parent.gameObject;
        animator = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Once the spawn clip has finished, the piece eases toward the icon's origin and is
        // treated as arrived under 20 units.
        aniInfo = animator.GetCurrentAnimatorStateInfo(0);
        if(aniInfo.normalizedTime > 1f)         //动画播放完，动画状态机的时间是从0到1
        {
            animator.enabled=false;             //关闭动画播放
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, 0, speed * Time.deltaTime),
                                                 Mathf.Lerp(transform.localPosition.y, 0, speed * Time.deltaTime), 0);
            distance = Mathf.Sqrt(Mathf.Pow(transform.localPosition.x, 2) + Mathf.Pow(transform.localPosition.y, 2));
            if(distance < 20)
            {
                // The piece whose arrival reaches childCount plays the tween backward, resets the
                // counter and destroys the effect root. Every other arrival plays it forward.
                GoldControll.singleton.arrivedCount ++;           
                if(GoldControll.singleton.arrivedCount == GoldControll.singleton.childCount)
                {
                    tweenScale.Play(false);
                    GoldControll.singleton.arrivedCount = 0;
                    Destroy(firstParent);
                }
                else
                {
                    tweenScale.Play(true);
                }

                Destroy(this.gameObject);
            }
        }
	}
}
/// <summary>
/// Singleton that launches the gold effect and keeps the arrival count that GoldAlone pieces
/// update. Awake assigns the static field.
/// </summary>
public class GoldControll : MonoBehaviour 
{
    public static GoldControll singleton;
    public GameObject goldEffects;
    public GameObject uiGoldIcon;
    public GameObject MainUI;
    public int arrivedCount;
    public int childCount;

    void Awake()
    {
        singleton = this;
    }
	// Use this for initialization
	void Start ()
    {
        MainUI = GameObject.Find("UI Root/Camera/Panel/MainUI");
	}

    public void GoldInit()
    {
        // Does nothing, including the sound, while the main UI is inactive.
        if(!MainUI.activeInHierarchy)
        {
            return;
        }

        arrivedCount = 0;
        childCount = 0;
        uiGoldIcon = GameObject.FindGameObjectWithTag("UIGold");
            goldEffects = Instantiate(Resources.Load("Customer/Jinbi"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            // The number of flying pieces in the prefab, which the pieces compare arrivedCount
            // against to find the last arrival.
            childCount = goldEffects.transform.childCount;
            goldEffects.transform.parent = uiGoldIcon.transform;
            goldEffects.transform.localPosition = new Vector3(0, 0, 0);
            goldEffects.transform.localScale = new Vector3(1, 1, 1);

        if (SoundManager.GetSoundState())
            SoundManager.singleton.PlaySound(SoundManager.SoundEnum.coin1);
    }
}
