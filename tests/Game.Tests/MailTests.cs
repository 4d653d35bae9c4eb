/*
 * Drives the mail window end to end: each test starts the scene, builds the mail objects through
 * Screens, pushes mail records as the server would and then clicks through the window, checking
 * the grid, the detail panel, the requests sent and the mail dictionary in SystemDataManager.
 * Server replies are queued with Reply before the click that triggers the request, and Steps lets
 * the frames run so pushes and replies are handled. The Mails constant is shared by both tests,
 * which both rely on its three rows.
 */
using System;
using UnityEngine;
using Xunit;
using static Scene;

public class MailTests
{
    // Rows in EEmail order: id, to, from, sender name, head, gifts, text, read (0 new, 1 read), seconds, type.
    const string Mails = "{\"mail\": [" +
        "[501, 10001, 40004, \"小张\", 3, [], \"明天来店里坐坐\", 0, 7500, 0]," +
        "[502, 10001, 0, \"阿福\", 1, [{\"id\": 6, \"num\": 200}], \"老板辛苦了\", 1, 3600, 1]," +
        "[503, 10001, 40004, \"小张\", 3, [], \"\", 1, 100, 5]]}";

    /// <summary>
    /// Walks a single mailbox through listing, reading, taking a gift and deleting, with the mail
    /// dictionary and the new-mail counters checked after each step.
    /// </summary>
    [Fact]
    public void MailIsListedReadTakenAndDeleted()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Server.Push("onMailList", GameWorld.Json(Mails));
        // A single pushed mail joins the list rather than replacing it, which is why four mails
        // are counted after the three-row list.
        GameWorld.Server.Push("onMailOne", GameWorld.Json("{\"mail\": [504, 10001, 40004, \"小张\", 3, [], \"\", 0, 9000, 3]}"));
        GameWorld.Steps(1);
        Assert.Equal(4, SystemDataManager.m_EmailDic.Count);

        // The mailbox in the restaurant opens the mail list: new mail first, then the latest.
        GameWorld.Click(s.mailbox);
        GameWorld.Steps(1);
        Assert.True(s.email.activeSelf);
        // The order follows the rule in the comment above: 504 and 501 are unread (9000 and 7500
        // seconds) and come first, latest first, then the read 502 (3600) before 503 (100).
        Assert.Equal(new[] { "504", "501", "502", "503" }, Names(s.grid.transform));
        Assert.Equal("来自：小张", Text(s.grid, "501/From"));
        Assert.StartsWith("来自：", Text(s.grid, "503/From"));
        // Two mails in the list are unread (504 and 501), so the New tab reads 2; opening 501
        // lowers it to 1 below.
        Assert.Equal("2", Text(s.email, "Tab_Email/New/Label"));

        // Reading new mail tells the server first; the server then pushes the mail as read.
        GameWorld.Click(s.grid.transform.Find("501/BGSprite").gameObject);
        GameWorld.Steps(1);
        Assert.Equal(501, Convert.ToInt32(GameWorld.Server.RequestsTo("fs.handler.openMail")[0].Msg["mailID"]));
        Transform info = s.email.transform.Find("Info");
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("明天来店里坐坐", Text(info, "Message"));
        Assert.Equal("发件人: 小张", Text(info, "Name"));
        Assert.Equal("1/1/2015  12:05", Text(info, "Time"));
        Assert.True(info.Find("Button_Reply").gameObject.activeSelf);
        Assert.False(info.Find("Annex").gameObject.activeSelf);
        Assert.True(s.grid.transform.Find("501/Old").gameObject.activeSelf);
        Assert.Equal("1", Text(s.email, "Tab_Email/New/Label"));
        // The pushed copy of 501 with the read flag set mirrors the server's answer to the open
        // request.
        GameWorld.Server.Push("onMailOne", GameWorld.Json("{\"mail\": [501, 10001, 40004, \"小张\", 3, [], \"明天来店里坐坐\", 1, 7500, 0]}"));
        GameWorld.Steps(1);

        // A gift mail: take the attachment. Until the server answers, a second tap and a delete send nothing.
        GameWorld.Click(s.grid.transform.Find("502/BGSprite").gameObject);
        Transform gift = info.Find("Annex/Gift");
        Assert.Equal("ggzy_00013", gift.Find("1").GetComponent<UISprite>().spriteName);
        Assert.Equal("X 200", Text(gift, "1/Label"));
        Assert.False(gift.Find("2").gameObject.activeSelf);
        GameWorld.Click(info.Find("Annex/Button_Get").gameObject);
        // The second tap comes before any Steps, so the first prize request is still unanswered;
        // Assert.Single below proves only one request went out.
        GameWorld.Click(info.Find("Annex/Button_Get").gameObject);
        GameObject sureOne = s.email.transform.Find("SureDeleteOne").gameObject;
        // UISkip on the confirm panel comes before its Sure is clicked, here and in every delete
        // below.
        GUIManager.singleton.UISkip(sureOne);
        GameWorld.Click(sureOne.transform.Find("Sure").gameObject);
        GUIManager.singleton.UISkip(sureOne);
        GameWorld.Steps(1);
        // The prize request names its field mailId, while the open and delete requests use mailID.
        Assert.Equal(502, Convert.ToInt32(Assert.Single(GameWorld.Server.RequestsTo("fs.handler.mailPrize")).Msg["mailId"]));
        Assert.Empty(GameWorld.Server.RequestsTo("fs.handler.delMail"));
        Assert.False(info.Find("Annex/Button_Get").gameObject.activeSelf);
        Assert.True(info.Find("Annex/Label_Get").gameObject.activeSelf);
        // Once the prize is taken, the Get button gives way to the taken label, and the message
        // box shows the success text.
        Assert.Equal("领取成功！！！！", Text(s.dialog, "Label"));

        // A visit mail reads from the visit prize texts; then delete it.
        GameWorld.Click(s.grid.transform.Find("503/BGSprite").gameObject);
        Assert.StartsWith("小张来过你的餐厅", Text(info, "Message"));
        Assert.True(info.Find("Button_Add").gameObject.activeSelf);
        GUIManager.singleton.UISkip(s.email.transform.Find("SureDeleteOne").gameObject);
        GameWorld.Click(s.email.transform.Find("SureDeleteOne/Sure").gameObject);
        // Two steps pass before the checks, giving the delete time to take effect in both the
        // dictionary and the grid.
        GameWorld.Steps(2);
        Assert.Equal(503, Convert.ToInt32(GameWorld.Server.RequestsTo("fs.handler.delMail")[0].Msg["mailID"]));
        Assert.False(SystemDataManager.m_EmailDic.ContainsKey(503));
        Assert.Equal(new[] { "504", "501", "502" }, Names(s.grid.transform));
        Assert.False(info.gameObject.activeSelf);
        Assert.False(s.email.transform.Find("SureDeleteOne").gameObject.activeSelf);
        // The main UI's new-mail mark counts what is left unread.
        Assert.True(s.tip.activeSelf);
        // Only 504 is still unread after 501 was read and 503 deleted, so the main UI's mark shows
        // 1.
        Assert.Equal("1", Text(s.tip.transform.GetChild(0)));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Checks that emptying the whole mailbox changes nothing until the server accepts, and that an
    /// empty mailbox sends no request.
    /// </summary>
    [Fact]
    public void EmptyingTheMailboxWaitsForTheServer()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Server.Push("onMailList", GameWorld.Json(Mails));
        GameWorld.Steps(1);
        GameWorld.Click(s.mailbox);
        GameWorld.Steps(1);
        GameObject sure = s.email.transform.Find("SureDeleteAll").gameObject;

        // Refused: the mail stays.
        GameWorld.Server.Reply("fs.handler.delMail", GameWorld.Json("{\"code\": 11}"));
        GUIManager.singleton.UISkip(sure);
        GameWorld.Click(sure.transform.Find("Sure").gameObject);
        GameWorld.Steps(1);
        Assert.Equal("操作失败，请重试！！！！", Text(s.dialog, "Label"));
        Assert.Equal(3, SystemDataManager.m_EmailDic.Count);
        Assert.False(sure.activeSelf);

        // Accepted: mail id 0 empties the box.
        GameWorld.Server.Reply("fs.handler.delMail", GameWorld.Json("{\"code\": 200}"));
        GUIManager.singleton.UISkip(sure);
        GameWorld.Click(sure.transform.Find("Sure").gameObject);
        GameWorld.Steps(2);
        // The accepted request is the second delete sent, and it carries mail id 0 in place of one
        // mail's id.
        Assert.Equal(0, Convert.ToInt32(GameWorld.Server.RequestsTo("fs.handler.delMail")[1].Msg["mailID"]));
        Assert.Empty(SystemDataManager.m_EmailDic);
        Assert.Equal(0, s.grid.transform.childCount);

        // Empty: nothing is sent.
        GUIManager.singleton.UISkip(sure);
        GameWorld.Click(sure.transform.Find("Sure").gameObject);
        GameWorld.Steps(1);
        Assert.Equal("邮箱里面空空哒！！！！", Text(s.dialog, "Label"));
        // The count stays at the two earlier requests, proving the empty mailbox was refused
        // locally.
        Assert.Equal(2, GameWorld.Server.RequestsTo("fs.handler.delMail").Count);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The objects the game scene holds for mail: UISystem with the panel manager (and its new-mail mark), the
    /// message box and the mail window; the restaurant's mailbox; the mail item prefab.
    /// </summary>
    class Screens
    {
        /// <summary>
        /// Fields the tests read back: the new-mail mark, the message box, the mail window, its
        /// grid of mail items and the restaurant mailbox.
        /// </summary>
        public GameObject ui, tip, dialog, email, grid, mailbox;

        public Screens()
        {
            ui = GameObject.Find("UISystem");
            GUIManager gui = Panels(ui);
            tip = Child(gui.MainUIGo, "EmailTip", false);
            Label(tip, "Label");
            // The mark is registered on the panel manager, so the count the test reads at the end
            // comes from the manager.
            gui.emailTip = tip;
            dialog = Boxes(ui);

            email = Child(ui, "Email", false);
            Email mail = email.AddComponent<Email>();
            // The New tab's label holds the unread count the test reads.
            Label(Child(email, "Tab_Email/New", false), "Label");
            Child(Child(email, "SureDeleteAll", false), "Sure");
            Child(Child(email, "SureDeleteOne", false), "Sure");
            GameObject scroll = Child(email, "Scroll");
            scroll.AddComponent<UIScrollView>();
            grid = Child(scroll, "Grid");
            grid.AddComponent<UIGrid>();
            // The grid handed to the Email component is where mail items are added; the tests find
            // them there by mail id.
            mail.emailGuid = grid;

            GameObject info = Child(email, "Info", false);
            foreach (string label in new[] { "Time", "Message", "Name" })
            {
                Label(info, label);
            }
            Child(info, "Head").AddComponent<UISprite>();
            foreach (string button in new[] { "Button_Add", "Button_Reply", "Button_Visit" })
            {
                Child(info, button);
            }
            GameObject annex = Child(info, "Annex", false);
            GameObject gifts = Child(annex, "Gift");
            // Two gift slots, named 1 and 2; a mail with one gift leaves slot 2 hidden.
            for (int i = 1; i <= 2; i++)
            {
                GameObject slot = Child(gifts, i.ToString());
                slot.AddComponent<UISprite>();
                Label(slot, "Label");
            }
            Button(Child(annex, "Button_Get"), mail, "GetAnnex");
            Child(annex, "Label_Get");

            // The mail item prefab is registered under this resource path; each row in the grid
            // carries its From label, Old and New marks and the BGSprite the tests click to open a
            // mail.
            GameObject item = new GameObject("EmailItem");
            Engine.SetResource("UI/Email/EmailItem", item);
            Label(item, "From");
            Child(item, "Old", false);
            Child(item, "New", false);
            Child(item, "BGSprite");
            // The mailbox object with EmailGobj is what the tests click to open the mail window.
            mailbox = new GameObject("Mailbox");
            mailbox.AddComponent<EmailGobj>();
        }
    }
}
