/*
 * Drives a purchase panel. RecieveMesage builds name-keyed lookups of the panel's labels, sprites
 * and buttons, registers tw_UpdateData under "UpdateData" on the UINotificationCenter instance,
 * and then raises that event with the given GameObject's Transform. The handler copies that
 * object's name, count and sprite into the panel. The add and decrease buttons change the count,
 * and the gold shown is always count times ten. Exit unregisters the handler and hides the panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TWStore : MonoBehaviour
{
    private Transform tw_Store;
    private Transform labelInfo;
    private Transform spriteInfo;
    private Transform events;
    private Dictionary<string, UILabel> labelInfos;
    private Dictionary<string, UISprite> spriteInfos;
    private Dictionary<string, Transform> uiEvents;
    private INotificationCenter notificationCenter;
    private int count;
    private void InitData()
    {
        // The lookups and button wiring run only on the first call, while the fields are still
        // null. The registration below runs on every call, so each RecieveMesage attaches
        // tw_UpdateData one more time.
        if(labelInfo == null && labelInfo == null && events == null)
        {
            tw_Store = transform;
            labelInfos = new Dictionary<string, UILabel>();
            spriteInfos = new Dictionary<string, UISprite>();
            uiEvents = new Dictionary<string, Transform>();
            labelInfo = tw_Store.Find("LableInfo");
            spriteInfo = tw_Store.Find("SpriteInfo");
            events = transform.Find("Events");
            foreach (Transform temp in labelInfo)
            {
                labelInfos.Add(temp.name, temp.GetComponent<UILabel>());
            }
            foreach (Transform temp in spriteInfo)
            {
                spriteInfos.Add(temp.name, temp.GetComponent<UISprite>());
            }
            foreach (Transform temp in events)
            {
                uiEvents.Add(temp.name, temp);
            }
            // Wired inside the guard so a button click is not hooked up more than once.
            uiEvents["add"].GetComponent<UIButton>().onClick.Add(new EventDelegate(Add));
            uiEvents["des"].GetComponent<UIButton>().onClick.Add(new EventDelegate(Des));
        }
        notificationCenter = UINotificationCenter.GetInstance();
        notificationCenter.AddEvent("UpdateData", tw_UpdateData);
    }
    void RecieveMesage(GameObject param)
    {
        InitData();
        // Raising the event calls every handler registered under "UpdateData" on that center, not
        // only this panel.
        notificationCenter.NotificationEvent("UpdateData", null, new EventArg(param.transform));
    }
    private void tw_UpdateData(object obj, EventArg events)
    {
        // The starting count is parsed from the sender's "count" label; Convert.ToInt32 throws if
        // that text is not a number.
        count = Convert.ToInt32(events.param.Find("count").GetComponent<UILabel>().text);
        labelInfos["se"].text = "色:" + 55;
        labelInfos["xiang"].text = "香:" + 55;
        labelInfos["wei"].text = "味:" + 55;
        labelInfos["name"].text = events.param.Find("name").GetComponent<UILabel>().text;
        labelInfos["count"].text = count.ToString();
        // Gold is ten per unit, so a count of 4 shows 40.
        labelInfos["gold"].text = (count * 10).ToString();
        spriteInfos["cookSprite"].spriteName = events.param.GetComponent<UISprite>().spriteName;
    }
    public void Add()
    {
        count++;
        labelInfos["count"].text = count.ToString();
        labelInfos["gold"].text = (count * 10).ToString();
    }

    public void Des()
    {
        // The count stops at 0: pressing decrease at 0 leaves it at 0.
        count = count > 0 ? count - 1 : 0;
        labelInfos["count"].text = count.ToString();
        labelInfos["gold"].text = (count * 10).ToString();
    }

    public void Exit() {
        // Removes one registration of the handler before the panel is hidden.
        notificationCenter.RemoveEvent("UpdateData", tw_UpdateData);
        tw_Store.gameObject.SetActive(false);
    }
}
