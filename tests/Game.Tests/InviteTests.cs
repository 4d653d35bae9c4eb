using System;
using UnityEngine;
using Xunit;
using static Scene;

public class InviteTests
{
    [Fact]
    public void InvitedFriendsShowTheirStagesWhoseRewardsAreTakenInTurn()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Steps(1);
        // The role's friend record (no one invited the player yet) and the friends the player invited.
        GameWorld.Server.Push("onRoleFriend", GameWorld.Json("{\"info\": [10001, 0, 0, 0, 1, 1, 1, 1, 1]}"));
        GameWorld.Server.Push("onWeiList", GameWorld.Json("{\"list\": [[20002, \"老王\", 2, 3, 1]]}"));
        GameWorld.Steps(1);

        GameWorld.Click(s.openButton);
        Assert.True(s.invite.activeSelf);
        Assert.True(s.codeButton.activeSelf);
        Transform slot = s.slots[0].transform;
        Assert.False(slot.Find("None").gameObject.activeSelf);
        Assert.Equal("老王", Text(slot, "FriendInfo/NameBg/NameLabel"));
        Assert.Equal("b02", slot.Find("FriendInfo/HeadBg/HeadIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal(0.6f, slot.Find("Progress Bar").GetComponent<UISlider>().value, 3);
        Assert.Equal("hy_0010", Stage(slot, 1).spriteName);
        Assert.True(string.IsNullOrEmpty(Stage(slot, 2).spriteName));
        Assert.Equal("9", Text(s.invite, "Bg/Top/TopNum"));
        Assert.True(s.slots[1].transform.Find("None").gameObject.activeSelf);

        // Stage 3 must wait for stage 2; stage 2 shows its reward, which is taken.
        GameWorld.Click(Stage(slot, 3).transform.parent.gameObject);
        Assert.Equal("你先前的奖励还没有领取", Text(s.dialog, "Label"));
        GameWorld.Click(Stage(slot, 2).transform.parent.gameObject);
        Assert.True(s.awards.activeSelf);
        Assert.Equal("2000", Text(s.awards, "Middle/Gold/Num"));
        Assert.Equal("5", Text(s.awards, "Middle/Diamond/Num"));
        GameWorld.Click(s.awards.transform.Find("Button_Get").gameObject);
        GameWorld.Steps(1);
        var claim = Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEGETAWARDS)).Msg;
        Assert.Equal(3, Convert.ToInt32(claim["type"]));
        Assert.Equal(20002, Convert.ToInt32(claim["wRoleID"]));
        Assert.False(s.awards.activeSelf);
        Assert.Equal("领取奖励成功", Text(s.dialog, "Label"));

        // The server tells the stage taken: the open panel lights it.
        GameWorld.Server.Push("onWeiOne", GameWorld.Json("{\"info\": [20002, \"老王\", 2, 3, 2]}"));
        GameWorld.Steps(1);
        Assert.Equal("hy_0013", Stage(slot, 2).spriteName);
        GameWorld.Click(Stage(slot, 2).transform.parent.gameObject);
        Assert.Equal("已经领过该奖励", Text(s.dialog, "Label"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AFriendsCodeIsSentAndTheInviteIsSharedThroughTheDevice()
    {
        Scene.Start();
        Screens s = new Screens();
        GameWorld.Steps(1);
        GameWorld.Server.Push("onRoleFriend", GameWorld.Json("{\"info\": [10001, 0, 0, 0, 1, 1, 1, 1, 1]}"));
        GameWorld.Steps(1);
        GameWorld.Click(s.openButton);

        // A code that is not nine digits is refused here; a good one goes to the server and the entry closes.
        GameWorld.Click(s.codeButton);
        Assert.True(s.code.activeSelf);
        s.codeInput.text = "12345";
        GameWorld.Click(s.codeAdd);
        Assert.Equal("请输入正确的邀请码", Text(s.dialog, "Label"));
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEADD));
        GameWorld.Server.Reply(RequestRoute.WXINVITEADD, GameWorld.Json("{\"code\": 500}"));
        s.codeInput.text = "100020003";
        GameWorld.Click(s.codeAdd);
        GameWorld.Steps(1);
        Assert.Equal("添加失败，请输入正确的邀请码！", Text(s.dialog, "Label"));
        Assert.True(s.code.activeSelf);
        GameWorld.Server.Reply(RequestRoute.WXINVITEADD, GameWorld.Json("{\"code\": 200}"));
        GameWorld.Click(s.codeAdd);
        GameWorld.Steps(1);
        Assert.Equal(100020003, Convert.ToInt32(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEADD)[1].Msg["weiID"]));
        Assert.False(s.code.activeSelf);

        // Inviting through WeChat: the button rests two seconds; the device says WeChat is missing.
        GameWorld.Click(s.shareButton);
        Assert.False(s.shareButton.GetComponent<BoxCollider>().enabled);
        s.share.SendMessage("WXFriCallBack", "NoWeiXin");
        Assert.Equal("请安装微信", Text(s.dialog, "Label"));
        GameWorld.Steps(21);
        Assert.True(s.shareButton.GetComponent<BoxCollider>().enabled);

        // A recipe shared to the timeline claims its reward when done; an invite shared after it claims none.
        WXShare.singleton.ShareToTimeline(s.shareButton, "菜谱", WXShare.ShareType.Cookbook);
        s.share.SendMessage("WXFriCallBack", "Done");
        GameWorld.Steps(21);
        GameWorld.Click(s.shareButton);
        s.share.SendMessage("WXFriCallBack", "Done");
        GameWorld.Steps(1);
        Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEGETAWARDS));
        Assert.Empty(Engine.Errors);
    }

    static UISprite Stage(Transform slot, int stage)
    {
        return slot.Find("Grade/" + stage + "/" + stage).GetComponent<UISprite>();
    }

    /// <summary>
    /// The UI scene's objects: UISystem with the panel manager, the message box, the banquet data (which holds the
    /// role's friend record), the share bridge and the request sender; the invite screen (WXInvite) with its panel
    /// (Bg/Top/TopNum, the buttons, a grid of ten slots: Grade/1-5 stage buttons, None, FriendInfo with head and
    /// name, Progress Bar, the hidden RoleID), the reward panel (Middle/Gold|Diamond|Item/Num, Button_Get), the
    /// friend info panel and the code entry (its label and Add button).
    /// </summary>
    class Screens
    {
        public GameObject invite, awards, code, codeButton, codeAdd, shareButton, openButton, dialog, share;
        public GameObject[] slots = new GameObject[10];
        public UILabel codeInput;

        public Screens()
        {
            GameObject ui = GameObject.Find("UISystem");
            GUIManager gui = Panels(ui);
            dialog = Boxes(ui);
            ui.AddComponent<PartyDataFromServer>();
            share = Child(ui, "WXShare");
            share.AddComponent<WXShare>();
            ui.AddComponent<WXSendToServer>();

            GameObject screen = Child(ui, "WXInviteRoot", false);
            invite = Child(screen, "WXInvite", false);
            Label(invite, "Bg/Top/TopNum");
            GameObject grid = Child(invite, "Scroll/Grid");
            grid.transform.parent.gameObject.AddComponent<UIScrollView>();
            grid.AddComponent<UIGrid>();
            awards = Child(screen, "Awards", false);
            foreach (string money in new[] { "Gold", "Diamond", "Item" })
            {
                Label(awards, "Middle/" + money + "/Num");
            }
            code = Child(screen, "InviteNum", false);
            codeInput = Label(code, "Input/Label");

            WXInvite wx = screen.AddComponent<WXInvite>();
            wx.wxInvite = invite;
            wx.awards = awards;
            wx.friendInfo = Child(screen, "FriendInfo", false);
            wx.inviteNumUI = code;
            wx.grid = grid;
            wx.inputNum = codeInput;
            wx.inviteNumBtn = codeButton = Child(invite, "Button_InviteNum");
            Button(codeButton, wx, "OpenInviteNum");
            wx.wxInviteBtn = shareButton = Child(invite, "Button_WXInvite");
            shareButton.AddComponent<BoxCollider>();
            Button(shareButton, share.GetComponent<WXShare>(), "ShareToFriends", shareButton);
            codeAdd = Child(code, "Button_Add");
            Button(codeAdd, wx, "AddFriends");
            Button(Child(awards, "Button_Get"), wx, "GetAwardsFormServer");
            openButton = Child(gui.MainUIGo, "Button_Invite");
            Button(openButton, wx, "OpenInvite");
            screen.SetActive(true);

            for (int i = 0; i < slots.Length; i++)
            {
                GameObject slot = slots[i] = Child(grid, "Friend" + i);
                GameObject roleID = Child(slot, "RoleID");
                roleID.AddComponent<UILabel>().text = "0";
                for (int stage = 1; stage <= 5; stage++)
                {
                    GameObject button = Child(slot, "Grade/" + stage);
                    Child(button, stage.ToString()).AddComponent<UISprite>();
                    button.AddComponent<TweenScale>().enabled = false;
                    Button(button, wx, "GetAwards", roleID, button);
                }
                Child(slot, "None");
                Child(slot, "FriendInfo/HeadBg/HeadIcon").AddComponent<UISprite>();
                Label(slot, "FriendInfo/NameBg/NameLabel");
                slot.transform.Find("FriendInfo").gameObject.SetActive(false);
                Child(slot, "Progress Bar").AddComponent<UISlider>();
            }
        }
    }
}
