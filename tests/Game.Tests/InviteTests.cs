using System;
using UnityEngine;
using Xunit;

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
        Assert.Equal("老王", slot.Find("FriendInfo/NameBg/NameLabel").GetComponent<UILabel>().text);
        Assert.Equal("b02", slot.Find("FriendInfo/HeadBg/HeadIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal(0.6f, slot.Find("Progress Bar").GetComponent<UISlider>().value, 3);
        Assert.Equal("hy_0010", Stage(slot, 1).spriteName);
        Assert.True(string.IsNullOrEmpty(Stage(slot, 2).spriteName));
        Assert.Equal("9", s.invite.transform.Find("Bg/Top/TopNum").GetComponent<UILabel>().text);
        Assert.True(s.slots[1].transform.Find("None").gameObject.activeSelf);

        // Stage 3 must wait for stage 2; stage 2 shows its reward, which is taken.
        GameWorld.Click(Stage(slot, 3).transform.parent.gameObject);
        Assert.Equal("你先前的奖励还没有领取", Label(s.dialog.transform, "Label"));
        GameWorld.Click(Stage(slot, 2).transform.parent.gameObject);
        Assert.True(s.awards.activeSelf);
        Assert.Equal("2000", Label(s.awards.transform, "Middle/Gold/Num"));
        Assert.Equal("5", Label(s.awards.transform, "Middle/Diamond/Num"));
        GameWorld.Click(s.awards.transform.Find("Button_Get").gameObject);
        GameWorld.Steps(1);
        var claim = Assert.Single(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEGETAWARDS)).Msg;
        Assert.Equal(3, Convert.ToInt32(claim["type"]));
        Assert.Equal(20002, Convert.ToInt32(claim["wRoleID"]));
        Assert.False(s.awards.activeSelf);
        Assert.Equal("领取奖励成功", Label(s.dialog.transform, "Label"));

        // The server tells the stage taken: the open panel lights it.
        GameWorld.Server.Push("onWeiOne", GameWorld.Json("{\"info\": [20002, \"老王\", 2, 3, 2]}"));
        GameWorld.Steps(1);
        Assert.Equal("hy_0013", Stage(slot, 2).spriteName);
        GameWorld.Click(Stage(slot, 2).transform.parent.gameObject);
        Assert.Equal("已经领过该奖励", Label(s.dialog.transform, "Label"));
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
        Assert.Equal("请输入正确的邀请码", Label(s.dialog.transform, "Label"));
        Assert.Empty(GameWorld.Server.RequestsTo(RequestRoute.WXINVITEADD));
        GameWorld.Server.Reply(RequestRoute.WXINVITEADD, GameWorld.Json("{\"code\": 500}"));
        s.codeInput.text = "100020003";
        GameWorld.Click(s.codeAdd);
        GameWorld.Steps(1);
        Assert.Equal("添加失败，请输入正确的邀请码！", Label(s.dialog.transform, "Label"));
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
        Assert.Equal("请安装微信", Label(s.dialog.transform, "Label"));
        GameWorld.Steps(21);
        Assert.True(s.shareButton.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Engine.Errors);
    }

    static UISprite Stage(Transform slot, int stage)
    {
        return slot.Find("Grade/" + stage + "/" + stage).GetComponent<UISprite>();
    }

    static string Label(Transform t, string path)
    {
        return t.Find(path).GetComponent<UILabel>().text;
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
            GUIManager gui = ui.AddComponent<GUIManager>();
            gui.MainUIGo = Child(ui, "MainUI");
            GameObject boxes = Child(ui, "MessageBox", false);
            MessageBox box = boxes.AddComponent<MessageBox>();
            dialog = Child(ui, "DialogBox", false);
            Child(dialog, "Label").AddComponent<UILabel>();
            box.dialogBox = dialog.AddComponent<DialogBox>();
            box.propBuy = Child(ui, "PropBuy", false).AddComponent<PropBuyBox>();
            boxes.SetActive(true);
            ui.AddComponent<PartyDataFromServer>();
            share = Child(ui, "WXShare");
            share.AddComponent<WXShare>();
            ui.AddComponent<WXSendToServer>();

            GameObject screen = Child(ui, "WXInviteRoot", false);
            invite = Child(screen, "WXInvite", false);
            Child(invite, "Bg/Top/TopNum").AddComponent<UILabel>();
            GameObject grid = Child(invite, "Scroll/Grid");
            grid.transform.parent.gameObject.AddComponent<UIScrollView>();
            grid.AddComponent<UIGrid>();
            awards = Child(screen, "Awards", false);
            foreach (string money in new[] { "Gold", "Diamond", "Item" })
            {
                Child(awards, "Middle/" + money + "/Num").AddComponent<UILabel>();
            }
            code = Child(screen, "InviteNum", false);
            codeInput = Child(code, "Input/Label").AddComponent<UILabel>();

            WXInvite wx = screen.AddComponent<WXInvite>();
            wx.wxInvite = invite;
            wx.awards = awards;
            wx.friendInfo = Child(screen, "FriendInfo", false);
            wx.inviteNumUI = code;
            wx.grid = grid;
            wx.inputNum = codeInput;
            wx.inviteNumBtn = codeButton = Child(invite, "Button_InviteNum");
            codeButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(wx, "OpenInviteNum"));
            wx.wxInviteBtn = shareButton = Child(invite, "Button_WXInvite");
            shareButton.AddComponent<BoxCollider>();
            EventDelegate shareIt = new EventDelegate(share.GetComponent<WXShare>(), "ShareToFriends");
            shareIt.parameters[0] = new EventDelegate.Parameter(shareButton);
            shareButton.AddComponent<UIButton>().onClick.Add(shareIt);
            codeAdd = Child(code, "Button_Add");
            codeAdd.AddComponent<UIButton>().onClick.Add(new EventDelegate(wx, "AddFriends"));
            Child(awards, "Button_Get").AddComponent<UIButton>().onClick.Add(new EventDelegate(wx, "GetAwardsFormServer"));
            openButton = Child(gui.MainUIGo, "Button_Invite");
            openButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(wx, "OpenInvite"));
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
                    EventDelegate take = new EventDelegate(wx, "GetAwards");
                    take.parameters[0] = new EventDelegate.Parameter(roleID);
                    take.parameters[1] = new EventDelegate.Parameter(button);
                    button.AddComponent<UIButton>().onClick.Add(take);
                }
                Child(slot, "None");
                Child(slot, "FriendInfo/HeadBg/HeadIcon").AddComponent<UISprite>();
                Child(slot, "FriendInfo/NameBg/NameLabel").AddComponent<UILabel>();
                slot.transform.Find("FriendInfo").gameObject.SetActive(false);
                Child(slot, "Progress Bar").AddComponent<UISlider>();
            }
        }
    }

    static GameObject Child(GameObject parent, string path, bool active = true)
    {
        Transform t = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = t.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.parent = t;
            }
            t = next;
        }
        t.gameObject.SetActive(active);
        return t.gameObject;
    }
}
