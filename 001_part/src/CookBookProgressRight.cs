/*
 * Shows a countdown for the first cookbook entry found in state 1. On enable it reads that entry's
 * end time, plus DevelopTime and DevelopGold from the tables. Each frame it advances the elapsed
 * time, fills the slider, scales the shown gold by the time left and prints the minutes and
 * seconds. It disables itself once the full time has passed.
 */
using UnityEngine;

public class CookBookProgressRight : MonoBehaviour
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
            if (data.Value.GetIntInfo(ECookBook.State) == 1)
            {
                // Time left until the stored end time. The elapsed part becomes allTime minus
                // this, so a 600 s develop with 150 s left starts the slider at 0.75.
                LeftTime = data.Value.GetIntInfo(ECookBook.EndTime) - TimeManager.singlenton.NowRealSeconds();
                int cookBookId = data.Value.GetIntInfo(ECookBook.CookbookID);
                money = CookBookDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(cookBookId).AttributeId).DevelopGold;
                uiMoney.text = money.ToString();
                uiSprite.spriteName = ItemDataManager.GetSinglenton().GetData(cookBookId).Icon;
                cookBookId = ItemDataManager.GetSinglenton().GetData(cookBookId).AttributeId;
                allTime = CookBookDataManager.GetSinglenton().GetData(cookBookId).DevelopTime;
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
            // The displayed gold falls with progress and is rounded up, e.g. 200 gold at blv 0.75
            // shows 50.
            uiMoney.text = Mathf.CeilToInt((1.0f-blv) * money).ToString();

            // The cast truncates the remaining time to whole seconds before the division and
            // modulo, so the seconds part stays within 0 to 59.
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
            // Stopping here leaves the last frame's display in place. timeTemp is zeroed, and
            // OnEnable sets it again from the end time.
            this.enabled = false;
            timeTemp = 0;
        }
	}
}
