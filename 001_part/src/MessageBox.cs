/*
 * Scene singleton that routes popup requests by type to the two Box instances set in the
 * inspector, and that drives the reconnect and kicked-out screens. ShowNetHit opens the reconnect
 * screen. OnClickPrimit retries login every second until connected, and DisShowNetHit shows a
 * success text before calling UISkip on the screen after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageBox : MonoBehaviour {
	public Box propBuy;
	public Box dialogBox;
    public GameObject Primit;
    public GameObject KickAwayTip;
    public static MessageBox singleton;
    Dictionary<EMessageBox, Box> m_dic;
	// Use this for initialization
	public void Awake () {
        // Only the first instance becomes the singleton and initialises both boxes.
        if (singleton == null)
        {
            singleton = this;
            m_dic = new Dictionary<EMessageBox, Box>();
            m_dic.Add(EMessageBox.PropBuy, propBuy);
            propBuy.Init();
            m_dic.Add(EMessageBox.DialogBox, dialogBox);
            dialogBox.Init();
        }
	}
	/// <summary>
	/// Types with no registered box are ignored.
	/// </summary>
	public void Show(EMessageBox type, int itemId, string context, WhenUIOpenDo InWhenUIOpenDo = null, WhenUICloseDo InWhenUICloseDo = null)
    {
        Box Value = null;
        if (m_dic.TryGetValue(type, out Value))
        {
            Value.Show(itemId, context, InWhenUIOpenDo, InWhenUICloseDo);
        }
    }

    //重连界面
    public void ShowNetHit()
    {
        // Skipped if the reconnect screen or the ReConnectUIManager content is already visible, so
        // repeated disconnect calls don't open it again.
        if (singleton.Primit.activeInHierarchy == false && ReConnectUIManager.singleton.content.activeInHierarchy == false)
        {
            GUIManager.singleton.UISkip(Primit, true, true, true);
            Debuger.Log("断线重连中…………………………………………………………");
        }
    }
    //当重连成功时
    public void DisShowNetHit()
    {
        Primit.transform.FindChild("text").GetComponent<UILabel>().text = "重连成功";
        // Stops any pending wait so that a repeated success restarts the one-second delay.
        StopAllCoroutines();
        StartCoroutine(WaittingTime());
    }

    public System.Collections.IEnumerator WaittingTime()
    {
        yield return new WaitForSeconds(1);
        GUIManager.singleton.UISkip(Primit, true, true, true);
        Debuger.Log("重连成功了…………………………………………………………");
    }

    public void OnClickPrimit()
    {
        GUIManager.singleton.UISkip(Primit, true, true, true);
        SystemDataManager.loginManager.LoginStart(ServerConfig.strGuid);
        // Retries once a second, starting after one second, until Login reports a connection.
        InvokeRepeating("CheckIsConnected", 1, 1);
    }

    void CheckIsConnected()
    {
        if (Login.singleton.isConnected == false)
        {
            SystemDataManager.loginManager.LoginStart(ServerConfig.strGuid);
        }
        else
        {
            // Connected: stops retrying and hands over to ReConnectUIManager.
            CancelInvoke("CheckIsConnected");
            ReConnectUIManager.singleton.Connected();
        }
    }
    public void ShowKickAwayTip()
    {
        GUIManager.singleton.UISkip(KickAwayTip, true, true, true);
    }
    public void OnKickAwayTipClick()
    {
        // Clicking the kicked-out tip ends the application.
        Application.Quit();
    }
}
