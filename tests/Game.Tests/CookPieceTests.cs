using SimpleJson;
using UnityEngine;
using Xunit;

public class CookPieceTests
{
    /// <summary>
    /// The player's recipe pieces (sauce items of type 9) are listed by star; a recipe not yet owned whose pieces
    /// are all there offers to combine them; a tier fills the four slots, a piece dragged from the list replaces a
    /// slot's, and start sends the slots' pieces.
    /// </summary>
    [Fact]
    public void CollectsPiecesAndCombinesThemIntoARecipe()
    {
        StartWithPieces();
        CookBookScene s = CookBookScene.Build();
        BuildPieceScreens(s);
        Transform cp = s.Root.CustomCookBook.transform.Find("Cp");
        s.Open();
        GameWorld.Click(s.Tab(4));
        GameWorld.Steps(1);
        Transform list = cp.Find("ScrollView/Grid");
        Assert.Equal(4, list.childCount);
        Assert.Equal("9001", list.GetChild(0).name);     // one star first
        Assert.Equal("9003", list.GetChild(3).name);
        Transform braise = list.Find("9003");
        Assert.Equal("10", CookBookScene.Text(braise, "box/mycount"));
        Assert.Equal("xj_3", braise.Find("box/starcount").GetComponent<UISprite>().spriteName);
        Assert.False(list.Find("9001/down").gameObject.activeSelf);   // 5001 is owned already
        GameWorld.Server.Reply("cs.handler.joinCookbook", GameWorld.Json("{\"code\": 200, \"pieceID\": 9003}"));
        GameWorld.Click(braise.Find("down").gameObject);
        Assert.Equal(9003L, GameWorld.Server.RequestsTo("cs.handler.joinCookbook")[0].Msg["sauceID"]);
        GameWorld.Steps(2);
        Assert.Equal(0f, list.Find("9003").localPosition.x);   // the list is rebuilt with the combined one first

        GameWorld.Click(cp.Find("add").gameObject);
        GameWorld.Click(cp.Find("select/Middle").gameObject);
        GameWorld.Steps(1);
        Transform top = cp.Find("top");
        Assert.Equal("9004", top.Find("keng_1").GetChild(0).name);
        Assert.Equal("9002", top.Find("keng_4").GetChild(0).name);
        Assert.Equal("ctcd_kaishi", cp.Find("Start/Sprite2").GetComponent<UISprite>().spriteName);
        Transform left = list.Find("9002");                 // one of three green-pepper pieces is left over
        Assert.Equal("1", CookBookScene.Text(left, "box/mycount"));

        GameObject dragged = left.GetChild(2).gameObject;
        UICamera.hoveredObject = top.Find("keng_1").GetChild(0).GetChild(2).gameObject;
        UICamera.Notify(dragged, "OnDragStart", null);
        UICamera.Notify(dragged, "OnDrag", new Vector2(0, 120));
        UICamera.Notify(dragged, "OnDragEnd", null);
        UICamera.hoveredObject = null;
        GameWorld.Steps(1);
        Assert.Equal("9002", top.Find("keng_1").GetChild(0).name);
        Assert.Null(list.Find("9002"));
        Assert.NotNull(list.Find("9004"));                  // the replaced piece goes back to the list
        GameWorld.Click(cp.Find("Start").gameObject);
        JsonObject sent = GameWorld.Server.RequestsTo("cs.handler.createCookbook")[0].Msg;
        Assert.Equal(2L, sent["createID"]);
        Assert.Equal("9004|9002|9002|9002", sent["cList"]);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The friends page shows each recipe's pieces held over needed and asks a friend for one; the server's gift
    /// pushes show each friend's gift card and take it away once it is empty. The server's piece records show a
    /// help slot waiting or answered, and a full recipe's combine button; a pushed record redraws its card.
    /// </summary>
    [Fact]
    public void AsksFriendsForPiecesAndShowsTheirGifts()
    {
        JsonArray role = null;
        Scene.Start(join => role = (JsonArray)join["roleInfo"]);
        CookBookScene s = CookBookScene.Build();
        Transform friends = BuildPieceScreens(s);
        GameWorld.Server.Push("onGiftList", GameWorld.Json("{\"info\": [[10001, 20002, \"老王\", 2, [[9003], [9003]]]]}"));
        int ends = TimeManager.singlenton.NowRealSeconds() + 60;
        GameWorld.Server.Push("onPieceList", GameWorld.Json("{\"info\": [" + Piece(9004, 8, "[0, 0, 0]")
            + ", " + Piece(9005, 3, "[1, " + ends + ", 0], [2, 0, 20002]") + "]}"));
        UILabel dialog = CookBookScene.Dialog();
        GameWorld.Steps(1);
        s.Open();
        GameWorld.Click(s.Tab(5));
        GameWorld.Steps(1);
        Transform cards = friends.Find("ScrollView/Grid");
        Assert.Equal(5, cards.childCount);
        Assert.True(cards.Find("9001/cp/my").gameObject.activeSelf);    // owned: no count of needed pieces
        Transform braise = cards.Find("9003");
        Assert.Equal("/ 10", CookBookScene.Text(braise, "cp/count"));
        Assert.Equal("求助", CookBookScene.Text(braise, "1/down/Label"));
        Assert.Equal("5", friends.Find("HelpLeft").GetComponent<UILabel>().text);
        GameWorld.Click(braise.Find("1/down").gameObject);
        JsonObject asked = GameWorld.Server.RequestsTo("cs.handler.cookpieceOrder")[0].Msg;
        Assert.Equal(9003L, asked["pieceId"]);
        Assert.Equal(1L, asked["oId"]);

        Transform gift = friends.Find("Gifts/20002");
        Assert.Equal("老王", CookBookScene.Text(gift, "name"));
        Assert.Equal("x2", CookBookScene.Text(gift, "count"));
        Assert.Equal("b02", gift.Find("head").GetComponent<UISprite>().spriteName);
        GameWorld.Server.Push("onGiftOne", GameWorld.Json("{\"info\": [10001, 20002, \"老王\", 2, []]}"));
        GameWorld.Steps(2);
        Assert.Null(friends.Find("Gifts/20002"));

        Transform wait = cards.Find("9005");
        Assert.True(wait.Find("1/helping").gameObject.activeSelf);
        Assert.Contains(CookBookScene.Text(wait, "1/helping/time"), new[] { "00:01:00", "00:00:59" });   // a second may turn
        Assert.Equal("老王", CookBookScene.Text(wait, "2/name"));
        Transform full = cards.Find("9004");  // 5002 is owned, 5004 not
        Assert.Equal("8", CookBookScene.Text(full, "cp/mycount"));
        Assert.False(full.Find("2").gameObject.activeSelf);
        Assert.Equal("合成", CookBookScene.Text(full, "1/down/Label"));
        GameWorld.Click(full.Find("1/down").gameObject);
        Assert.Equal(9004L, GameWorld.Server.RequestsTo("cs.handler.composeCookbook")[0].Msg["pId"]);
        GameWorld.Steps(1);
        Assert.Equal("新菜谱已经合成好了 快去看看吧", dialog.text);
        GameWorld.Server.Push("onPieceOne", GameWorld.Json("{\"info\": " + Piece(9004, 0, "[0, 0, 0]") + "}"));
        GameWorld.Steps(1);
        Assert.Equal("0", CookBookScene.Text(full, "cp/mycount"));
        Assert.Equal("求助", CookBookScene.Text(full, "1/down/Label"));
        Assert.True(full.Find("2").gameObject.activeSelf);

        // The server counts the ask (the role's PieceCount): the page, left for another tab and opened again, has 4
        // asks left.
        role[(int)ERole.PieceCount] = 1;
        GameWorld.Server.Push("onRoleInfo", new JsonObject { { "info", role } });
        GameWorld.Steps(1);
        GameWorld.Click(s.Tab(4));
        GameWorld.Click(s.Tab(5));
        GameWorld.Steps(1);
        Assert.Equal("4", friends.Find("HelpLeft").GetComponent<UILabel>().text);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>A piece record as the server pushes it (EPiece order, then the help slots), unused slots empty.</summary>
    static string Piece(int pId, int num, string slots)
    {
        while (slots.Split('[').Length <= 3)
        {
            slots += ", [0, 0, 0]";
        }
        return "[10001, " + pId + ", 0, " + num + ", 2, 0, [" + slots + "]]";
    }

    /// <summary>The sample world with recipe pieces in the player's sauce list.</summary>
    static void StartWithPieces()
    {
        CookBookScene.Start(join =>
        {
            JsonArray sauces = (JsonArray)join["sauceList"];
            sauces.Add(new JsonArray { 10001, 9001, 6 });
            sauces.Add(new JsonArray { 10001, 9004, 2 });
            sauces.Add(new JsonArray { 10001, 9002, 3 });
            sauces.Add(new JsonArray { 10001, 9003, 10 });
        });
    }

    /// <summary>
    /// The book's piece pages as the scene holds them: the custom page (CookBookCp: slots, list, tier picker,
    /// start) and the friends page (CookBookCpNew's recipe cards, the gifts grid), with their prefabs.
    /// Returns the friends page.
    /// </summary>
    static Transform BuildPieceScreens(CookBookScene s)
    {
        s.UISystem.AddComponent<UIRoot>();
        Transform piece = CookBookScene.Prefab("UI/CookBook/CookBookCP");
        CookBookScene.Sprite(piece, "bg");
        foreach (string view in new[] { "spr", "box" })
        {
            CookBookScene.Labels(piece, view + "/", "mycount", "count", "name");
            CookBookScene.Sprites(piece, view + "/", "starcount", "cookbook", "start0");
        }
        CookBookScene.Button(piece, "down", null, null);
        piece.Find("down").gameObject.SetActive(false);
        GameObject box = piece.Find("box").gameObject;
        box.AddComponent<BoxCollider>();
        box.AddComponent<UIDragScrollView>();
        box.AddComponent<dragCp>();

        Transform card = CookBookScene.Prefab("UI/CookBook/CookBookCPNew");
        CookBookScene.Labels(card, "cp/", "count", "mycount", "name");
        CookBookScene.Sprite(card, "cp/cookbook");
        CookBookScene.Stars(card, "cp/Grid");
        CookBookScene.Go(card, "cp/my", false);
        for (int i = 1; i <= 3; i++)
        {
            Transform slot = CookBookScene.Go(card, i.ToString()).transform;
            slot.gameObject.AddComponent<CpTime>();
            CookBookScene.Sprite(slot, "head");
            CookBookScene.Label(slot, "name");
            CookBookScene.Go(slot, "bg");
            CookBookScene.Button(slot, "down", null, null);
            CookBookScene.Label(slot, "down/Label");
            CookBookScene.Label(slot, "helping/time");
        }
        Transform gift = CookBookScene.Prefab("UI/CookBook/CpGiftItem");
        CookBookScene.Labels(gift, "", "name", "count");
        CookBookScene.Sprite(gift, "head");
        CookBookScene.RegisterPrefabs();

        Transform cp = CookBookScene.Go(s.Root.CustomCookBook.transform, "Cp").transform;
        for (int i = 1; i <= 4; i++)
        {
            GameObject keng = CookBookScene.Go(cp, "top/keng_" + i);
            keng.tag = "CpKeng";
            keng.AddComponent<BoxCollider>();
        }
        CookBookScene.Go(cp, "ScrollView").AddComponent<UIScrollView>();
        GameObject grid = CookBookScene.Go(cp, "ScrollView/Grid");
        grid.AddComponent<UIGrid>();
        CookBookCp pieces = grid.AddComponent<CookBookCp>();
        pieces.top = cp.Find("top");
        pieces.add = CookBookScene.Button(cp, "add", pieces, "OpenSelectObj").transform;
        CookBookScene.Sprite(pieces.add, "Label");
        pieces.select = CookBookScene.Go(cp, "select", false).transform;
        CookBookScene.Button(pieces.select, "Primary", pieces, "CookBookCP_Primary");
        CookBookScene.Button(pieces.select, "Middle", pieces, "CookBookCP_Middle");
        CookBookScene.Button(pieces.select, "High", pieces, "CookBookCP_High");
        pieces.StartTran = CookBookScene.Button(cp, "Start", pieces, "Start_CookBookCp").transform;
        CookBookScene.Sprite(pieces.StartTran, "Sprite1");
        CookBookScene.Sprite(pieces.StartTran, "Sprite2");

        Transform friends = s.Root.CPFriendForMe.transform;
        CookBookScene.Go(friends, "ScrollView").AddComponent<UIScrollView>();
        GameObject cards = CookBookScene.Go(friends, "ScrollView/Grid");
        cards.AddComponent<GridLoop>();
        CookBookCpNew ask = cards.AddComponent<CookBookCpNew>();
        ask.uiLable1 = CookBookScene.Label(friends, "HelpLeft");
        GameObject gifts = CookBookScene.Go(friends, "Gifts");
        gifts.AddComponent<UIGrid>();
        gifts.AddComponent<CpGift>();
        return friends;
    }
}
