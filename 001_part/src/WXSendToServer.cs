/*
 * Sends the add-by-code and claim-reward requests to the game server and routes the server's reply
 * back to the UI. Each send records the pending request in currentState before calling
 * GameManager.UploadData with this object as the handler, and ReturnSuccess and ReturnFail switch
 * on that value. Only one request kind is tracked, so a second send before the first reply changes
 * how that reply is handled.
 */
using UnityEngine;
using SimpleJson;
public class WXSendToServer : INetWork 
{
    public static WXSendToServer singleton;
    private enum currentDo
    {
        none,
        addFriend,
        getAwards

    }
    /// <summary>
    /// Not reset after a reply, so it keeps the last request's kind until the next send.
    /// </summary>
    currentDo currentState = currentDo.none;
    void Awake()
    {   
        singleton = this;   
    }
    /// <summary>
    /// 邀请码加好友，打开界面
    /// </summary>
    /// <param name="addId">好友邀请码</param>
    public void WXAddFriend(int addId)
    {
        currentState = currentDo.addFriend;
        JsonObject jo = new JsonObject();
        jo.Add("weiID", addId);
        GameManager.singleton.UploadData("fs.handler.weiCall", jo, this);
    }
    /// <summary>
    /// 得到好友奖励
    /// </summary>
    /// <param name="type"></param>
    /// <param name="roleID"></param>
    public void GetFriendAwards(WXShare.ShareType type,int roleID)
    {
        currentState = currentDo.getAwards;
        JsonObject jo = new JsonObject();
        jo.Add("type", (int)type);
        // roleID is 0 for share rewards sent by WXShare and the friend's role ID for invite
        // rewards sent by WXInvite.
        jo.Add("wRoleID", roleID);
        GameManager.singleton.UploadData("fs.handler.weiPrize", jo, this);
    }
    public override void ReturnSuccess()
    {
        switch (currentState)
        {
            case currentDo.addFriend:
                WXInvite.singleton.AddFriSucessCallBack();
                Debuger.Log("添加微信好友成功了");
                break;
            case currentDo.getAwards:
                // Share rewards from WXShare also reach this branch, so it calls
                // WXInvite.singleton for those replies too.
                WXInvite.singleton.CloseAwardUI();
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "领取奖励成功",null,null);
                Debuger.Log("成功领取了微信奖励");
                break;
            default:
                Debuger.Log("啥都没干啊");
                break;
        }
        Debuger.Log("!!!");


    }
    public override void ReturnFail()
    {
        switch (currentState)
        {
            case currentDo.addFriend:
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "添加失败，请输入正确的邀请码！",null,null);
                break;
            case currentDo.getAwards:
                Debuger.Log("微信奖励领取失败");
                break;
            default:
                Debuger.Log("啥都没干啊");
                break;
        }
        Debuger.Log("!!!");        
    }
}
