using System;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>Job 19: the find-food guest — it comes, the player finds the wanted ingredient in the grid, the prize.</summary>
public class FindFoodTests
{
    static readonly int[] Ingredients = { 11001, 11002, 11003, 11004, 11005 };

    [Fact]
    public void TheGuestComesThePlayerFindsTheWantedIngredientAndGetsThePrize()
    {
        Transform panel = BuildFindFood();

        // The server sends the guest: the panel opens on its words.
        GameWorld.Server.Push("onFindFood", GameWorld.Json("{\"begin\": 1}"));
        GameWorld.Steps(1);
        Assert.True(panel.gameObject.activeSelf);
        Assert.True(panel.Find("SayWords").gameObject.activeSelf);

        // Setting out: the clouds cover the screen, the server is asked, and the grid opens on its reply.
        GameWorld.Click(panel.Find("SayWords/Go").gameObject);
        Assert.False(panel.Find("SayWords").gameObject.activeSelf);
        Assert.True(panel.Find("Yun").gameObject.activeSelf);
        GameWorld.Steps(12);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.FINDBEGIN));
        Transform game = panel.Find("FindFood");
        Assert.True(game.gameObject.activeSelf);
        Assert.False(panel.Find("Yun").gameObject.activeSelf);

        // Two grids: every cell holding the wanted ingredient is tapped; a tap on another counts for nothing.
        int found = 0;
        for (int round = 0; round < 2; round++)
        {
            string wanted = UiKit.Sprite(game, "Left/Order");
            bool wrongTapped = false;
            for (int i = 1; i <= 9; i++)
            {
                Transform food = game.Find("Middle/" + i).GetChild(0);
                if (food.GetComponent<UISprite>().spriteName == wanted)
                {
                    GameWorld.Click(food.gameObject);
                    found++;
                }
                else if (!wrongTapped)
                {
                    GameWorld.Click(food.gameObject);
                    wrongTapped = true;
                }
            }
            GameWorld.Steps(5);
        }
        int shown = 0;
        foreach (int id in Ingredients)
        {
            shown += int.Parse(UiKit.Sprite(game, "SpriteInfo/" + id + "_1").Substring(5)) * 10
                + int.Parse(UiKit.Sprite(game, "SpriteInfo/" + id + "_0").Substring(5));
        }
        Assert.Equal(found, shown);

        // After the count-down and 20 s the finds go to the server, whose prize shows after the end picture.
        GameWorld.Server.Reply(RequestRoute.FINDPRIZE, GameWorld.Json("{\"code\": 200, \"prize\": [[7, 300], [9001, 2]]}"));
        GameWorld.Steps(240);
        Assert.Equal(found, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.FINDPRIZE)[0].Msg["findNum"]));
        Assert.Equal("date_0", UiKit.Sprite(game, "Left/time_0"));
        GameWorld.Steps(5);
        Assert.True(game.Find("Huodongend").gameObject.activeSelf);
        GameWorld.Steps(30);
        Transform tip = panel.Find("TiShi");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("300", Text(tip, "money"));
        Assert.Equal("×2", Text(tip, "count"));
        Assert.Equal("番茄炒蛋残页", Text(tip, "name"));
        Assert.Equal("9001", UiKit.Sprite(tip, "prize"));
        GameWorld.Click(tip.Find("Close").gameObject);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(game.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGuestWaitsWhenPutOffLeavesWhenTheServerSaysAndRefusalsCloseThePanel()
    {
        Transform panel = BuildFindFood();
        GameObject mark = GameObject.Find("UISystem/Event/FindFoodTip").transform.Find("GanTanHao").gameObject;
        Transform dialog = MessageBox.singleton.dialogBox.transform;

        // Put off: the panel closes and the mark over the owner shows the guest still waits; it goes when he leaves.
        GameWorld.Server.Push("onFindFood", GameWorld.Json("{\"begin\": 1}"));
        GameWorld.Steps(1);
        GameWorld.Click(panel.Find("SayWords/Later").gameObject);
        GameWorld.Steps(1);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(mark.activeInHierarchy);
        GameWorld.Server.Push("onFindFood", GameWorld.Json("{\"begin\": 0}"));
        GameWorld.Steps(1);
        Assert.False(mark.activeSelf);
        Assert.False(panel.gameObject.activeSelf);

        // The server refuses the start: the panel closes without the grid.
        GameWorld.Server.Push("onFindFood", GameWorld.Json("{\"begin\": 1}"));
        GameWorld.Steps(1);
        GameWorld.Server.Reply(RequestRoute.FINDBEGIN, GameWorld.Json("{\"code\": 11}"));
        GameWorld.Click(panel.Find("SayWords/Go").gameObject);
        GameWorld.Steps(12);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(panel.Find("FindFood").gameObject.activeSelf);
        Assert.False(mark.activeSelf);

        // Nothing found and the server refuses the prize: the panel closes and says so.
        GameWorld.Server.Reply(RequestRoute.FINDBEGIN, GameWorld.Json("{\"code\": 200}"));
        GameWorld.Server.Reply(RequestRoute.FINDPRIZE, GameWorld.Json("{\"code\": 11}"));
        GameWorld.Server.Push("onFindFood", GameWorld.Json("{\"begin\": 1}"));
        GameWorld.Steps(1);
        GameWorld.Click(panel.Find("SayWords/Go").gameObject);
        GameWorld.Steps(260);
        Assert.Equal(0, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.FINDPRIZE)[0].Msg["findNum"]));
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal("你寻找到的食材为数量为0,获得奖励的奖励为0。", Text(dialog, "Label"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The find-food panel (UISystem/Event/FindFood) as the prefab holds it, the marker over the owner, the owner's
    /// figure in the drawn restaurant, and the ingredient, sparkle and count-down prefabs. Returns the panel.
    /// </summary>
    static Transform BuildFindFood()
    {
        Scene.Start();
        Transform system = CommonScreens();
        GameObject food = new GameObject("Food");
        Engine.SetResource("UI/Food/Food", food);
        UiKit.Make(food.transform, ":UISprite,UIButton,BoxCollider");
        food.AddComponent<TweenScale>();
        food.AddComponent<TweenScale>();
        GameObject sparkle = new GameObject("FindFood_Fx");
        Engine.SetResource("UI/Food/FindFood_Fx", sparkle);
        sparkle.AddComponent<SetRenderQueue>();
        GameObject countDown = new GameObject("go");
        Engine.SetResource("Particle/UI/Caijiyemian/CountDown/go", countDown);
        UiKit.Make(countDown.transform, ":UILabel,UIPlayTween");

        Transform rest = GameObject.Find(raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantGoName).transform;
        Role owner = UiKit.Make(rest, "RoleManager/10001:Role").Find("RoleManager/10001").GetComponent<Role>();
        Transform marker = UiKit.Make(system, "Event/FindFoodTip/-GanTanHao").Find("Event/FindFoodTip");
        owner.ganTanHao = marker.Find("GanTanHao").gameObject;
        marker.gameObject.AddComponent<FindFoodAdjustPos>();

        Transform panel = UiKit.Make(system, "Event/-FindFood/-Yun/1:TweenPosition", "Event/FindFood/Yun/2:TweenPosition",
            "Event/FindFood/-SayWords/Words:UILabel", "Event/FindFood/-TiShi/prize:UISprite", "Event/FindFood/TiShi/money:UILabel",
            "Event/FindFood/TiShi/count:UILabel", "Event/FindFood/TiShi/name:UILabel", "Event/FindFood/-FindFood/Left/Order:UISprite",
            "Event/FindFood/FindFood/Left/time_0:UISprite", "Event/FindFood/FindFood/Left/time_1:UISprite",
            "Event/FindFood/FindFood/-Huodongend", "Event/FindFood/FindFood/static/2D Sprite:UI2DSprite").Find("Event/FindFood");
        Transform game = panel.Find("FindFood");
        for (int i = 1; i <= 9; i++)
        {
            UiKit.Make(game, "Middle/" + i);
        }
        foreach (int id in Ingredients)
        {
            UiKit.Make(game, "SpriteInfo/" + id + "_0:UISprite", "SpriteInfo/" + id + "_1:UISprite", "Right/" + id + ":Animator");
        }
        FindFood finder = game.gameObject.AddComponent<FindFood>();
        finder.TiShi = panel.Find("TiShi");
        finder.uiwidg = game.Find("Left/Order").GetComponent<UISprite>();
        FindFoodManager manager = panel.gameObject.AddComponent<FindFoodManager>();
        manager.Yun = panel.Find("Yun");
        manager.FindFood = game;
        manager.WordTran = panel.Find("SayWords");
        Transform words = panel.Find("SayWords");
        Button(Child(words, "Go"), manager, "SetFlag", 0);
        Button(words.Find("Go"), manager, "Next");
        Button(Child(words, "Later"), manager, "Next");
        Button(Child(panel, "TiShi/Close"), finder, "SetTishiFalse");
        return panel;
    }
}
