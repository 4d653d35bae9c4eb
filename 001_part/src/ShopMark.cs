/*
 * Runs the shop-rating ranking and comparison. GetRank asks the server for the ranking and
 * StartMark asks for a comparison. butLocked blocks repeat requests, and isMarking tells
 * ReturnSuccess which kind of reply came back. The first ranking reply after Start only decides
 * whether to show the prize icon, while later replies open the result panel. A comparison reply
 * stores the prizes and counts the three score labels up in sequence. Closing the result panel
 * afterwards shows the top three names and the prizes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SimpleJson;
/// <summary>
/// Holds one ranking row. The integer columns are indexed by ShopMark.RankSco and the name is kept
/// separately, so the roleName slot of the array is never written by GetRankData.
/// </summary>
public class ShopMarkRankData
{
    private int[] shopMarkRank;
    private string roleName;

    public ShopMarkRankData()
    {
        // Four slots, one for each RankSco value below max.
        shopMarkRank = new int[4];
        for (int i = 0; i < 4; i++)
        {
            shopMarkRank[i] = 0;
        }
        roleName = string.Empty;
    }

    public int GetIntData(ShopMark.RankSco info)
    {
        return shopMarkRank[(int)info];
    }

    public string GetName()
    {
        return roleName;
    }

    public void SetIntData(ShopMark.RankSco info, int value)
    {
        shopMarkRank[(int)info] = value;
    }

    public void SetName(string value)
    {
        roleName = value;
    }

}

public class ShopMark : INetWork {

    /// <summary>
    /// Gives the column order of each row in the server's rankList. max is the loop bound, not a
    /// column.
    /// </summary>
    public enum RankSco
    {
        rolePos = 0,
        roleID,
        roleName,
        sumSco,
        max
    }

    /// <summary>
    /// 是否在比赛
    /// </summary>
    private bool isMarking;
    /// <summary>
    /// 判断是否已经比赛过
    /// </summary>
    private bool hadMarked;
    /// <summary>
    /// 是否能够比赛
    /// </summary>
    private bool canMark;
    /// <summary>
    /// 是否启动
    /// </summary>
    public bool isStart;
    /// <summary>
    /// 由于网络延迟锁定按键
    /// </summary>
    private bool butLocked;

    /// <summary>
    /// Keyed by the rolePos column, that is, the rank position.
    /// </summary>
    private Dictionary<int, ShopMarkRankData> shopRank = new Dictionary<int, ShopMarkRankData>(); 
    /// <summary>
    /// Each entry is a pair of [prize id, amount] from the comparison reply.
    /// </summary>
    private List<int[]> prizeList = new List<int[]>(); 

    /// <summary>
    /// Counts the finished label animations. ShowShare waits for it to reach 3.
    /// </summary>
    private int count;

    int myPos;
    int cookbookSco;
    int employeeSco;
    int restSco;
    int grade;

	void Start ()
	{
		// When the clock's year matches the hard-coded one, no initial request is sent and isStart
		// stays false.
		int year = TimeManager.singlenton.GetTimeData().Year;
		if (year == 2015)
		{
			return;
		}

        // isStart makes the first ranking reply run the prize-icon check instead of opening the
        // panel.
        isStart = true;
        GetRank();

	}

    public void ShowGanTanHao()
    {
        BuildingIconTips.singleton.InitBuildingTips(BuildingIconTips.BuildName.prize);
        canMark = true;
    }

    public void ShowResualt()
    {
        Transform resualt = transform.Find("Resualt");
        resualt.Find("LiaoLi").Find("Label_Score").GetComponent<UILabel>().text = cookbookSco.ToString() + "分";
        resualt.Find("YuanGong").Find("Label_Score").GetComponent<UILabel>().text = employeeSco.ToString() + "分";
        resualt.Find("CanTing").Find("Label_Score").GetComponent<UILabel>().text = restSco.ToString() + "分";
        resualt.Find("Label_Grade").GetComponent<UILabel>().text = grade.ToString() + "分";
        // A position of zero or below is shown as "10000+".
        if (myPos <= 0)
        {
            resualt.Find("Label_WorldNum").GetComponent<UILabel>().text
            = "世界排名：10000+";
        }
        else
        {
            resualt.Find("Label_WorldNum").GetComponent<UILabel>().text
            = "世界排名：" + myPos.ToString();
        }
        // The start button appears only after ShowGanTanHao has set canMark. The share button
        // stays hidden until the animation finishes.
        if (!canMark)
        {
            resualt.Find("Button_Start").gameObject.SetActive(false);
            resualt.Find("Button_Share").gameObject.SetActive(false);
        }
        else
        {
           
            resualt.Find("Button_Start").gameObject.SetActive(true);
            resualt.Find("Button_Share").gameObject.SetActive(false);
        }
        if (!resualt.gameObject.activeSelf)
        {
            GUIManager.singleton.UISkip(resualt.gameObject, true, true, true, null, null);
        }
    }

    public void CloseResualt()
    {
        GUIManager.singleton.UISkip(transform.Find("Resualt").gameObject, true, true, true, null, null);
        // hadMarked is set only by a comparison reply, so the prize panel opens once per
        // comparison.
        if (hadMarked)
        {
            hadMarked = false;
            Transform prizeTrans = transform.Find("Prize");
            // Positions 1, 2 and 3 must be in the last ranking, or these lookups throw.
            prizeTrans.Find("Label_First").GetComponent<UILabel>().text = shopRank[1].GetName();
            prizeTrans.Find("Label_Second").GetComponent<UILabel>().text = shopRank[2].GetName();
            prizeTrans.Find("Label_Third").GetComponent<UILabel>().text = shopRank[3].GetName();
            // A single prize uses the centre slot Prize2. Otherwise Prize0 and Prize1 take up to
            // two prizes and hide any unused slot.
            if (prizeList.Count == 1)
            {
                int prize = prizeList[0][0];
                int prizeNum = prizeList[0][1];

                string prizeName = string.Empty;
                switch (prize)
                {
                    case 6:
                        // Only ids 6 and 8 have sprites here. Any other id leaves the sprite name
                        // empty.
                        prizeName = "ggzy_00013";
                        break;
                    case 8:
                        prizeName = "zuijijin";
                        break;
                }
                prizeTrans.Find("Prize2").GetComponent<UISprite>().spriteName = prizeName;
                prizeTrans.Find("Prize2").GetComponent<UISprite>().MakePixelPerfect();
                prizeTrans.Find("Prize2").GetChild(0).GetComponent<UILabel>().text = prizeNum.ToString();
                prizeTrans.Find("Prize2").gameObject.SetActive(true);
                prizeTrans.Find("Prize0").gameObject.SetActive(false);
                prizeTrans.Find("Prize1").gameObject.SetActive(false);
            }
            else
            {
                 prizeTrans.Find("Prize2").gameObject.SetActive(false);
                 for (int i = 0; i < 2; i++)
                 {
                     if (i >= prizeList.Count)
                     {
                         prizeTrans.Find("Prize" + i.ToString()).gameObject.SetActive(false);
                         continue;
                     }
                     int prize = prizeList[i][0];
                     int prizeNum = prizeList[i][1];


                     string prizeName = string.Empty;
                     switch (prize)
                     {
                         case 6:
                             prizeName = "ggzy_00013";
                             break;
                         case 8:
                             prizeName = "zuijijin";
                             break;
                     }
                     prizeTrans.Find("Prize" + i.ToString()).GetComponent<UISprite>().spriteName = prizeName;
                     prizeTrans.Find("Prize" + i.ToString()).GetComponent<UISprite>().MakePixelPerfect();
                     prizeTrans.Find("Prize" + i.ToString()).GetChild(0).GetComponent<UILabel>().text = prizeNum.ToString();
                     prizeTrans.Find("Prize" + i.ToString()).gameObject.SetActive(true);
                 }
            }
            GUIManager.singleton.UISkip(prizeTrans.gameObject, true, true, true, null, null);
            // The diamond display is refreshed when there is at least one prize, and the fund
            // display only when there are two.
            if (prizeList.Count >= 1)
            {
                DiamondControll.singleton.DiamondInit();
            }
            if (prizeList.Count == 2)
            {
                FundControll.singleton.FundInit();
            }
            BuildingIconTips.singleton.UnLoadTip(BuildingIconTips.BuildName.prize);
        }
    }

    /// <summary>
    /// 发送获取排名协议
    /// </summary>
    public void GetRank()
    {
        // Locks requests until a reply arrives or ResetState runs 3 seconds later.
        if (butLocked)
        {
            return;
        }
        butLocked = true;
        StartCoroutine(ResetState());
        JsonObject data = new JsonObject();
        data.Add("rankType", 5);
        GameManager.singleton.UploadData("ps.handler.getRanking", data, this); 
    }

    public void StartMark()
    {
        if (butLocked)
        {
            return;
        }
        butLocked = true;
        StartCoroutine(ResetState());

        // This flag routes the reply to GetPrizeData instead of GetRankData.
        isMarking = true;
        JsonObject data = new JsonObject();
        GameManager.singleton.UploadData("cs.handler.compareSco", data, this);

    }

    private void GradeGrow()
    {
        count = 0;
        transform.Find("Resualt").Find("Label_Grade").GetComponent<UILabel>().text = "0分";
        transform.Find("Resualt").Find("LiaoLi").Find("Label_Score").GetComponent<UILabel>().text = "0分";
        transform.Find("Resualt").Find("YuanGong").Find("Label_Score").GetComponent<UILabel>().text = "0分";
        transform.Find("Resualt").Find("CanTing").Find("Label_Score").GetComponent<UILabel>().text = "0分";
        StartCoroutine(CookBookGrade());
        
    }

    IEnumerator CookBookGrade()
    {
        UILabel cookLabel;
        cookLabel = transform.Find("Resualt").Find("LiaoLi").Find("Label_Score").GetComponent<UILabel>();
        // perAdd is fixed from the frame time at the start, which gives about two seconds of
        // steps. For example, a score of 300 at 0.02 s per frame gives 3 per step and 100 steps of
        // 0.02 s. A score of 0 or below skips the loop, and the label stays "0分".
        float perAdd = (cookbookSco / 2.0f) * Time.deltaTime;
        float nowSco = 0;
        int temp = 0;
        while (nowSco < cookbookSco)
        {
            nowSco += perAdd;
            // Clamps the last step so the label ends on the exact score.
            if (nowSco > cookbookSco)
            {
                nowSco = cookbookSco;
            }
            temp = (int)nowSco;
            cookLabel.text = temp.ToString() + "分";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        count++;
        // The three labels animate one after another: cookbook, then employee, then table.
        StartCoroutine(EmployeeGrade());
    }

    IEnumerator EmployeeGrade()
    {
        UILabel employeeLabel;
        employeeLabel = transform.Find("Resualt").Find("YuanGong").Find("Label_Score").GetComponent<UILabel>();
        float perAdd = (employeeSco / 2.0f) * Time.deltaTime;
        float nowSco = 0;
        int temp = 0;
        while (nowSco < employeeSco)
        {
            nowSco += perAdd;
            if (nowSco > employeeSco)
            {
                nowSco = employeeSco;
            }
            temp = (int)nowSco;
            employeeLabel.text = temp.ToString() + "分";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        count++;
        StartCoroutine(RestGrade());
    }

    IEnumerator RestGrade()
    {
        UILabel restLabel;
        restLabel = transform.Find("Resualt").Find("CanTing").Find("Label_Score").GetComponent<UILabel>();
        float perAdd = (restSco / 2.0f) * Time.deltaTime;
        float nowSco = 0;
        int temp = 0;
        while (nowSco < restSco)
        {
            nowSco += perAdd;
            if (nowSco > restSco)
            {
                nowSco = restSco;
            }
            temp = (int)nowSco;
            restLabel.text = temp.ToString() + "分";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        count++;
        ShowShare();

    }

    private void ShowShare()
    {
        // Shows the share button and the final total only after all three label coroutines have
        // finished.
        if (count == 3)
        {
            transform.Find("Resualt").Find("Button_Start").gameObject.SetActive(false);
            transform.Find("Resualt").Find("Button_Share").gameObject.SetActive(true);
            transform.Find("Resualt").Find("Label_Grade").GetComponent<UILabel>().text = grade.ToString() + "分";

        }
    }

    /// <summary>
    /// 分享到朋友圈
    /// </summary>
    public void ShareToFriend(GameObject but)
    {
        // Hidden first, so the share can be sent only once per animation.
        transform.Find("Resualt").Find("Button_Share").gameObject.SetActive(false);
        WXShare.singleton.ShareToTimeline(but, "我的店面评分达到" + grade.ToString() + "分呢，来我的店来看看吧！", WXShare.ShareType.Shopmark);
    }

    public override void ReturnSuccess(JsonObject data)
    {
        StopCoroutine(ResetState());
        // isMarking marks a comparison reply. Clearing canMark hides the start button on the next
        // ShowResualt.
        if (isMarking)
        {
            isMarking = false;
            canMark = false;
            hadMarked = true;
            GetPrizeData(data);

        }
        else
        {
            GetRankData(data);
        }
        // The reply releases the lock before the 3-second timeout.
        butLocked = false;
    }

    public override void ReturnFail()
    {
        // butLocked is left set here and clears through ResetState.
        isMarking = false;
    }

    void GetPrizeData(JsonObject data)
    {
        prizeList.Clear();
        object tempObj;
        // Without a "prize" key, prizeList stays empty and no score animation runs.
        if (data.TryGetValue("prize", out tempObj))
        {
            Debug.LogError("prize = " + tempObj);
            JsonArray prizeInfo = (JsonArray)tempObj;
            for (int i = 0; i < prizeInfo.Count; i++)
            {
                int[] prizeData = new int[2];
                JsonArray temp = (JsonArray) prizeInfo[i];
                prizeData[0] = System.Convert.ToInt32(temp[0]);
                prizeData[1] = System.Convert.ToInt32(temp[1]);
                prizeList.Add(prizeData);
            }
            // The score animation runs on the scores that the last ranking reply stored.
            GradeGrow();
        }
        else
        {
            Debuger.LogError("店面评比奖励数据不对！data = " + data);
        }
    }

    void GetRankData(JsonObject data)
    {
        shopRank.Clear();
        object posObj, rankObj, gradeObj;
        // All three keys must be present, or nothing is updated and the error is logged.
        if (data.TryGetValue("selfPos", out posObj)
            && data.TryGetValue("rankList", out rankObj)
            && data.TryGetValue("score", out gradeObj))
        {
            myPos = System.Convert.ToInt32(posObj);
            JsonArray rankInfo = (JsonArray) rankObj;
            for (int i = 0; i < rankInfo.Count; i++)
            {
                JsonArray temp = (JsonArray) rankInfo[i];
                ShopMarkRankData tempData = new ShopMarkRankData();
                int tempId = 0;
                // Walks the columns in RankSco order. The name column is read as a string and
                // every other column as an integer.
                for (RankSco j = RankSco.rolePos; j < RankSco.max; j++ )
                {
                    if (j == RankSco.roleName)
                    {
                        tempData.SetName(System.Convert.ToString(temp[(int)j]));
                    }
                    else
                    {
                        tempData.SetIntData(j, System.Convert.ToInt32(temp[(int)j]));
                        // Column 0 is rolePos, which becomes the dictionary key.
                        if (j == 0)
                        {
                            tempId = System.Convert.ToInt32(temp[(int)j]);
                        }
                    }
                }
                // Dictionary.Add throws if two rows share a position.
                shopRank.Add(tempId, tempData);
            }
            JsonObject scoData = (JsonObject) gradeObj;
            object cookObj, employeeObj, restObj, gradObj;
            if (scoData.TryGetValue("cookbook", out cookObj)
                && scoData.TryGetValue("employee", out employeeObj)
                && scoData.TryGetValue("table", out restObj)
                && scoData.TryGetValue("total", out gradObj))
            {
                cookbookSco = System.Convert.ToInt32(cookObj);
                employeeSco = System.Convert.ToInt32(employeeObj);
                restSco = System.Convert.ToInt32(restObj);
                // The total is the sum of the three parts.
                grade = cookbookSco + employeeSco + restSco;
            }
            else
            {
                Debuger.LogError("点名评比数据解析错误！ data = " + scoData);
                return;
            }

            if (isStart)
            {
                isStart = false;
                // Shows no icon when the player has no rank or the list is empty.
                if (myPos < 0 || rankInfo.Count == 0)
                {
                    return;
                }
                int prize = raltavioGameGlobal.Singleton.Player.PrizeTime;
                System.TimeSpan tempSecond = System.DateTime.Now - System.DateTime.Parse("1970-1-1 00:00:00");
                // Whole days since the Unix epoch in local time. For example, 1,700,000,000
                // seconds / 86,400 = 19,675. If this matches the player's PrizeTime, the icon
                // stays hidden for the rest of that day.
                int day = System.Convert.ToInt32(tempSecond.TotalSeconds)/(3600*24);
                if (day == prize)
                {
                    return;
                }
                ShowGanTanHao();
            }
            else
            {
                // Later ranking replies, such as one requested through the NPC, open the result
                // panel.
                ShowResualt();
            }
            
        }
        else
        {
            Debuger.LogError("ShopMarkRankData data wrong! data = " + data);
        }
    }

    /// <summary>
    /// Fallback unlock for when no reply arrives within 3 seconds.
    /// </summary>
    private IEnumerator ResetState()
    {
        yield return new WaitForSeconds(3f);
        butLocked = false;
    }
}
