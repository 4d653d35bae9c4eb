/*
 * Starts share actions on the native Android activity and handles the result the activity sends
 * back. ShareToFriends and ShareToTimeline record the share type, disable the pressed button's
 * collider for two seconds, and call a Java method on Unity's current activity. WXFriCallBack
 * later receives a result string and, for a completed share, asks WXSendToServer for that type's
 * reward.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WXShare : MonoBehaviour
{
    public static WXShare singleton;
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_shareWXToFriend")]
    private static extern void _shareWXToFriend(string str);
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "_shareWXToTimeLine")]
    private static extern void _shareWXToTimeLine(string str);
    // The two native imports above are not used by this class.
    public enum ShareType
    {
        Cookbook = 1,
        FoodContest = 2,
        WeiFriend = 3,
        GetEmployee = 4,
        Shopmark = 5
    }
    /// <summary>
    /// Type of the most recent share. WXFriCallBack reads it, so a newer share started before the
    /// callback changes which reward is requested.
    /// </summary>
    ShareType currentType;
    void Start()
    {
        singleton = this;
    }

    /// <summary>
    /// 打开微信好友邀请界面
    /// </summary>
    public void ShareToFriends(GameObject obj)
    {
        currentType = ShareType.WeiFriend;
        // Disabling the collider blocks repeated taps until openBoxCollider turns it back on.
        obj.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(openBoxCollider(obj));
        int roleId=raltavioGameGlobal.Singleton.Player.RoleID;
        // The player's role ID goes into the message as the invite code.
        string str = "来陪我一起做菜吧，我的邀请码是"+roleId.ToString();
        // Reaches the activity through UnityPlayer.currentActivity and calls its ShareToFriends
        // Java method; AndroidJavaClass works only on Android.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShareToFriends", str); 
    }
    public void ShareToTimeline(GameObject obj, string str, ShareType type)
    {
        currentType = type;
        obj.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(openBoxCollider(obj));
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("ShareToTimeline", str);
    }
    /// <summary>
    /// java回调接口
    /// </summary>
    /// <param name="callBackStr"></param>
    public void WXFriCallBack(String callBackStr)
    {
        // The strings compared here must match exactly what the Java side sends.
        switch (callBackStr)
        {
            case "NoWeiXin":
                MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "请安装微信",null,null);
                break;
            case "Done":
                {
                    //拿奖励首先要对服务器，发消息包，得到相应地奖励，
                    switch (currentType)
                    {
                        // WeiFriend shares fall through to default and request nothing here,
                        // because friend rewards are claimed per friend through WXInvite. The
                        // other types claim with role ID 0.
                        case ShareType.Cookbook:
                            WXSendToServer.singleton.GetFriendAwards(ShareType.Cookbook, 0);
                            break;
                        case ShareType.FoodContest:
                            WXSendToServer.singleton.GetFriendAwards(ShareType.FoodContest, 0);
                            break;
                        case ShareType.GetEmployee:
                            WXSendToServer.singleton.GetFriendAwards(ShareType.GetEmployee, 0);
                            break;
                        case ShareType.Shopmark:
                            WXSendToServer.singleton.GetFriendAwards(ShareType.Shopmark, 0);
                            break;
                        default:
                            break;
                    }                  
                }
                break;
            case "Cancel":
              
                break;
            default:
                break;
        }     
    }

    IEnumerator openBoxCollider(GameObject obj)
    {
        // Two seconds after a share call the button accepts taps again, whatever the share result.
        yield return new WaitForSeconds(2);
        if (!obj.GetComponent<BoxCollider>().enabled)
        {
            obj.GetComponent<BoxCollider>().enabled = true;           
        }
    }
}
