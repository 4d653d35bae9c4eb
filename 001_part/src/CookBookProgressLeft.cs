/*
 * Shows a countdown for the first cookbook entry found in state 2. On enable it reads that entry's
 * end time, and its IntensifyTime and IntensifyGold from the data tables. Each frame it then
 * advances the elapsed time, fills the slider, lowers the shown gold in proportion to the time
 * left and prints the remaining minutes and seconds. Once the full time has passed it disables
 * itself until it is enabled again.
 */
using UnityEngine;

public class CookBookProgressLeft : MonoBehaviour
{

    enum CookType
    {
        get,
        develop,
        intensify,
        stabilize,
    }
    public float allTime;
    public float timeTemp;
    public float LeftTime = 0;

    UISlider uiSlider;
    UILabel uiTime;
    public UILabel uiMoney;
    UISprite uiSprite;

    int money;

    int min;
    int sencod;
    float blv = 1;

	void Awake()
	{
        timeTemp = 0;
        uiSlider = transform.Find("value").GetComponent<UISlider>();
        uiTime = transform.Find("time").GetComponent<UILabel>();
        uiMoney = transform.Find("money").GetComponent<UILabel>();
        uiSprite = transform.Find("menu").GetComponent<UISprite>();
	}

    void OnEnable()
    {
        foreach (var data in CookBookNetDataManager.GetSinglenton().GetAllData())
        {
            if (data.Value.GetIntInfo(ECookBook.State) == 2)
            {
                // Seconds still to run. The elapsed value below is allTime minus this, so allTime
                // 300 with 120 left gives timeTemp 180 and a slider at 0.6.
                LeftTime = data.Value.GetIntInfo(ECookBook.EndTime) - TimeManager.singlenton.NowRealSeconds();
                int cookBookId = data.Value.GetIntInfo(ECookBook.CookbookID);
                uiSprite.spriteName = ItemDataManager.GetSinglenton().GetData(cookBookId).Icon;
                money = CookBookDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(cookBookId).AttributeId).IntensifyGold;
                uiMoney.text = money.ToString();
                cookBookId = ItemDataManager.GetSinglenton().GetData(cookBookId).AttributeId;
                allTime = CookBookDataManager.GetSinglenton().GetData(cookBookId).IntensifyTime;
                break;
            }
        }
        timeTemp = allTime - LeftTime;
        uiSlider.value = timeTemp * 1.0f / allTime;
    }

	void Update () {
        timeTemp += Time.deltaTime;
        if (timeTemp < allTime)
        {
            blv = timeTemp / allTime;
            uiSlider.value = blv;
            // The shown gold shrinks with the remaining fraction and is rounded up: money 100 at
            // blv 0.6 shows CeilToInt(40) = 40.
            uiMoney.text = Mathf.CeilToInt((1.0f-blv) * money).ToString();

            // The remaining time is truncated to whole seconds before it is split, so 125.7 s left
            // gives 2 and 5, printed as 2:05.
            min = (int)(allTime - timeTemp) / 60;
            sencod = (int)(allTime - timeTemp) % 60;
            if (sencod < 10)
            {
                uiTime.text = min + ":0" + sencod;
            }
            else
            {
                uiTime.text = min + ":" + sencod;
            }
        }
        else
        {
            this.enabled = false;
            timeTemp = 0;
        }
	}
}
