using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

public class CookResearchTests
{
    /// <summary>
    /// Develops a bought recipe with a chef picked from the list: the request, the server's start push and the
    /// cooking steps, the progress bar and its finish-early cost, the finish-early request, and the result.
    /// </summary>
    [Fact]
    public void DevelopsARecipeWithAChosenChefAndFinishesEarly()
    {
        raltavioGameObjectPlayer player = Scene.Start();
        CookBookScene s = CookBookScene.Build();
        s.Open();
        // State 0, bought and not yet developed, puts the card on the develop page.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5003, 0, 25, 30, 30));
        GameWorld.Steps(1);
        GameWorld.Click(s.Tab(2));
        Transform card = s.Grid("P2_Down").Find("5003");
        GameWorld.Click(card.Find("bg").gameObject);
        Transform dev = s.Develop.transform;
        Assert.True(s.Develop.activeSelf);
        Assert.Equal("红烧肉", Text(dev, "Lableinfo/name"));
        Assert.Equal("400", Text(dev, "Lableinfo/goldLabel"));

        ChooseChef(s.DKitchener, dev.Find("Events/kitchenerInfo/kitchener").gameObject);
        Assert.Equal("王师傅", Text(dev, "Events/kitchenerInfo/cs_name"));
        GameWorld.Click(dev.Find("Events/yf").gameObject);
        JsonObject sent = GameWorld.Server.RequestsTo("cs.handler.cookbookDevelop")[0].Msg;
        Assert.Equal(2001L, sent["employeeID"]);
        Assert.Equal(5003L, sent["cookbookID"]);

        int now = TimeManager.singlenton.NowRealSeconds();
        // State 1, ending 300 s (five minutes) ahead with chef 2001: developing.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5003, 1, 25, 30, 30, now + 300, 2001));
        GameWorld.Steps(2);
        Assert.False(s.Develop.activeSelf);
        Assert.True(card.Find("yfing").gameObject.activeSelf);
        Transform step = s.Root.DevelopMenu.transform.Find("ScrollViewTop/P2_Top/Step");
        Assert.Equal("五花肉切块", Text(step, "Label"));
        GameWorld.Click(step.gameObject);
        Assert.Equal("炒糖色", Text(step, "Label"));
        for (int i = 0; i < 3; i++) GameWorld.Click(step.gameObject);   // past the last of the four steps
        Assert.False(step.gameObject.activeSelf);
        Assert.Equal("ctcd_yanfazhong", step.parent.Find("top/qianghua/Sprite").GetComponent<UISprite>().spriteName);

        GameWorld.Steps(10, 6f);   // a minute of the five
        Transform bar = s.Root.EventRight.transform;
        // 60 of 300 seconds is 0.2; the range allows for frame timing.
        Assert.InRange(bar.Find("value").GetComponent<UISlider>().value, 0.19f, 0.22f);
        Assert.Equal("12", Text(bar, "money"));       // 15 gold for the whole, 4/5 left
        GameWorld.Click(s.Root.EventRight);
        Assert.Equal("12", Text(s.Root.QuikGameObject.transform, "LabelInfo/money"));
        GameWorld.Click(s.Root.QuikGameObject.transform.Find("ok").gameObject);
        JsonObject fast = GameWorld.Server.RequestsTo("cs.handler.timeFast")[0].Msg;
        Assert.Equal(5003L, fast["itemID"]);

        // State 3 is finished. The card leaves the develop page for the menu's lower grid, the bar
        // hides and the result prompt opens.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5003, 3, 40, 45, 50));
        GameWorld.Steps(2);
        Assert.Equal(3, player.GetRestaurantById(1).Cookbooks[5003].State);
        Assert.False(s.Root.EventRight.activeSelf);
        Assert.True(s.Prompt.HuodeCaiPu.activeSelf);
        Assert.Null(s.Grid("P2_Down").Find("5003"));
        Assert.NotNull(s.Grid("P1_Down").Find("5003"));
        // The develop-complete prompt follows the first one after about six seconds.
        GameWorld.Steps(6, 1f);
        Assert.True(s.Prompt.DevelopCompelete.activeSelf);
        Assert.Equal("红烧肉", Text(s.Prompt.step1, "name"));
        GameWorld.Click(s.Prompt.step1.gameObject);
        // Twelve seconds let the stats count up to the pushed 40, 45 and 50.
        GameWorld.Steps(120, 0.1f);
        Assert.Equal("40", Text(s.Prompt.dev_LabelTran, "se"));
        Assert.Equal("50", Text(s.Prompt.dev_LabelTran, "wei"));
        Assert.Equal("61", Text(s.Prompt.dev_LabelTran, "price"));   // 135 * 0.4 * 3^0.1 = 60.3

        Assert.True(s.Root.Common.Find("News/New1").gameObject.activeSelf);
        GameWorld.Click(s.Tab(1));
        Transform made = s.Grid("P1_Down").Find("5003");
        Assert.Equal(0f, made.localPosition.x);
        Assert.True(made.Find("new").gameObject.activeSelf);
        // Only the recipe just made is marked new; 5002 is not.
        Assert.False(s.Grid("P1_Down").Find("5002/new").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Strengthens a recipe on the menu with sauce and a chef picked from the list, watches the bar, finishes
    /// early and sees the stats count up to the server's new ones.
    /// </summary>
    [Fact]
    public void StrengthensARecipeWithSauceAndFinishesEarly()
    {
        Scene.Start();
        CookBookScene s = CookBookScene.Build();
        s.Open();
        Transform card = s.Grid("P1_Top").Find("5001");
        GameWorld.Click(card.gameObject);
        Transform str = s.Strengthen.transform;
        Assert.True(s.Strengthen.activeSelf);
        Assert.Equal("15", Text(str, "Lableinfo/se"));
        Assert.Equal("秘制酱料", Text(str, "Lableinfo/tw_name"));
        Assert.Equal("5", Text(str, "Lableinfo/tw_count"));
        // The sauce checkbox starts on, which is why the request carries isSauce 1.
        Assert.True(str.Find("Events/checkbox").GetComponent<UIToggle>().value);
        CookBookScene.Dialog();
        GameWorld.Click(str.Find("Events/tw_buy").gameObject);          // more sauce: the shop's buy box
        Assert.True(MessageBox.singleton.propBuy.gameObject.activeSelf);
        Assert.Equal("秘制酱料", Text(MessageBox.singleton.propBuy.transform, "LabelProperty/Name"));
        GUIManager.singleton.UISkip(MessageBox.singleton.propBuy.gameObject);
        GameWorld.Server.Push("onSauceList", GameWorld.Json("{\"info\": [[10001, 6001, 1]]}"));   // the sauce the server now counts
        GameWorld.Steps(1);
        Assert.Equal("1", Text(str, "Lableinfo/tw_count"));

        ChooseChef(s.QKitchener, str.Find("Events/kitchenerInfo/kitchener").gameObject);
        Assert.Equal("王师傅", Text(str, "Events/kitchenerInfo/name"));
        GameWorld.Click(str.Find("Events/qianghua").gameObject);
        JsonObject sent = GameWorld.Server.RequestsTo("cs.handler.cookbookIntensify")[0].Msg;
        Assert.Equal(2001L, sent["employeeID"]);
        Assert.Equal(5001L, sent["cookbookID"]);
        Assert.Equal(1L, sent["isSauce"]);

        int now = TimeManager.singlenton.NowRealSeconds();
        // State 2, ending a minute ahead with chef 2001: strengthening.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5001, 2, 15, 15, 15, now + 60, 2001, 1));
        GameWorld.Steps(2);
        Assert.False(s.Strengthen.activeSelf);
        Assert.True(card.Find("qhing").gameObject.activeSelf);
        Assert.True(s.Root.EventLeft.activeSelf);

        GameWorld.Steps(6, 5f);   // half the minute
        Transform bar = s.Root.EventLeft.transform;
        // 30 of 60 seconds; the range allows for frame timing.
        Assert.InRange(bar.Find("value").GetComponent<UISlider>().value, 0.49f, 0.55f);
        // Half of 5 is 2.5, shown rounded up as 3.
        Assert.Equal("3", Text(bar, "money"));        // 5 gold for the whole, half left
        GameWorld.Click(s.Root.EventLeft);
        // Queued before the click so that the finish-early request is answered.
        GameWorld.Server.Reply("cs.handler.timeFast", GameWorld.Json("{\"code\": 200, \"pom\": 1}"));
        GameWorld.Click(s.Root.QuikGameObject.transform.Find("ok").gameObject);
        Assert.Equal(5001L, GameWorld.Server.RequestsTo("cs.handler.timeFast")[0].Msg["itemID"]);

        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5001, 3, 20, 22, 25, 0, 0, 1));
        GameWorld.Steps(2);
        Assert.False(s.Root.EventLeft.activeSelf);
        Assert.False(card.Find("qhing").gameObject.activeSelf);
        // 20 + 22 + 25 = 67, and 67 * 0.4 = 26.8 shows as 27.
        Assert.Equal("27", Text(card, "price"));      // 67 * 0.4
        Transform result = s.Prompt.StrenghtCompelete.transform;
        Assert.True(result.gameObject.activeSelf);
        Assert.True(result.Find("Step1/Qianghua_Level2").gameObject.activeSelf);
        // Forty frames let the result finish counting up.
        GameWorld.Steps(40);
        Assert.Equal("15", Text(s.Prompt.str_LabelTran, "oldse"));
        Assert.Equal("25", Text(s.Prompt.str_LabelTran, "wei"));
        Assert.Equal("27", Text(s.Prompt.str_LabelTran, "price"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// A second recipe cannot be developed while one is being developed, nor a recipe strengthened once its
    /// colour, smell and taste are all at their cap; neither sends a request.
    /// </summary>
    [Fact]
    public void ResearchIsRefusedWhileAnotherRunsOrAtTheCap()
    {
        Scene.Start();
        CookBookScene s = CookBookScene.Build();
        UILabel dialog = CookBookScene.Dialog();
        s.Open();
        int now = TimeManager.singlenton.NowRealSeconds();
        // 5004 is still developing, ending two minutes ahead, and that blocks developing 5003.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5004, 1, 20, 20, 15, now + 120, 2001));
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5003, 0, 25, 30, 30));
        // 5001 has 30 in each stat, which this test treats as the cap.
        GameWorld.Server.Push("onCookbookOne", CookBookScene.Info(5001, 3, 30, 30, 30, 0, 0, 1));
        GameWorld.Steps(1);
        GameWorld.Click(s.Tab(2));
        GameWorld.Click(s.Grid("P2_Down").Find("5003/bg").gameObject);
        GameWorld.Click(s.Develop.transform.Find("Events/yf").gameObject);
        Assert.Equal("已经有菜谱在研发当中！", dialog.text);
        Assert.Empty(GameWorld.Server.RequestsTo("cs.handler.cookbookDevelop"));

        GameWorld.Click(s.Tab(1));
        GameWorld.Click(s.Grid("P1_Top").Find("5001").gameObject);
        GameWorld.Click(s.Strengthen.transform.Find("Events/qianghua").gameObject);
        Assert.Equal("强化已经达到上限了！", dialog.text);
        Assert.Empty(GameWorld.Server.RequestsTo("cs.handler.cookbookIntensify"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Opens the chef list from the panel's chef button, picks the first chef and confirms.</summary>
    static void ChooseChef(GameObject list, GameObject chefButton)
    {
        GameWorld.Click(chefButton);
        Assert.True(list.activeSelf);
        // ScrollView's first child is the grid, and the grid's first child is the first chef.
        Transform chef = list.transform.Find("ScrollView").GetChild(0).GetChild(0);
        Assert.Equal("王师傅", Text(chef, "name"));
        GameWorld.Click(chef.Find("Click").gameObject);
        GameWorld.Click(list.transform.Find("ok").gameObject);
        // The list closes on the next frame.
        GameWorld.Steps(1);
        Assert.False(list.activeSelf);
    }
}
