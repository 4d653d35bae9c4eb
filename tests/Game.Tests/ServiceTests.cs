using System;
using System.Collections.Generic;
using Network;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

public class ServiceTests
{
    /// <summary>Steps frames of the given length until done holds, at most max frames.</summary>
    static void StepUntil(Func<bool> done, int max, float seconds)
    {
        int frames = 0;
        while (!done() && frames < max)
        {
            Engine.Step(seconds);
            frames++;
        }
        Assert.True(done(), "not reached in " + max + " frames");
    }

    /// <summary>
    /// The game started and its restaurants drawn; the first restaurant. The sample's first restaurant has a cook, a
    /// waiter and a cashier; withGreeter moves the second's greeter to it; edit changes the join further.
    /// </summary>
    static raltavioGameObjectRestaurant Drawn(bool withGreeter = false, Action<JsonObject> edit = null)
    {
        raltavioGameObjectPlayer player = Scene.Start(join =>
        {
            edit?.Invoke(join);
            foreach (JsonArray employee in (JsonArray)join["employeeList"])
            {
                if (withGreeter && Convert.ToInt32(employee[(int)EEmployee.State]) == (int)EEmployeeProfession.Greeter)
                {
                    employee[(int)EEmployee.RestaurantID] = 1;
                }
            }
        });
        StepUntil(() => raltavioDrawGameObject.Singleton.DrawProcess == 1, 20, 0.1f);
        return player.GetRestaurantsList()[0];
    }

    static bool Open(int[,] grid, Point p)
    {
        return p.x > -1 && p.y > -1 && p.x < grid.GetLength(0) && p.y < grid.GetLength(1) && grid[p.x, p.y] == Global.Road;
    }

    [Fact]
    public void APathKeepsOffTheTableAndAPersonWalksItToItsEnd()
    {
        raltavioGameObjectMap map = Drawn().Map;
        int[,] grid = map.Get_MapData();
        // The two-seat table at (4, 4) closes (4, 4) and (4, 5): the way from (3, 5) to (5, 4) goes round it.
        Assert.False(Open(grid, new Point(4, 4)) || Open(grid, new Point(4, 5)));

        List<Point> cells = new List<Point>(new PathFinding(map, ref grid).AStarFinding(3, 5, 5, 4));
        cells.Add(new Point(5, 4));
        Assert.True(cells[0].x == 3 && cells[0].y == 5);
        List<Vector3> path = new List<Vector3>();
        for (int i = 0; i < cells.Count; i++)
        {
            Point p = cells[i];
            Assert.True(Open(grid, p), p + " is closed");
            if (i > 0)
            {
                Point q = cells[i - 1];
                Assert.True(Math.Abs(p.x - q.x) <= 1 && Math.Abs(p.y - q.y) <= 1, q + " to " + p);
                // a diagonal step passes between two open cells, never past a closed corner
                Assert.True(Open(grid, new Point(p.x, q.y)) && Open(grid, new Point(q.x, p.y)), q + " to " + p);
            }
            path.Add(map.MapToWorldPositionCenter(p));
        }
        Assert.Equal(6, cells.Count);

        // A guest walks it with the engine's frames, every frame on an open cell, to its end.
        CustomerAlone walker = new GameObject("Walker").AddComponent<CustomerAlone>();
        walker.transform.position = path[0];
        walker.Walk(path, CustomerGroup.CusState.toSeat, false, Vector3.zero);
        int frames = 0;
        while (!walker.finished && frames < 100)
        {
            Engine.Step(0.1f);
            frames++;
            Assert.True(Open(grid, map.WorldPositionToMap(walker.transform.position)), walker.transform.position + " is on a closed cell");
        }
        Assert.True(walker.finished);
        Assert.Equal(path[path.Count - 1], walker.transform.position);
        Assert.InRange(frames, 20, 21);     // 5 m at 2.5 m/s
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGuestJoiningTheTillQueueFacesTheWayOfItsSlot()
    {
        raltavioGameObjectMap map = Drawn().Map;
        // A guest joining the till queue at slot 2 faces as one moving up into slot 2 does.
        ReturnData joined = map.CustomerQueuing(HumanType.customer, PointType.cashierCustomer, 1, 2)[0];
        Assert.Equal(map.CustomerMoveInQueue(PointType.cashierCustomer, 3, 2).lookAtVector3, joined.lookAtVector3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGroupComesSitsOrdersIsServedEatsAndPays()
    {
        raltavioGameObjectRestaurant restaurant = Drawn(true);
        raltavioGameObjectPlayer player = restaurant.HostPlayer;
        UILabel addGold = MoneyUI(300, 20);
        Assert.Equal(4700, player.RoleGold);    // today's budget is held back and paid meal by meal
        CustomerManager manager = restaurant.CusManager;
        EmployeeGameObjectManager staff = restaurant.EmployeeGameObjects;
        Waiter waiter = (Waiter)staff.m_Waiters[0];
        Kitchener cook = (Kitchener)staff.m_Kitcheners[0];
        Animator greeter = staff.m_Greeters[0].GetComponent<Animator>();
        Animator cashier = staff.m_Cashiers[0].GetComponent<Animator>();

        // The manager's first group, made when it starts, walks from the street in at the door; the greeter bows.
        CustomerGroup group = manager.CustomerNow[manager.CustomerNow.Count - 1];
        Assert.Equal(CustomerGroup.CusState.toDoor, group.state);
        int guests = group.customerCount;
        StepUntil(() => group.state == CustomerGroup.CusState.toSeat, 30, 1f);
        Assert.True(greeter.GetCurrentAnimatorStateInfo(0).IsName("jugong"));
        Assert.Contains(group, manager.currentClientsInDoor);

        // It sits and orders; the waiter comes for the order, the cook cooks it, the waiter brings it.
        StepUntil(() => group.state == CustomerGroup.CusState.waitOrder, 10, 1f);
        Menu menu = group.menu;
        Assert.Equal(group, menu.customer);
        StepUntil(() => menu.handler == waiter && waiter.currentState == EWaiterState.ToServer, 20, 1f);
        StepUntil(() => group.state == CustomerGroup.CusState.waitFood, 20, 1f);
        StepUntil(() => menu.handler == cook && cook.kitchenerState == Kitchener.KitchenerState.Cooking, 20, 1f);
        StepUntil(() => group.state == CustomerGroup.CusState.eating, 30, 1f);
        Assert.True(menu.IsGenerated && menu.IsFinished && menu.IsCanGiveToCustom);
        Assert.Equal(waiter, menu.handler);

        // The meal over, the server hears of it; the group pays at the till and walks off.
        int sent = GameWorld.Server.RequestsTo(RequestRoute.CUSTOMEREATEND).Count;
        StepUntil(() => group.state == CustomerGroup.CusState.toCashier, 10, 1f);
        List<GameServer.Request> eatEnd = GameWorld.Server.RequestsTo(RequestRoute.CUSTOMEREATEND);
        Assert.Equal(sent + 1, eatEnd.Count);
        Assert.Equal("{\"npcID\":1,\"restID\":1,\"friendID\":0}", eatEnd[sent].Msg.ToString());
        int paid = manager.cusPayedNumersToday;
        int gold = player.RoleGold;
        StepUntil(() => group.state == CustomerGroup.CusState.paying, 10, 1f);
        Assert.True(cashier.GetCurrentAnimatorStateInfo(0).IsName("shouyin"));
        StepUntil(() => group.state == CustomerGroup.CusState.gone, 5, 1f);
        Assert.Equal(paid + guests, manager.cusPayedNumersToday);
        Assert.Equal(gold + 20, player.RoleGold);
        Assert.Equal("+20", addGold.text);
        // The till's coin shows the payment; the decorate button, hiding the guests, hides it.
        Assert.True(manager.PayGold.activeSelf);
        manager.HideCustomer();
        Assert.False(manager.PayGold.activeSelf);
        Assert.DoesNotContain(group, manager.currentClientsInDoor);
        StepUntil(() => group == null, 30, 1f);
        Assert.DoesNotContain(group, manager.CustomerNow);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheClocksGroupsQueueAtTheGateOfAFullRestaurantAndGoInAsSeatsFreeOrGiveUp()
    {
        CustomerManager manager = Drawn().CusManager;
        Clock(new GameObject("TimeManager"));
        GameWorld.Steps(1, 0.01f);
        // From 11:00 a group of up to two comes every 8 game minutes: 0.8 s, as one second is ten game minutes.
        Assert.Equal("11:00", TimeManager.singlenton.currentTime);
        int made = manager.count;
        GameWorld.Steps(10, 0.4f);
        Assert.Equal(made + 5, manager.count);

        // Its two seats taken, the restaurant's groups stand in the gate queue; the head goes in when a seat of its
        // size frees, or gives up after waitForQueueInTime; the queue moves up behind it.
        bool wentIn = false;
        bool gaveUp = false;
        for (int frame = 0; frame < 150 && !(wentIn && gaveUp); frame++)
        {
            CustomerGroup head = manager.queueIn[0] != null ? manager.queueIn[0].fatherCus : null;
            Engine.Step(1f);
            int slot = 0;
            while (slot < manager.queueIn.Length && manager.queueIn[slot] != null)
            {
                CustomerGroup group = manager.queueIn[slot].fatherCus;
                Assert.Equal(slot, group.queueIndex);
                Assert.Equal(group.customers, new ArraySegment<CustomerAlone>(manager.queueIn, slot, group.customerCount));
                slot += group.customerCount;
            }
            for (; slot < manager.queueIn.Length; slot++)
            {
                Assert.Null(manager.queueIn[slot]);
            }
            if (head == null || (manager.queueIn[0] != null && manager.queueIn[0].fatherCus == head))
            {
                continue;
            }
            if (head.state == CustomerGroup.CusState.gone)
            {
                Assert.True(head.waitTime > manager.waitForQueueInTime);
                gaveUp = true;
            }
            else
            {
                Assert.Contains(head.state, new[] { CustomerGroup.CusState.queueInToDoor, CustomerGroup.CusState.toSeat });
                Assert.NotEqual(-1, head.pathStruct.tableId);
                wentIn = true;
            }
        }
        Assert.True(wentIn && gaveUp);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NoGroupWaitsAtTheGateWhileATableHasSeatsForIt()
    {
        // Restaurant 1 with its two-seat table and a four-seat one, the greeter, a second waiter, a cook and a cashier.
        CustomerManager manager = Drawn(true, join =>
        {
            JsonArray restaurant = (JsonArray)((JsonArray)join["restaurantList"])[0];
            restaurant[7] = restaurant[7] + "@3002|1|6|0";
            JsonArray staff = (JsonArray)join["employeeList"];
            JsonArray waiter = new JsonArray();
            waiter.AddRange((JsonArray)staff[1]);
            waiter[(int)EEmployee.EmployeeID] = 2006;
            staff.Add(waiter);
        }).CusManager;
        bgoFurnitureNew tables = manager.restaurant.Item.Furniture;
        Assert.Equal(2, manager.restaurant.Item.AllDesk.Count);
        Assert.Equal(2, manager.restaurant.EmployeeGameObjects.m_Waiters.Count);
        Clock(new GameObject("TimeManager"));
        GameWorld.Steps(1, 0.01f);
        // Groups of one and two come from 11:00; whenever guests leave a table, the queue's groups that it fits go in.
        bool pairSat = false;
        for (int frame = 0; frame < 600; frame++)
        {
            Engine.Step(0.1f);
            foreach (CustomerGroup group in manager.CustomerNow)
            {
                bool waiting = group.state == CustomerGroup.CusState.queueingIn || group.state == CustomerGroup.CusState.queueingInAhead;
                Assert.False(waiting && group.customerCount <= tables.GetCurrentMaxSeatNum(), frame + ": a group of " + group.customerCount + " waits by a table with room");
                pairSat |= group.customerCount == 2 && group.state == CustomerGroup.CusState.toSeat;
            }
        }
        Assert.True(pairSat);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RainOpensTheUmbrellasOfTheGuestsOnTheStreetAndItsEndFoldsThemAll()
    {
        CustomerManager manager = Drawn().CusManager;
        Clock(new GameObject("TimeManager"));
        GameWorld.Steps(1, 0.01f);
        // The clock foretells January's snow for 14:00-16:00 (as it does at a day's end); the street is full of guests.
        WeatherSystem.singleton.WillDown(TimeLengthDataManager.GetSingleton().GetData(2), WeatherDataManager.GetSingleton().GetData(1));
        StepUntil(() => WeatherSystem.singleton.currentWeather == WeatherState.Snow, 30, 1f);
        List<CustomerGroup> sheltered = new List<CustomerGroup>(manager.curOnLoadUmbrella);
        Assert.True(sheltered.Count > 1);
        foreach (CustomerGroup group in sheltered)
        {
            Assert.All(group.customers, guest => Assert.True(guest.transform.Find("Yusan").gameObject.activeSelf));
        }

        StepUntil(() => WeatherSystem.singleton.currentWeather == WeatherState.Sunny, 30, 1f);
        Assert.Empty(manager.curOnLoadUmbrella);
        foreach (CustomerGroup group in manager.CustomerNow)
        {
            Assert.All(group.customers, guest => Assert.False(guest.transform.Find("Yusan").gameObject.activeSelf));
        }
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The parts of the UI scene the service pays through: the clock, the eat-end sender, the money count and the gold
    /// figure, after the server told the day's money (today's budget, pay per meal in each restaurant).
    /// </summary>
    static UILabel MoneyUI(int budget, int pay)
    {
        Clock(new GameObject("TimeManager"));
        JsonObject dayMoney = new JsonObject();
        dayMoney["info"] = new JsonArray { 0, 0, 0, 0, 0, budget, pay, pay, 0 };
        dayMoney["serverTime"] = 3600;
        GameWorld.Server.Push("onDayMoney", dayMoney);
        new GameObject("EatEnd").AddComponent<EatEndSendToServer>();
        new GameObject("ClientMoneyCount").AddComponent<ClientMoneyCount>();
        GameObject mainUI = new GameObject("MainUI");
        GameObject label = new GameObject("AddGold");
        label.transform.parent = mainUI.transform;
        label.AddComponent<UIPlayTween>();
        UIGoldAddNumControll addNum = mainUI.AddComponent<UIGoldAddNumControll>();
        addNum.MainUI = mainUI;
        addNum.addGoldLabel = label;
        GameWorld.Steps(1);
        new GameObject("GoldNum").AddComponent<GetUIGoldNum>();
        return label.AddComponent<UILabel>();
    }
}
