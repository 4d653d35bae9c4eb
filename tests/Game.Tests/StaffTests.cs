using System;
using System.Reflection;
using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 10: the staff screen — list, details, train, loyalty, hire, assign, fire — and the staff pushes.</summary>
public class StaffTests
{
    [Fact]
    public void StaffScreenListsDetailsTrainsRaisesLoyaltyHiresAndFires()
    {
        Start(8001, 1);
        StaffScene s = new StaffScene();
        s.Open();

        // The waiter tab opens first: the lone waiter at work, nobody in the rest room.
        Assert.Equal("小丽", s.Work(0).ename.text);
        Assert.Equal("20", s.Work(0).salary.text);
        Assert.Equal(0, s.Manager.inRestGrid.transform.childCount);

        // The cook's tab: level 3 earns Pay[0] + Pay[1] * 2 = 30 + 5 * 2.
        GameWorld.Click(s.Tabs[1]);
        UIEmployeeItem cook = s.Work(0);
        Assert.Equal("王师傅", cook.ename.text);
        Assert.Equal("3", cook.level.text);
        Assert.Equal("40", cook.salary.text);
        Assert.False(cook.hope.transform.parent.gameObject.activeSelf);

        // Details: one training costs 200 gold and one 培训秘籍 (the player holds one), loyalty 100 gold.
        GameWorld.Click(cook.gameObject);
        UIEmployeeInformation info = s.Info;
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("40", info.salary.text);
        Assert.Equal("厨师", info.hope.text);
        Assert.Equal("培训秘籍", info.cultivatePropName.text);
        Assert.Equal("1", info.cultivatePropCount.text);
        Assert.Equal("200", info.cultivateCost.text);
        Assert.Equal("ggzy_00011", info.cultivateCostType.spriteName);
        Assert.Equal("80", info.loyal.text);
        Assert.Equal("100", info.loyalCost.text);
        Assert.Equal("ygyf_14", cook.clothes.spriteName);
        Assert.Equal("ygyf_14", info.clothes.spriteName);

        // Train: the request names the cook; the server pushes the new cooking figure, which counts up.
        s.Press(info, "Cultivate");
        Assert.Equal(2001, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_INTENSIFY)[0].Msg["employeeID"]));
        GameWorld.Steps(1);
        GameWorld.Server.Push("onEmployeeOne", One(2001, 1, 80, 3, 25, 12, 5, 8, 1, 1, 100));
        GameWorld.Steps(10);
        Assert.Equal("25", info.cooking.text);
        Assert.Equal("12", info.develop.text);

        // Loyalty, the same way.
        s.Press(info, "Stimulate");
        Assert.Equal(2001, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_LOYAL)[0].Msg["employeeID"]));
        GameWorld.Steps(1);
        GameWorld.Server.Push("onEmployeeOne", One(2001, 1, 90, 3, 25, 12, 5, 8, 1, 1, 100));
        GameWorld.Steps(1);
        Assert.Equal("90", info.loyal.text);
        s.Press(info, "Close");
        Assert.False(info.gameObject.activeSelf);

        // A hire: the server pushes a new employee; the screen's new-staff dot lights and the rest room lists him.
        Assert.False(s.Root.newPoint.activeSelf);
        GameWorld.Server.Push("onEmployeeOne", One(2005, 0, 60, 1, 5, 5, 15, 10, 0, 0, 90));
        GameWorld.Steps(1);
        Assert.True(s.Root.newPoint.activeSelf);
        GameWorld.Click(s.Tabs[3]);
        UIEmployeeItem hired = s.Rest(0);
        Assert.Equal("阿强", hired.ename.text);
        Assert.Equal("迎宾员", hired.hope.text);
        Assert.True(hired.hope.transform.parent.gameObject.activeSelf);
        Assert.True(hired.newPoint.activeSelf);

        // Fire him: the check shows his plea; its OK first sends him off duty, then the dismissal.
        GameWorld.Click(hired.gameObject);
        s.Press(info, "FireOrRest");
        Assert.True(s.FireCheck.gameObject.activeSelf);
        Assert.Equal("老板，我在这里干得好好的，真的要辞退我吗？", s.FireCheck.m_confessions.text);
        s.Press(s.FireCheck, "OK");
        Assert.Equal("0@2005@0@0", GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_STATE)[0].Msg["employeeList"]);
        GameWorld.Steps(1);
        Assert.Equal(2005, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_FIRE)[0].Msg["employeeID"]));
        GameWorld.Steps(1);
        Assert.False(s.FireCheck.gameObject.activeSelf);
        Assert.False(info.gameObject.activeSelf);
        Assert.Null(raltavioGameGlobal.Singleton.Player.GetEmployeeById(2005));
        Assert.Equal(0, s.Manager.inRestGrid.transform.childCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewHireDraggedToAFreeSlotIsSentWhenTheScreenCloses()
    {
        Start();
        StaffScene s = new StaffScene();
        GameWorld.Server.Push("onEmployeeOne", One(2005, 0, 60, 1, 5, 5, 15, 10, 0, 0, 90));
        GameWorld.Steps(1);
        s.Open();

        // Restaurant 1 has no greeter: his one slot stands empty; the new hire waits in the rest room.
        GameWorld.Click(s.Tabs[3]);
        Assert.Equal("0", s.Work(0).name);
        Assert.True(s.Work(0).inActive.activeSelf);
        UIEmployeeItem hired = s.Rest(0);
        Assert.Equal("2005", hired.name);

        // Dragged onto the empty slot, he shows there at once.
        UICamera.Notify(hired.gameObject, "OnDragStart", null);
        UICamera.hoveredObject = s.Work(0).gameObject;
        UICamera.Notify(hired.gameObject, "OnDragEnd", null);
        Assert.Equal("阿强", s.Work(0).ename.text);
        Assert.Equal(0, s.Manager.inRestGrid.transform.childCount);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_STATE));

        // Closing sends the move (restaurant@employee@state@order); the server's push makes it so.
        s.Close();
        Assert.Equal("1@2005@4@1", GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_STATE)[0].Msg["employeeList"]);
        GameWorld.Server.Push("onEmployeeOne", One(2005, 1, 60, 1, 5, 5, 15, 10, 4, 1, 90));
        GameWorld.Steps(1);
        raltavioGameObjectEmployee greeter = raltavioGameGlobal.Singleton.Player.GetEmployeeById(2005);
        Assert.Equal((int)EEmployeeProfession.Greeter, greeter.State);
        Assert.Equal(1, greeter.RestaurantID);

        // Back on the main UI, the staff button marks no new staff: he was seen, though no longer in the rest room.
        Assert.False(s.Entrance.newPoint.activeSelf);
        s.Open();
        GameWorld.Click(s.Tabs[3]);
        Assert.Equal("阿强", s.Work(0).ename.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AtVipOneAHireDroppedOnTheDutyListTakesTheFreeVipSlot()
    {
        Scene.Start(join => ((JsonArray)join["roleInfo"])[(int)ERole.VipLevel] = 1);
        StaffScene s = new StaffScene();
        GameWorld.Server.Push("onEmployeeOne", One(2005, 0, 60, 1, 5, 5, 15, 10, 0, 0, 90));
        GameWorld.Steps(1);
        s.Open();

        // The waiters' one slot is taken; VIP 1 adds a second, free. Dropped on 小丽, the hire goes there.
        Assert.Equal("小丽", s.Work(0).ename.text);
        Assert.Equal("0", s.Work(1).name);
        UIEmployeeItem hired = s.Rest(0);
        UICamera.Notify(hired.gameObject, "OnDragStart", null);
        UICamera.hoveredObject = s.Work(0).gameObject;
        UICamera.Notify(hired.gameObject, "OnDragEnd", null);
        Assert.False(s.Dialog.activeSelf);
        Assert.Equal("阿强", s.Work(1).ename.text);
        Assert.Equal("小丽", s.Work(0).ename.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StaffRulesRefuseWhatThePlayerCannotDo()
    {
        raltavioGameObjectPlayer player = Start();
        StaffScene s = new StaffScene();
        s.Open();
        GameWorld.Click(s.Tabs[1]);
        GameWorld.Click(s.Work(0).gameObject);
        UIEmployeeInformation info = s.Info;

        // No 培训秘籍: training offers to buy one instead of asking the server.
        Assert.Equal("0", info.cultivatePropCount.text);
        s.Press(info, "Cultivate");
        Assert.True(s.PropBuy.activeSelf);
        Assert.Equal("培训秘籍", Text(s.PropBuy, "LabelProperty/Name"));
        GUIManager.singleton.UISkip(s.PropBuy);
        GameWorld.Server.Push("onSauceList", GameWorld.Json("{\"info\": [[10001, 8001, 2]]}"));   // two bought
        GameWorld.Steps(1);
        Assert.Equal("2", info.cultivatePropCount.text);

        // At the level's caps (cook 30, develop 23, charm 7, speed 12 at level 3) there is nothing to train;
        // at loyalty 100 nothing to raise.
        GameWorld.Server.Push("onEmployeeOne", One(2001, 1, 100, 3, 30, 23, 7, 12, 1, 1, 100));
        GameWorld.Steps(20);
        s.Press(info, "Cultivate");
        Assert.Equal(Tips.employeePropertyMax, s.Said());
        s.Press(info, "Stimulate");
        Assert.Equal(Tips.employeeOutOfLoyalty, s.Said());
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_INTENSIFY));
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_LOYAL));

        // The lone cook can be neither sent off duty nor dragged to the rest room.
        s.Press(info, "FireOrRest");
        s.Press(s.FireCheck, "OK");
        Assert.Equal("至少有一个在职员工", s.Said());
        s.Press(s.FireCheck, "Cancel");
        s.Press(info, "Close");
        UIEmployeeItem cook = s.Work(0);
        UICamera.Notify(cook.gameObject, "OnDragStart", null);
        UICamera.hoveredObject = s.Manager.inRestGrid.gameObject;
        UICamera.Notify(cook.gameObject, "OnDragEnd", null);
        Assert.Equal("至少有一个在职员工", s.Said());
        Assert.Equal("王师傅", s.Work(0).ename.text);
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_STATE));

        // The server refuses to fire a resting employee (busy in the kitchen): he stays.
        GameWorld.Server.Push("onEmployeeOne", One(2005, 0, 60, 1, 5, 5, 15, 10, 0, 0, 90));
        GameWorld.Steps(1);
        GameWorld.Click(s.Tabs[0]);
        GameWorld.Click(s.Rest(0).gameObject);
        GameWorld.Server.Reply(RequestRoute.EMPLOYEE_FIRE, GameWorld.Json("{\"code\": 7}"));
        s.Press(info, "FireOrRest");
        s.Press(s.FireCheck, "OK");
        GameWorld.Steps(2);
        Assert.Equal("厨师正在研发或强化菜谱不能解雇！", s.Said());
        Assert.NotNull(player.GetEmployeeById(2005));

        // Hiring costs what EmployeeCall says: a call online 100 gold (affordable), headhunting 50 RMB (the player
        // has 20); and restaurants no higher than level 1 hold 8 staff in all.
        Assert.Equal(ECanDoReasons.Success, player.CanRecruitment(ECallType.online));
        Assert.Equal(ECanDoReasons.RMBLack, player.CanRecruitment(ECallType.headhunting));
        JsonArray batch = new JsonArray();
        for (int id = 2006; id <= 2008; id++)
        {
            batch.Add(One(id, 0, 60, 1, 5, 5, 10, 10, 0, 0, 80)["info"]);
        }
        JsonObject pushed = new JsonObject();
        pushed["info"] = batch;
        GameWorld.Server.Push("onEmployeeBatch", pushed);
        GameWorld.Steps(1);
        Assert.Equal(8, player.GetAllEmployee().Count);
        Assert.Equal(ECanDoReasons.ExtendMaxRecruit, player.CanRecruitment(ECallType.online));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LowLoyaltyAndTiredStaffRaiseTheCrisisPanels()
    {
        Start();
        StaffScene s = new StaffScene();
        GameWorld.Steps(1);
        Assert.False(s.Crisis.crisis.activeSelf);

        // The waiter's loyalty drops to 25: the crisis panel tells who, and what she wishes to be instead.
        GameWorld.Server.Push("onEmployeeOne", One(2002, 1, 25, 1, 5, 5, 10, 15, 2, 1, 80));
        GameWorld.Steps(1);
        Assert.True(s.Crisis.crisis.activeSelf);
        Assert.Equal("小丽", s.Crisis.m_name.text);
        Assert.Equal("25", s.Crisis.m_loyal.text);
        Assert.Equal("老板，这份工作我干得不开心，我更想当服务员。", s.Crisis.m_confessions.text);
        s.Press(s.Crisis, "Close");
        Assert.False(s.Crisis.crisis.activeSelf);

        // The cook tires to 4: the refill panel offers all staff back to full for 10 gold a point.
        GameWorld.Server.Push("onEmployeeOne", One(2001, 1, 80, 3, 20, 10, 5, 8, 1, 1, 4));
        GameWorld.Steps(1);
        Assert.True(s.Crisis.addPower.activeSelf);
        Assert.Equal("960", s.Crisis.m_gold.text);
        s.Press(s.Crisis, "Add");
        Assert.Equal(0, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.EMPLOYEE_POWER)[0].Msg["employeeID"]));
        GameWorld.Steps(1);
        Assert.False(s.Crisis.addPower.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Scene.Start, the player holding the given items besides the sample's sauces.
    /// </summary>
    static raltavioGameObjectPlayer Start(params int[] itemAndCount)
    {
        return Scene.Start(join =>
        {
            for (int i = 0; i < itemAndCount.Length; i += 2)
            {
                ((JsonArray)join["sauceList"]).Add(new JsonArray { 10001, itemAndCount[i], itemAndCount[i + 1] });
            }
        });
    }

    /// <summary>An employee push: the row in EEmployee order, for role 10001.</summary>
    static JsonObject One(int id, int restaurant, int loyal, int level, int cook, int develop, int charm, int speed,
        int state, int upOrder, int power)
    {
        JsonObject data = new JsonObject();
        data["info"] = new JsonArray { 10001, id, restaurant, loyal, level, 0, cook, develop, charm, speed, state, upOrder, 0, power };
        return data;
    }
}

/// <summary>
/// The staff screens as the UI scene and its prefabs hold them: the panel manager and message boxes, the main UI's
/// staff button (UIEmployeeEntrance), the staff panel (UIEmployeeRoot, UIEmployeeDragUpload) with its manager (the
/// four profession tabs, the work and rest grids), the details panel and the fire check, the crisis panels, and the
/// staff card prefab "UI/Employee/EItem". Widgets an editor sets on a behaviour are children named after its fields.
/// </summary>
internal class StaffScene : UISystemScene
{
    public UIEmployeeRoot Root;
    public UIEmployeeManager Manager;
    public UIEmployeeInformation Info;
    public UIFireCheck FireCheck;
    public UIEmployeeCrisis Crisis;
    public UIEmployeeEntrance Entrance;
    public GameObject[] Tabs = new GameObject[4];
    public GameObject PropBuy;

    public StaffScene()
    {
        Card();
        PropBuy = UI.transform.Find("PropBuy").gameObject;
        Entrance = Fill(Child(UI, "MainUI/Button_Employee").AddComponent<UIEmployeeEntrance>());

        GameObject panel = Child(UI, "Employee", false);
        Root = panel.AddComponent<UIEmployeeRoot>();
        Root.startTab = Child(panel, "Tab_Start").AddComponent<UIToggle>();
        Fill(Root);
        panel.AddComponent<UIEmployeeDragUpload>();
        Button(Child(panel, "Button_Close"), Root, "Exit");

        GameObject manage = Child(panel, "Manage");
        Manager = manage.AddComponent<UIEmployeeManager>();
        for (int i = 0; i < 4; i++)
        {
            Tabs[i] = Child(manage, "Tab " + (i + 1));
            UIToggle tab = Tabs[i].AddComponent<UIToggle>();
            Button(Tabs[i], Manager, "OnClickTab", tab);
        }
        Manager.defaultTab = Tabs[0].GetComponent<UIToggle>();
        Manager.inWorkGrid = Grid(manage, "WorkScroll/WorkGrid");
        Manager.inRestGrid = Grid(manage, "RestScroll/RestGrid");

        GameObject check = Child(panel, "FireCheck", false);
        FireCheck = Fill(check.AddComponent<UIFireCheck>());
        GameObject details = Child(panel, "Information", false);
        Info = details.AddComponent<UIEmployeeInformation>();
        Info.fireCheck = check;
        Fill(Info);
        Manager.EmployeeInformation = Info;
        foreach (string b in new[] { "Close", "Left", "Right", "Cultivate", "Stimulate", "AddPower" })
        {
            Button(Child(details, "Button_" + b), Info, "OnClick" + b + "Button");
        }
        Button(Child(details, "Button_FireOrRest"), Info, "OnClicFireOrRestButton");
        Button(Child(check, "Button_OK"), Info, "OnClicRestBtn");
        Button(Child(check, "Button_Cancel"), Info, "OnClickFireCancel");

        GameObject crisis = Child(UI, "Crisis");
        Crisis = crisis.AddComponent<UIEmployeeCrisis>();
        Crisis.crisis = Child(crisis, "Loyal", false);
        Crisis.addPower = Child(crisis, "AddPower", false);
        Fill(Crisis);
        Button(Child(Crisis.crisis, "Button_Close"), Crisis, "SetDisable");
        Button(Child(Crisis.addPower, "Button_Add"), Crisis, "OnClickAddButton");
        Button(Child(Crisis.addPower, "Button_Cancel"), Crisis, "OnClickCancelButton");
        UI.SetActive(true);
    }

    /// <summary>The main UI's staff button opens the panel (GUIManager.UISkip, as its onClick is set).</summary>
    public void Open()
    {
        GUIManager.singleton.UISkip(Root.gameObject, true, true, true);
        GameWorld.Steps(1);
    }

    public void Close()
    {
        Press(Root, "Close");
        GameWorld.Steps(1);
    }

    public UIEmployeeItem Work(int i)
    {
        return Manager.inWorkGrid.transform.GetChild(i).GetComponent<UIEmployeeItem>();
    }

    public UIEmployeeItem Rest(int i)
    {
        return Manager.inRestGrid.transform.GetChild(i).GetComponent<UIEmployeeItem>();
    }

    /// <summary>Clicks the button Button_name of the behaviour's panel (its own, else the first one below it).</summary>
    public void Press(MonoBehaviour panel, string name)
    {
        Transform b = panel.transform.Find("Button_" + name);
        foreach (Transform t in panel.GetComponentsInChildren<Transform>(true))
        {
            b = b ?? (t.name == "Button_" + name ? t : null);
        }
        GameWorld.Click(b.gameObject);
    }

    /// <summary>"UI/Employee/EItem": a staff card, its pay and wish each in a box of their own.</summary>
    static void Card()
    {
        GameObject card = new GameObject("EItem");
        Engine.SetResource("UI/Employee/EItem", card);
        UIEmployeeItem item = card.AddComponent<UIEmployeeItem>();
        item.salary = Label(card, "SalaryBox/salary");
        item.hope = Label(card, "HopeBox/hope");
        item.dragScript = card.AddComponent<CustomUIDragDropItem>();
        Fill(item);
    }

    static EmployeeGrid Grid(GameObject parent, string path)
    {
        GameObject grid = Child(parent, path);
        EmployeeGrid g = grid.AddComponent<EmployeeGrid>();
        g.mScroll = grid.transform.parent.gameObject.AddComponent<UIScrollView>();
        g.arrangement = UIBetterGrid.Arrangement.Horizontal;
        g.cellWidth = 120;
        return g;
    }

    /// <summary>Gives each unset widget field a child named after it (panels hidden, star tables with 5 stars).</summary>
    static T Fill<T>(T behaviour) where T : MonoBehaviour
    {
        GameObject at = behaviour.gameObject;
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (f.GetValue(behaviour) != null)
            {
                continue;
            }
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(behaviour, Child(at, f.Name, false));
            }
            else if (f.FieldType == typeof(UITable) || f.Name == "star")
            {
                UITable table = Stars(at, f.Name).AddComponent<UITable>();
                f.SetValue(behaviour, f.FieldType == typeof(UITable) ? (object)table : table.transform);
            }
            else if (f.FieldType == typeof(Transform))
            {
                f.SetValue(behaviour, Child(at, f.Name).transform);
            }
            else if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
            {
                f.SetValue(behaviour, Child(at, f.Name).AddComponent(f.FieldType));
            }
        }
        return behaviour;
    }
}

/// <summary>
/// The UI scene's UISystem (Scene.UI's), built hidden (its parts wake together when it shows): the panel manager with
/// the main UI and the message boxes.
/// </summary>
internal class UISystemScene
{
    public GameObject UI, Dialog;

    protected UISystemScene()
    {
        UI = Child(GameObject.Find("UI Root"), "Camera/Panel/UISystem", false);
        Panels(UI);
        Dialog = Boxes(UI);
    }

    /// <summary>What the dialog box says; the player then taps it away.</summary>
    public string Said()
    {
        Assert.True(Dialog.activeSelf);
        string text = Text(Dialog, "Label");
        GameWorld.Click(Dialog);
        return text;
    }
}
