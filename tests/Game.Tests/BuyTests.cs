using SimpleJson;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 16: the buy box, the money bar's tips and the recharge entry.</summary>
public class BuyTests
{
    [Fact]
    public void BuyBoxBuysTheCountChosenAndTheMoneyBarExplainsAndOpensRecharge()
    {
        raltavioGameObjectPlayer player = Scene.Start();
        CommonScreens();
        Transform bar = MoneyBar();
        GameObject coins = Child(bar.Find("Gold/Icon"), "Jinbi(Clone)").gameObject;
        GameWorld.Steps(1);

        // A screen asks for the sauce's buy box (as the recipe book does): 5 RMB a piece.
        MessageBox.singleton.Show(EMessageBox.PropBuy, 6001, string.Empty);
        Transform box = MessageBox.singleton.propBuy.transform;
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("秘制酱料", Text(box, "LabelProperty/Name"));
        Assert.Equal(MoneySprite.RMB, box.Find("SpriteProperty/Gold").GetComponent<UISprite>().spriteName);
        Assert.Equal("5", Text(box, "LabelProperty/TotalCost"));
        // The main UI hides under the box, and the coins left flying at the gold icon go with it.
        GameWorld.Steps(1);
        Assert.True(coins == null);

        GameWorld.Click(box.Find("Add").gameObject);
        GameWorld.Click(box.Find("Add").gameObject);
        GameWorld.Click(box.Find("Subtract").gameObject);
        Assert.Equal("2", Text(box, "LabelProperty/Num"));
        Assert.Equal("10", Text(box, "LabelProperty/TotalCost"));
        GameWorld.Click(box.Find("Buy").gameObject);
        GameWorld.Steps(2);
        SimpleJson.JsonObject buy = GameWorld.Server.RequestsTo("cs.handler.buyItem")[0].Msg;
        Assert.Equal(6001, System.Convert.ToInt32(buy["shopID"]));
        Assert.Equal(2, System.Convert.ToInt32(buy["itemNum"]));
        Assert.False(box.gameObject.activeSelf);
        Assert.True(GUIManager.singleton.MainUIGo.activeSelf);

        // The money bar: a tap on a currency explains it, a tap on the text closes it.
        GameWorld.Click(bar.Find("Diamond").gameObject);
        GameObject word = bar.Find("Diamond/TipWord").gameObject;
        Assert.True(word.activeSelf);
        Assert.StartsWith("一种昂贵的货币", Text(word));
        GameWorld.Click(word);
        Assert.False(word.activeSelf);

        // The recharge entry opens the recharge screen, a second tap leaves it open; once the screen's close button
        // (wired to the bar's CloseRecharge, as in the editor) has closed it, the entry opens it again. It buys nothing.
        GameObject recharge = GameObject.Find("UISystem").transform.Find("RechargeAndVip").gameObject;
        GameObject close = Child(recharge, "Close");
        Button(close, bar.GetComponent<MoneyTip>(), "CloseRecharge");
        GameWorld.Click(bar.Find("Recharge").gameObject);
        GameWorld.Click(bar.Find("Recharge").gameObject);
        Assert.True(recharge.activeSelf);
        GameWorld.Click(close);
        GUIManager.singleton.UISkip(recharge);
        Assert.False(recharge.activeSelf);
        GameWorld.Click(bar.Find("Recharge").gameObject);
        Assert.True(recharge.activeSelf);
        GameWorld.Steps(5);
        Assert.Equal(20, player.RoleRMB);
        Assert.Equal(0, player.VipLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyBoxSendsNothingTheWalletCannotPay()
    {
        raltavioGameObjectPlayer player = Scene.Start(join => ((JsonArray)join["roleInfo"])[(int)ERole.RoleGold] = 100);
        CommonScreens();
        Transform box = MessageBox.singleton.propBuy.transform;
        Transform dialog = MessageBox.singleton.dialogBox.transform;

        // 200 gold for a table with 100: the box says so and stays.
        MessageBox.singleton.Show(EMessageBox.PropBuy, 3001, string.Empty);
        Assert.Equal(MoneySprite.Gold, box.Find("SpriteProperty/Gold").GetComponent<UISprite>().spriteName);
        GameWorld.Click(box.Find("Buy").gameObject);
        Assert.Equal(Tips.lackGold, Text(dialog, "Label"));
        Assert.True(box.gameObject.activeSelf);
        GUIManager.singleton.GoBackToMainUI();

        // 3 x 10 RMB with 20: the box gives way to the recharge screen, and RMB and VIP stay.
        MessageBox.singleton.Show(EMessageBox.PropBuy, 8001, string.Empty);
        GameWorld.Click(box.Find("Add").gameObject);
        GameWorld.Click(box.Find("Add").gameObject);
        GameWorld.Click(box.Find("Buy").gameObject);
        GameWorld.Steps(5);
        Assert.False(box.gameObject.activeSelf);
        Assert.True(GameObject.Find("UISystem").transform.Find("RechargeAndVip").gameObject.activeSelf);
        Assert.Empty(GameWorld.Server.RequestsTo("cs.handler.buyItem"));
        Assert.Equal(20, player.RoleRMB);
        Assert.Equal(0, player.VipLevel);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The main UI's money bar: gold, diamond (RMB) and fund, each with its tip text, and the
    /// recharge button.</summary>
    static Transform MoneyBar()
    {
        Transform bar = Child(GUIManager.singleton.MainUIGo.transform, "Money", false);
        MoneyTip tip = bar.gameObject.AddComponent<MoneyTip>();
        foreach (string money in new[] { "Gold", "Diamond", "Fund" })
        {
            Transform m = Child(bar, money);
            GameObject word = Child(m, "TipWord", false).gameObject;
            word.AddComponent<UILabel>();
            Button(m, tip, "ShowTip", word);
            Transform icon = Child(m, "Icon");
            icon.gameObject.AddComponent<UIPlayTween>();
            icon.gameObject.AddComponent<OnUIDisable>();
        }
        Button(Child(bar, "Recharge"), tip, "OpenRecharge");
        bar.gameObject.SetActive(true);
        return bar;
    }
}
