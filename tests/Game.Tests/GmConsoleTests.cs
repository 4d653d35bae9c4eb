using System.Linq;
using UnityEngine;
using Xunit;

public class GmConsoleTests
{
    [Fact]
    public void TheConsoleSendsEachTypedLineAndTheMoneyOrders()
    {
        raltavioGameObjectPlayer player = Scene.Start();
        GameObject gm = new GameObject("GM");
        gm.AddComponent<CommandGM>();
        TestFPS fps = gm.AddComponent<TestFPS>();
        // The hidden button that opens the console.
        UIButtonMessage opener = new GameObject("GMButton").AddComponent<UIButtonMessage>();
        opener.target = gm;
        opener.functionName = "OnGmCmd";

        // Closed, the console takes nothing.
        GUI.ClickButton("Upload");
        GameWorld.Steps(2);
        GUI.ClickButton("Upload");
        GameWorld.Click(opener.gameObject);
        GUI.TypeText("additem 3001 2\nlevelup");
        GameWorld.Steps(2);
        GUI.ClickButton("AddMoney");
        GameWorld.Steps(2);

        string[] orders = GameWorld.Server.RequestsTo("cs.handler.gmOrder").Select(r => (string)r.Msg["strOrder"]).ToArray();
        Assert.Equal(new[] { "additem 3001 2", "levelup", "addmoney 6 1073741823", "addmoney 7 1073741823", "addmoney 8 1073741823" }, orders);

        // With a balance already full, AddMoney sends nothing.
        player.OnNetSyncOne((int)ERole.RoleGold, 1073741823);
        GUI.ClickButton("AddMoney");
        GameWorld.Steps(1);

        // "test" starts the frame-rate test instead of sending an order.
        GUI.TypeText("test");
        GUI.ClickButton("Upload");
        GameWorld.Steps(7);
        Assert.True(fps.isTesting);
        Assert.InRange(fps.fps, 9.9f, 10.1f);
        Assert.Equal(5, GameWorld.Server.RequestsTo("cs.handler.gmOrder").Count);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData("123", "5", "128")]
    [InlineData("85", "20", "105")]     // a digit more: the number moves to the new centre
    [InlineData("95", "10", "105")]
    [InlineData("500", "-400", "100")]  // down by more than 45: steps of 111 and 11 borrow from the digit above
    public void TheNumberRollerRollsItsDigitsToTheTypedTotal(string first, string added, string total)
    {
        Engine.Reset();
        Colling roller = new GameObject("Roller").AddComponent<Colling>();
        for (int i = 0; i < roller.InSprite.Length; i++)
        {
            roller.InSprite[i] = new GameObject("Digit" + i).AddComponent<UISprite>();
            roller.InSprite[i].spriteName = "0";
            roller.InSprite[i].enabled = false;
        }

        GUI.TypeText(first);
        GUI.ClickButton("Upload");
        GameWorld.Steps(30);
        Assert.Equal(first, Digits(roller));
        GUI.TypeText(added);
        GUI.ClickButton("Upload");
        GameWorld.Steps(30);
        Assert.Equal(total, Digits(roller));
    }

    /// <summary>The shown digits, most significant first (the roller fills its sprites from the lowest place).</summary>
    static string Digits(Colling roller)
    {
        return string.Concat(roller.InSprite.Reverse().Where(s => s.enabled).Select(s => s.spriteName));
    }
}
