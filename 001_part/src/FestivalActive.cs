/*
 * Runs the festival gift-tapping mini-game. Awake caches the gift animators and builds three
 * flight paths. OnEnable resets the screen to its start tip. StartGame consumes the server's
 * IsBegin flag and starts a ten-second countdown. While it runs, each ClickGift raises count and
 * sends a bag along a random path. When the countdown ends, count is uploaded with this object as
 * the network callback. ReturnSuccess reads the prize from the reply and hands it to GameOver,
 * which shows the result screen. FestivalDataGet and ShowFestivalSence handle the tip popup and
 * the Operation panel's fourth tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

public class FestivalActive : INetWork {	
	public GameObject giftParent;
	Animator giftBody;
	Animator giftHead;
	/// <summary>
	/// Number of taps in the current round. It is reset in BeforeGame, shown live in the game, and
	/// sent as pushNum.
	/// </summary>
	int count = 0;									//记录玩家点击次数
	Vector3 startPos = new Vector3(236.0f,223.0f,0.0f);	//前袋子飞出位置
	/// <summary>
	/// Holds exactly three three-point routes, filled once in Awake. ClickGift picks an index from
	/// 0 to 2.
	/// </summary>
	List<Vector3[]> paths = new List<Vector3[]>();		//储存路线

	void Awake () {		 
		giftBody = transform.Find("Gift").GetChild(0).GetComponent<Animator>();
		giftHead = transform.Find("Gift").GetChild(0).Find("01").GetComponent<Animator>();//暂用激活用
		CreatPath();
	}
	
	void OnEnable()
	{		
		BeforeGame();
	}
	
	public void FestivalDataGet()
	{
		// The tip text is looked up by the current holiday's ID.
		string content = FestivalTipDataManager.GetSingleton().GetDataByKey(SystemDataManager.m_festival.HolidayID).Content;
		
		GameObject tip = GameObject.Find("FestivalTip").transform.Find("Panel").gameObject;
		tip.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = content;//临时
		GUIManager.singleton.UISkip(tip,0,true,true,true,false);	
		Debuger.LogError("FestivalDataGet 并且已经调用弹出");
	}
	
	public void ShowFestivalSence()
	{		
		GUIManager.singleton.UISkip(GameObject.Find("FestivalTip").transform.Find("Panel").gameObject,true);	

		foreach(Transform child in GameObject.Find("UISystem").transform.Find("Operation").Find("Tabs"))
		{
			child.GetComponent<UIToggle>().value = false;
		}
		GUIManager.singleton.UISkip(GameObject.Find("UISystem").transform.Find("Operation").gameObject,true);
		GameObject.Find("UISystem").transform.Find("Operation").Find("Tabs").Find("Tab 4").GetComponent<UIToggle>().value = true;
	}
	
	/// <summary>
	/// Reads world positions of children "1" to "3" under Path1, Path2 and Path3. giftParent must
	/// therefore be assigned before Awake runs.
	/// </summary>
	void CreatPath()
	{
		Transform path1 = giftParent.transform.Find("Path1");
		Vector3[] p1 = new Vector3[3];
		p1[0] = path1.Find("1").position;
		p1[1] = path1.Find("2").position;
		p1[2] = path1.Find("3").position;

		Transform path2 = giftParent.transform.Find("Path2");
		Vector3[] p2 = new Vector3[3];
		p2[0] = path2.Find("1").position;
		p2[1] = path2.Find("2").position;
		p2[2] = path2.Find("3").position;

		Transform path3 = giftParent.transform.Find("Path3");
		Vector3[] p3 = new Vector3[3];
		p3[0] = path3.Find("1").position;
		p3[1] = path3.Find("2").position;
		p3[2] = path3.Find("3").position;

		paths.Add(p1);
		paths.Add(p2);
		paths.Add(p3);
	}
	
	public void BeforeGame()
	{
		transform.Find("StartTip").gameObject.SetActive(true);
		transform.Find("InGame").gameObject.SetActive(false);
		transform.Find("GameEnd").gameObject.SetActive(false);
		transform.Find("TeXiao1").gameObject.SetActive(false);
		transform.Find("Texiao2").gameObject.SetActive(false);
		
		giftHead.Play("New State");
		count = 0;
	}
	
	public void StartGame()
	{
		// IsBegin is set to 0 here, so one opening of the event allows one round; a second press
		// gets the "not open" message.
		if(SystemDataManager.m_festival.IsBegin == 1)		
		{
			SystemDataManager.m_festival.IsBegin = 0;		
			giftHead.Play("New State");//先用这个激活一下
			transform.Find("StartTip").gameObject.SetActive(false);
			transform.Find("InGame").gameObject.SetActive(true);
			
			transform.Find("InGame").Find("Prize").Find("Label_PrizeNum").GetComponent<UILabel>().text = "0";
			StartCoroutine(TimeDown());
		}
		else
		{
			MessageBox.singleton.Show(EMessageBox.DialogBox,0,"活动还未开启！");
		}	
	}
	
	
	public void ClickGift()//游戏过程中点击礼物时
	{
		giftBody.Play("New State");
		// The lid animation and both effects start only on the first tap of a round.
		if(count == 0)
		{
			giftHead.Play("libao@hegai");
			transform.Find("TeXiao1").gameObject.SetActive(true);
			transform.Find("Texiao2").gameObject.SetActive(true);
		}
		giftBody.Play("libao");
		count++;
		transform.Find("InGame").Find("Prize").Find("Label_PrizeNum").GetComponent<UILabel>().text = count.ToString();
		
		//飞出动画后销毁		
		GameObject item = Instantiate(Resources.Load("Festival/QianDaiItem")) as GameObject;//这个是集体飞出的	
		// Random.Range with int bounds excludes the upper bound, so r is 0, 1 or 2 and matches the
		// three entries in paths.
		int r = Random.Range(0,3);
		Vector3[] path = paths[r];
		item.transform.parent = giftParent.transform;		
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = startPos;
		StartCoroutine(GiftFly(item,path));		
	}
	
	IEnumerator  GiftFly(GameObject gift ,Vector3[] path)
	{
		// The bag follows its path for 0.9 seconds. It then glides to giftParent's position in 0.2
		// seconds, after which the Quan animation plays and the bag is destroyed.
		iTween.MoveTo(gift,iTween.Hash("path",path,"speed",3,"easetype",iTween.EaseType.linear));
		
		yield return new WaitForSeconds(0.9f);
		//飘向钱级展示后消失
		iTween.MoveTo(gift,iTween.Hash("position",gift.transform.parent.position,"easeType",iTween.EaseType.linear,"loopType","none","time",0.2f));
		yield return new WaitForSeconds(0.2f);		
		giftParent.transform.Find("Quan").GetComponent<UI2DSpriteAnimation>().Play();
		Destroy(gift);
	}
	
	void UpLoadResualt()
	{
		JsonObject jsonObject = new JsonObject();
		jsonObject.Add("pushNum",count);	//玩家点击次数
		GameManager.singleton.UploadData("cs.handler.holidayPrize",jsonObject,this);
	}
	
	public void GameOver(int prize)
	{
		//展示结果界面		
		transform.Find("TeXiao1").gameObject.SetActive(false);
		transform.Find("Texiao2").gameObject.SetActive(false);
		transform.Find("InGame").gameObject.SetActive(false);
		transform.Find("GameEnd").gameObject.SetActive(true);
		transform.Find("GameEnd").Find("Label_ClickNum").GetComponent<UILabel>().text = count.ToString();		
		transform.Find("GameEnd").Find("Label_GetPrize").GetComponent<UILabel>().text = "您获得了：" +prize.ToString() + "美食基金！";
		giftHead.Play("New State");//先用这个激活一下
	}
	
	IEnumerator TimeDown()
	{
		// Counts from 9 down to 0 at one second per step, so a round lasts ten seconds. For
		// example, step 9 sets sprite "gy_00119".
		int timeNum = 9;
		while(timeNum >= 0)
		{
			transform.Find("InGame").Find("Time").Find("WatchSprite").Find("Sprite").GetComponent<UISprite>().spriteName = "gy_0011" + timeNum.ToString();
			yield return new WaitForSeconds(1);
			timeNum--;
		}
		// The result backdrop's collider is off from the upload until 1.6 seconds later.
		transform.Find("GameEnd").Find("BGSprite").GetComponent<BoxCollider>().enabled = false;
		UpLoadResualt();
		yield return new WaitForSeconds(1.6f);
		transform.Find("GameEnd").Find("BGSprite").GetComponent<BoxCollider>().enabled = true;
	}
	
	public override void ReturnSuccess (JsonObject data)
	{	
		object rankList = null;
		int prize = 0;
		// The prize is element 1 of the first entry in the "prize" array. If the key is missing,
		// GameOver is never called and the in-game view stays up.
		if (data.TryGetValue ("prize", out rankList)) 
		{
			JsonArray getList = (JsonArray)rankList;
			JsonArray one = (JsonArray)((List<object>)getList)[0];
			prize = System.Convert.ToInt32(((List<object>)one)[1]);
			GameOver(prize);
		}		
	}
	
	public override void ReturnFail ()
	{
		MessageBox.singleton.Show(EMessageBox.DialogBox,0,"网络错误！");
	}
}
