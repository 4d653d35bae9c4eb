/*
 * Text popup that turns server error codes, passed as strings, into messages and shows any other
 * string as it is. Show opens the box with the open callback and stores the close callback, which
 * OnClick passes on when closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogBox : Box
{
    UILabel m_text;
    WhenUICloseDo CloseDo;
    Dictionary<string, string> m_dic;
    /// <summary>
    /// Must run before Show, because it finds the label and builds the code table.
    /// </summary>
    public override void Init()
    {
        Transform labelTF = this.transform.Find("Label");
        if (labelTF)
        {
            m_text = labelTF.GetComponent<UILabel>();
        }
        m_dic = new Dictionary<string, string>();
        // Keys are strings because the code arrives as Show's context text; codes without an
        // entry, such as 25, are displayed as the raw text.
        m_dic.Add("1", "参数为空");
        m_dic.Add("2", "参数错误");
        m_dic.Add("3", "connector是空的");
        m_dic.Add("4", "数据库错误");
        m_dic.Add("5", "绑定错误");
        m_dic.Add("6", "没有这个玩家");
        m_dic.Add("7", "角色状态不合理");
        m_dic.Add("8", "玩家已经登陆了");
        m_dic.Add("9", "玩家账号错误");
        m_dic.Add("10", "版本号错误");
        m_dic.Add("11", "操作有误");
        m_dic.Add("12", "该名称已存在，请重新命名！");
        m_dic.Add("13", "不能包含屏蔽字，请重新输入！");
        m_dic.Add("14", "字符串过长");
        m_dic.Add("15", "达到最大值");
        m_dic.Add("16", "物品不足");
        m_dic.Add("17", "金钱不足");
        m_dic.Add("18", "好友已经存在了");
        m_dic.Add("19", "好友过多");
        m_dic.Add("20", "系统出错");
        m_dic.Add("21", "通关失败");
        m_dic.Add("22", "无模板");
        m_dic.Add("23", "饭店名称错误");
        m_dic.Add("24", "没有这个好友");
        m_dic.Add("27", "店铺等级不够");
    }

    public override void Show(int itemId, string context, WhenUIOpenDo openDo, WhenUICloseDo closeDo)
    {
        GUIManager.singleton.UISkip(this.gameObject, true, true, true, openDo, null);
        CloseDo = closeDo;
        string str;
        // Known codes get their message, and any other text is shown unchanged.
        if (m_dic.TryGetValue(context, out str))
        {
            m_text.text = str;
        }
        else
        {
            m_text.text = context;
        }
    }

    public void OnClick()
    {
        // Closes the box and runs the close callback saved by the last Show.
        GUIManager.singleton.UISkip(this.gameObject, true, true, true, null, CloseDo);
    }
}
