/*
 * Drives the banquet (party) screen. It reads per-party data from
 * PartyDataFromServer.singleton.partyDir and shows each of the five party slots in one of four
 * looks. While a party is running or cooling down, it runs a countdown coroutine. The player picks
 * a slot, an address and invited friends, and BeginParty sends them to "fs.handler.holdBanquet".
 * The local state field acts as a send lock that is released in ReturnSuccess or ReturnFail.
 * Separately, QucikFinish and WillFinishConfirm pay to end a running party early through
 * "fs.handler.banquetFast", and the reply for that goes to PartyWillFinish.singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class PartyManager : INetWork
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches through it.
	/// </summary>
	public static PartyManager singleton;
	/// <summary>
	/// Sprite names for currency icons, chosen by GetMoneySpriteName and by the quick-finish and
	/// running-party displays.
	/// </summary>
	private const string moneyGold = "ggzy_00011";
	private const string moneyRMB = "ggzy_00013";
	private const string moneyMeiShiJiJin = "ggzy_00019";
	private const string moneyStone = "tb_0006";
	private const string moneyWood = "tb_0007";
	private const string placeBeiJing = "gy_diming01";
	
	/// <summary>
	/// Weather sprite names, picked by GetWeatherSpriteName for the server weather codes 0 through
	/// 4.
	/// </summary>
	private const string tianqi_qingtian = "Qingtian";
	private const string tianqi_yintian = "Yintian";
	private const string tianqi_yutian = "Yutian";
	private const string tianqi_xuetian = "Xuetian";
	private const string tianqi_fengtian = "Dafeng";
	
	/// <summary>
	/// Banner sprites for party slots 1 to 5, in slot order; party_sprites holds them so that slot
	/// N reads index N-1.
	/// </summary>
	private const string party1_sprite = "jy_007";
	private const string party2_sprite = "jy_008";
	private const string party3_sprite = "jy_009";
	private const string party4_sprite = "jy_010";
	private const string party5_sprite = "jy_011";
	
	/// <summary>
	/// Button sprites swapped onto the CanDo button in LoadParty: the first for a slot that can
	/// open, the second for a Limited one.
	/// </summary>
	private const string anniu_canopen = "an_0004";
	private const string anniu_cannotopen = "an_0007";
	
	/// <summary>
	/// Invited friend ids, stored as both key and value, so a friend can't be added twice; it
	/// survives between openings of the interface and is pruned in OpenPartyInterface.
	/// </summary>
	private Dictionary<int,int> selectedFriend;
	/// <summary>
	/// Address id sent as restID; it also indexes banquetSkys as id-1, so ids are 1-based and the
	/// default 1 reads the first weather entry.
	/// </summary>
	private int addressIdToServer = 1;
	/// <summary>
	/// Chosen party slot number 1 to 5, cast to PartyType for lookups; -1 means none chosen yet,
	/// and SelectFriend and BeginParty refuse to act then.
	/// </summary>
	private int selectedPartyIndex = -1;
	
	/// <summary>
	/// Slot number of the party chosen for quick finish; while it is -1, WillFinishConfirm closes
	/// its window without sending.
	/// </summary>
	private int willFinishId = -1;
	/// <summary>
	/// Cleared when a quick-finish request is sent so a second confirm doesn't send again;
	/// WillFinishCancle and ClosePrizeWindow set it back to true.
	/// </summary>
	public bool willFinishFlag = true;
	/// <summary>
	/// Static, so it is shared by all instances; ClosePartyTipWindow and EnterPartyFromTips set it
	/// back to true once the invite prompt is dealt with.
	/// </summary>
	public static bool tipWindowCanPop = true;
	
    private string[] party_sprites;
	private void Awake(){
        // Starts unlocked; BeginParty sets Openning while a holdBanquet request is pending.
        state = PartyState.CanOpen;
        party_sprites = new string[5] { party1_sprite, party2_sprite, party3_sprite, party4_sprite, party5_sprite };
		singleton = this;
		selectedFriend = new Dictionary<int, int>();
	}
	
	
	/// <summary>
	/// 界面打开时，让所有东西都不显示，由数据来判断应该显示哪个界面
	/// </summary>
	private void Init(){
		// Each child of Item is a party slot; within it, every child before the one named BGSprite
		// is hidden and the scan of that slot stops there. Children after BGSprite keep whatever
		// state they had, and LoadParty then switches on only the parts the slot's state needs.
		Transform item = this.transform.Find("Item");
        Transform child = null;
		for(int i=0;i<item.childCount;i++){
			for(int j=0;j<item.GetChild(i).childCount;j++){
				child = item.GetChild(i).GetChild(j);
				if(child.name == "BGSprite"){
					break;
				}
                else
                {
                    child.gameObject.SetActive(false);
                }
			}
		}
	}

    public PartyState state;
    /// <summary>
    /// Each time the panel is shown, slots are hidden and then rebuilt from the current server
    /// data. This starts a fresh countdown for every running or cooling slot.
    /// </summary>
    void OnEnable()
    {
        Init();
        // Walks the enum from Party1 through Party5 inclusive, relying on those values being
        // consecutive.
        for (PartyType i = PartyType.Party1; i < PartyType.Party5 + 1; i = i + 1)
            LoadParty(i);
    }
	
	/// <summary>
	/// 开始宴会的倒计时
	/// </summary>
	private IEnumerator CDTimego(GameObject cdObject,int remain,int total,PartyType type,PartyState nowState){
		// Shared countdown for a running party (Openning) or a cooling one (CD). It stays alive
		// while the server copy of that party keeps the state it started with, so a state change
		// from elsewhere ends it on the next tick. The slider starts at the elapsed fraction:
		// remain 30 of total 120 gives 0.75, then it gains 1/120 per second.
		Party party = PartyDataFromServer.singleton.partyDir[type];
		// Captured once, so the prize label scales from this starting cost rather than re-reading
		// the party each tick.
		int finishCount = party.willFinishCount;
		float present = 1 - (remain/(float)total);
		float addPreSecond = 1/(float)total;
		
		UISlider slider = cdObject.GetComponent<UISlider>();
		UILabel label = cdObject.transform.Find("Label").GetComponent<UILabel>();
		UILabel prizeLabel = null;
		// Only the running view has a Label_Prize next to the CD object; in the CD state
		// prizeLabel stays null and is never touched.
		if(nowState == PartyState.Openning){
			prizeLabel = cdObject.transform.parent.Find("Label_Prize").GetComponent<UILabel>();
		}
		
		slider.value = present;

        int hour = 0;
        int minite = 0;
        int seconds = 0;
		while(PartyDataFromServer.singleton.partyDir[type].state == nowState){
			slider.value += addPreSecond;
            // Time is shown unpadded: remain 3725 gives 1 hour, 2 minutes and 5 seconds, displayed
            // as 1:2:5.
            hour = remain / 3600;
            minite = (remain % 3600)/60;
            seconds = remain % 60;
			label.text = "剩余时间" + hour.ToString() + ":" + minite.ToString()  + ":" + seconds.ToString();
			if(nowState == PartyState.Openning){
				// The quick-finish price falls in step with remaining time and is truncated:
				// remain 60 of 120 with finishCount 50 gives 25. QucikFinish later reads this
				// label as the price.
				prizeLabel.text = ((int)((remain/(float)total)*finishCount)).ToString();
			}
			yield return new WaitForSeconds(1f);
			// Stops at zero and keeps the display there until the server state moves on.
			if(remain>0){
				remain--;
			}
		}
	}
	
	/// <summary>
	/// 加载举行宴会
	/// </summary>
	/// <param name="type"></param>
	public void LoadParty(PartyType type){
		Party party = null;
        if (PartyDataFromServer.singleton.partyDir.ContainsKey(type))
        {
            party = PartyDataFromServer.singleton.partyDir[type];
        }
        else
        {
            Debuger.LogError("type is " + type + "  partyDir count is " + PartyDataFromServer.singleton.partyDir.Count);
            return;
        }
        switch (party.state)
        {
            case PartyState.CanOpen:
                {
                    // Slot can open: white background, active CanDo button with the open sprite,
                    // and every other part hidden.
                    Transform partyItem = this.transform.Find("Item/Party" + (int)type);
                    partyItem.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
                    partyItem.Find("CanDo").gameObject.SetActive(true);
                    Transform anniu = partyItem.Find("CanDo/Sprite");
                    anniu.GetComponent<UISprite>().spriteName = anniu_canopen;
                    partyItem.Find("CanDo").GetComponent<UIButton>().normalSprite = anniu_canopen;
                    partyItem.Find("Condation").gameObject.SetActive(false);
                    partyItem.Find("CanNotDo").gameObject.SetActive(false);
                    partyItem.Find("Process").gameObject.SetActive(false);
                    break;
                }
            case PartyState.Limited:
                {
                    // Slot is locked: the Condation panel is shown with CanDo using the
                    // cannot-open sprite, and the background is tinted black.
                    Transform partyItem = this.transform.Find("Item/Party" + (int)type);
                    partyItem.Find("Condation").gameObject.SetActive(true);
                    partyItem.Find("CanDo").gameObject.SetActive(true);
                    Transform anniu = partyItem.Find("CanDo/Sprite");
                    anniu.GetComponent<UISprite>().spriteName = anniu_cannotopen;
                    partyItem.Find("CanDo").GetComponent<UIButton>().normalSprite = anniu_cannotopen;
                    partyItem.Find("CanNotDo").gameObject.SetActive(false);
                    partyItem.Find("Process").gameObject.SetActive(false);
                    partyItem.Find("BGSprite").GetComponent<UISprite>().color = Color.black;
                    break;
                }
            case PartyState.Openning:
                {
                    // Slot is running: Process shows the quick-finish button with its full price,
                    // which the countdown then lowers.
                    Transform partyItem = this.transform.Find("Item/Party" + (int)type);
                    partyItem.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
                    Transform process = partyItem.Find("Process");
                    process.Find("Button_Clean/Label_Prize").GetComponent<UILabel>().text = party.willFinishCount.ToString();
                    string finishType = string.Empty;
                    // Only Gold and RMB finish costs get an icon; any other type leaves the sprite
                    // name empty and logs a config error.
                    if (party.willFinishType == EMoney.Gold)
                    {
                        finishType = moneyGold;
                    }
                    else if (party.willFinishType == EMoney.RMB)
                    {
                        finishType = moneyRMB;
                    }
                    if (finishType == string.Empty)
                    {
                        Debuger.LogError("config file has a error at the Party,party type is " + (int)type);
                    }
                    process.Find("Button_Clean/Sprite").GetComponent<UISprite>().spriteName = finishType;
                    GameObject cd = process.Find("Button_Clean/CD").gameObject;
                    int time = party.time;
                    // A non-positive time starts no countdown, so the CD bar and label keep
                    // whatever they last showed.
                    if (time > 0)
                    {
                        // CountCDTime turns the server time into seconds left. The value is
                        // clamped to 0..partyTime so the slider fraction stays within 0..1.
                        int remain = TimeManager.singlenton.CountCDTime(time);
                        if (remain > party.partyTime)
                        {
                            remain = party.partyTime;
                        }
                        if (remain < 0)
                        {
                            remain = 0;
                            Debuger.LogError("the party is end,but server send to client,the time must be 0,party type is " + type);
                        }
                        StartCoroutine(CDTimego(cd, remain, party.partyTime, type, party.state));
                    }
                    process.gameObject.SetActive(true);
                    partyItem.Find("Condation").gameObject.SetActive(false);
                    partyItem.Find("CanDo").gameObject.SetActive(false);
                    partyItem.Find("CanNotDo").gameObject.SetActive(false);
                    break;
                }
            case PartyState.CD:
                {
                    // Slot is cooling down: the same countdown runs inside CanNotDo, measured
                    // against partyCDTime.
                    Transform partyItem = this.transform.Find("Item/Party" + (int)type);
                    partyItem.Find("BGSprite").GetComponent<UISprite>().color = Color.white;
                    Transform canNotDo = partyItem.Find("CanNotDo");
                    GameObject cd = canNotDo.Find("Button_Clean/CD").gameObject;
                    int time = party.time;
                    if (time > 0)
                    {
                        // Clamped to 0..partyCDTime for the same reason as in the running case.
                        int remain = TimeManager.singlenton.CountCDTime(time);
                        if (remain > party.partyCDTime)
                        {
                            remain = party.partyCDTime;
                        }
                        if (remain < 0)
                        {
                            remain = 0;
                            Debuger.LogError("the party cd time haven ended,but server send to client,the time must be 0,party type is " + type);
                        }
                        StartCoroutine(CDTimego(cd, remain, party.partyCDTime, type, party.state));
                    }
                    canNotDo.gameObject.SetActive(true);
                    partyItem.Find("Condation").gameObject.SetActive(false);
                    partyItem.Find("CanDo").gameObject.SetActive(false);
                    partyItem.Find("Process").gameObject.SetActive(false);
                    break;
                }
        }
	}
	
	/// <summary>
	/// 选择地点的GridData
	/// </summary>
	public void OnPlaceClick(){
		// Rebuilds the Places grid from every configured address and then shows Places.
		// GameObject.Destroy only takes effect at the end of the frame, so childCount stays fixed
		// while the old items are destroyed in this loop.
		Transform grid = this.transform.Find("Places/Scroll View/Grid");
		for(int i=0;i<grid.childCount;i++){
			GameObject.Destroy(grid.GetChild(i).gameObject);
		}
		
		GameObject item = (GameObject)Resources.Load("Party/ItemPlace");
		Dictionary<int,AddressData> dir = AddressDataManager.GetSingleton().GetAllAddress();
		if(dir == null)
		{
			Debuger.LogError("Address list is null");
			return ;
		}
		foreach(KeyValuePair<int,AddressData> data in dir){
			string name = data.Value.Icon;
			string icon = name;
			int id = -1;
			id = data.Value.ID;
			// Each item is named by its address id so SelectPlace can read the id back from the
			// clicked object.
			GameObject nGO = (GameObject)GameObject.Instantiate(item);
			nGO.transform.parent = grid;
			UISprite sprite = nGO.transform.Find("PlaceSprite").GetComponent<UISprite>();
			sprite.spriteName = icon;
            sprite.MakePixelPerfect();
			nGO.transform.localPosition = new Vector3(0f,0f,0f);
			nGO.transform.localScale = new Vector3(1f,1f,1f);
			nGO.name = id.ToString();
			
			// NGUI calls SelectPlace by name, and the item itself is passed as its one parameter.
			EventDelegate eventClick = new EventDelegate(this, "SelectPlace");
			eventClick.parameters[0] = new EventDelegate.Parameter(nGO);
			nGO.GetComponent<UIButton>().onClick.Add(eventClick);
			

            // Weather comes from the server array indexed by address id minus one; an id of 0 or
            // one past the array's end would fall outside it.
            int tianqi = PartyDataFromServer.singleton.friendInfo.banquetSkys[id - 1];
            Debuger.LogError("addresId" + id + "  tianqi" + tianqi);
            icon = string.Empty;
            icon = GetWeatherSpriteName(tianqi);
            UISprite tianqiSprite = nGO.transform.Find("Sprite/Sprite").GetComponent<UISprite>();
            tianqiSprite.spriteName = icon;
            tianqiSprite.MakePixelPerfect();
		}
		// Asks UIGrid to lay out the new items on its next update.
		grid.GetComponent<UIGrid>().repositionNow = true;
		this.transform.Find("Places").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 选择地点时数据
	/// </summary>
	/// <param name="obj"></param>
	public void SelectPlace(GameObject obj){
		// Copies the clicked item's place and weather sprites into the AddressSelect preview. Only
		// the item name, parsed as an int, sets the id that BeginParty sends.
		UISprite sprite = this.transform.Find("ErJiJieMian/AddressSelect/ItemPlace/PlaceSprite").GetComponent<UISprite>();
        sprite.spriteName = obj.transform.Find("PlaceSprite").GetComponent<UISprite>().spriteName;
        sprite.MakePixelPerfect();
        UISprite tianqi = this.transform.Find("ErJiJieMian/AddressSelect/ItemPlace/Sprite/Sprite").GetComponent<UISprite>();
        tianqi.spriteName = obj.transform.Find("Sprite/Sprite").GetComponent<UISprite>().spriteName;
        tianqi.MakePixelPerfect();
        addressIdToServer = Convert.ToInt32(obj.name);
	}
	
	/// <summary>
	/// 打开更换好友列表
	/// </summary>
	public void OpenFriendList(){
        // Toggles the RightInfo panel and plays the parent's TweenPosition forward when opening or
        // in reverse when closing. The visibility test is activeInHierarchy, so a panel whose
        // parent is hidden counts as closed.
        GameObject friendList = this.transform.Find("RightInfo").gameObject;
        if (friendList.activeInHierarchy)
        {
            friendList.SetActive(false);
            this.transform.parent.GetComponent<TweenPosition>().PlayReverse();
        }
        else 
        {
            this.transform.parent.GetComponent<TweenPosition>().PlayForward();
            friendList.SetActive(true);
        }
	}
	
	/// <summary>
	/// Public hook so other code can rebuild the invite list when the friend set changes.
	/// </summary>
	public void WhenFriendListChange(){
		FillFriendGridData();
	}
	
	/// <summary>
	/// 填充好友列表的GridData
	/// </summary>
	private void FillFriendGridData(){
		// Rebuilds the invite list, sorted by friend level, and restores the selected marks from
		// selectedFriend.
		Transform grid = this.transform.Find("ErJiJieMian/FriendList/Scroll View/Grid");
		for(int i=0;i<grid.childCount;i++){
			GameObject.Destroy(grid.GetChild(i).gameObject);
		}
		
		GameObject item = (GameObject)Resources.Load("Party/FriendItem");
		
		List<int> idList = new List<int>();
		List<int> levelList = new List<int>();

        // Ids and levels are collected into two parallel lists that must stay aligned, which is
        // why each swap below moves both.
        foreach (KeyValuePair<int, raltavioGameObjectFriend> kv in raltavioGameGlobal.Singleton.Friends)
        {
            levelList.Add(kv.Value.FLevelNum);
            idList.Add(kv.Key);  
        }		
		//friendLevel 从大到小排序
		for(int i=0;i<levelList.Count;i++){
			for(int j=0;j<levelList.Count;j++){
				// Every pair (i, j) is compared and swapped when j's level is lower. When the
				// loops finish, higher levels come first, and friends with equal levels keep no
				// set order.
				if(levelList[j]<levelList[i]){
					int temp = levelList[j];
					levelList[j] = levelList[i];
					levelList[i] = temp;
					int temp1 = idList[j];
					idList[j] = idList[i];
					idList[i] = temp1;
				}
			}
		}

		for(int i=0;i<idList.Count;i++){
			GameObject nGO = (GameObject)GameObject.Instantiate(item);
			nGO.transform.parent = grid;
			
			// Name, role id and star count come from SystemDataManager.m_Friendlist, keyed by the
			// same ids as raltavioGameGlobal.Friends. The head icon comes from Friends, looked up
			// by the role id.
			string name = SystemDataManager.m_Friendlist[idList[i]].GetStrInfo(EFriend.roleName);
			int id = SystemDataManager.m_Friendlist[idList[i]].GetIntInfo(EFriend.roleID);
            raltavioGameObjectFriend temp = null;
            if (raltavioGameGlobal.Singleton.Friends.TryGetValue(id, out temp))
            {
                string headIcon = string.Empty;
                headIcon = PlayerHead.GetSlt().GetFHead(temp.FHeadID);
                nGO.transform.Find("TouXiang").GetComponent<UISprite>().spriteName = headIcon;
            }
            else 
            {
                Debuger.LogError("好友列表中没有这个好友，id is " + id);
                // A fixed head sprite is used when the role id isn't a key in Friends.
                nGO.transform.Find("TouXiang").GetComponent<UISprite>().spriteName = "tx-001";
            }
			nGO.transform.Find("FriendName").GetComponent<UILabel>().text= name;
			nGO.transform.Find("WhosRestaurant").GetComponent<UILabel>().text = name + "的餐厅";
			int starNum = SystemDataManager.m_Friendlist[idList[i]].GetIntInfo(EFriend.levelNum);
			Transform starLevel = nGO.transform.Find("StarLevel");
			// Star sprites are named Sprite0 up to Sprite(n-1): a level of 3 turns on Sprite0,
			// Sprite1 and Sprite2.
			for(int j=0;j<starNum;j++){
				starLevel.Find("Sprite"+j).gameObject.SetActive(true);
			}
			
			nGO.transform.localPosition = new Vector3(0f,0f,0f);
			nGO.transform.localScale = new Vector3(1f,1f,1f);
			
			// As with places, the item name carries the friend id for SelectFriend.
			nGO.name = id.ToString();
			
			EventDelegate eventClick = new EventDelegate(this, "SelectFriend");
			eventClick.parameters[0] = new EventDelegate.Parameter(nGO);
			nGO.transform.Find("Select").GetComponent<UIButton>().onClick.Add(eventClick);
			
			// Items are created with the unselected look, so only friends already invited need
			// their marks flipped.
			if(selectedFriend.ContainsKey(id)){
				nGO.transform.Find("Select/Selected").gameObject.SetActive(true);
				nGO.transform.Find("Select/YetNot").gameObject.SetActive(false);
			}
		}
		grid.GetComponent<UIGrid>().repositionNow = true;
		
		Transform scrollView = this.transform.Find("ErJiJieMian/FriendList/Scroll View");
		if(scrollView == null)
		{
			Debuger.LogError("can't find ErJiJieMian/FriendList/Scroll View");
			return ;
		}
		// Returns the list to its start after the contents change.
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// 选择一个好友时的数据操作
	/// </summary>
	/// <param name="friendItem"></param>
	public void SelectFriend(GameObject friendItem)
	{
		// The cap depends on the chosen party, so nothing can be toggled until one is picked.
		if(selectedPartyIndex==-1){
			string message = "请先选择一个要举行的宴会！";
			OpenTipWindow(message);
			return;
		}
		GameObject selected = friendItem.transform.Find("Select/Selected").gameObject;
		GameObject yetNot = friendItem.transform.Find("Select/YetNot").gameObject;
		int id = Convert.ToInt32(friendItem.name);
        int vipLevel = raltavioGameGlobal.Singleton.Player.VipLevel;
        // Cap is the party's friendCount plus the VIP table's ExpBNum for non-zero VIP levels:
        // friendCount 3 and ExpBNum 2 give 5. VIP 0 skips the table lookup.
        int maxFriend = PartyDataFromServer.singleton.partyDir[(PartyType)selectedPartyIndex].friendCount + (vipLevel==0?0:VipLevelDataManager.GetSinglenton().GetData(vipLevel).ExpBNum);
		// Clicking an invited friend removes them. A new friend is added only below the cap, and
		// at the cap a tip is shown with nothing changed.
		if(selectedFriend.ContainsKey(id)){
			selectedFriend.Remove(id);
		}else if(selectedFriend.Count < maxFriend){
			selectedFriend.Add(id, id);
		}
		else{
			string message = "您邀请的好友已经达到上限！";
			OpenTipWindow(message);
			return;
		}
		if(selectedFriend.Count <= maxFriend)
		{
			// The counter and the Selected/YetNot marks are updated only after the dictionary
			// change succeeded. The marks flip based on their current look.
			this.transform.Find("ErJiJieMian/FriendInvite/InviteFriendNum").GetComponent<UILabel>().text = selectedFriend.Count.ToString()+"/"+maxFriend.ToString();
			if(selected.activeSelf)
			{
				selected.SetActive(false);
				yetNot.SetActive(true);	
			}
			else
			{
				selected.SetActive(true);
				yetNot.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// 选择一个宴会时的数据操作
	/// </summary>
	/// <param name="obj"></param>
	public void SelectParty(GameObject obj){
        // The slot number is the last character of the object name, so this works only for
        // single-digit slot names such as Party3.
        PartyType type = (PartyType)Convert.ToInt32(obj.name.Substring(obj.name.Length - 1, 1));
        // Only slots in CanOpen can be chosen; Limited, running and cooling slots show a tip
        // instead.
        if (PartyDataFromServer.singleton.partyDir[type].state != PartyState.CanOpen)
        {
            string message = "现在还不能开始这个宴会哦！";
            OpenTipWindow(message);
            return;
        }
        int tempIndex = Convert.ToInt32(obj.name.Substring(obj.name.Length - 1, 1));
		// Hides the highlight on the previously chosen slot before marking the new one.
		if(selectedPartyIndex != -1){
			this.transform.Find("Item/Party"+selectedPartyIndex+"/BGSprite/Sprite").gameObject.SetActive(false);
		}
		selectedPartyIndex = tempIndex;
        obj.transform.Find("BGSprite/Sprite").gameObject.SetActive(true);
        int vipLevel = raltavioGameGlobal.Singleton.Player.VipLevel;
        // The same cap as SelectFriend and OpenPartyInterface, the VIP bonus included.
        int maxFriendCount = PartyDataFromServer.singleton.partyDir[(PartyType)selectedPartyIndex].friendCount + (vipLevel==0?0:VipLevelDataManager.GetSinglenton().GetData(vipLevel).ExpBNum);
        // Switching to a party with a smaller cap drops the whole invite set rather than trimming
        // it.
        if (selectedFriend.Count > maxFriendCount)  //防止出现可以选择的好友不够数量的清空
        {
            selectedFriend.Clear();
        }
		// OpenPartyInterface parses the same slot number again and sets selectedPartyIndex itself.
		OpenPartyInterface(obj);
	}
	
	/// <summary>
	/// Checks the chosen party, at least one invitee and enough Gold or RMB for startCost, then
	/// sends the request. The price is read from PartyDataFromServer, while OpenPartyInterface
	/// displays it from PartyDataManager.
	/// </summary>
	public void BeginParty()
	{
        if (selectedPartyIndex == -1)
        {
            string message = "请先选择一个要举办的宴会。";
            OpenTipWindow(message);
            return;
        }
		// When state isn't CanOpen, a request is still pending; this logs and returns without
		// touching the panel.
		if(state == PartyState.CanOpen)
        {
            if (selectedFriend.Count == 0)
            {
                string message = "请至少邀请一个好友参加宴会。";
                OpenTipWindow(message);
                return;
            }
            int playerGold = raltavioGameGlobal.Singleton.Player.RoleGold;
            int playerRMB = raltavioGameGlobal.Singleton.Player.RoleRMB;
            Party tempParty = null;
            if (!PartyDataFromServer.singleton.partyDir.TryGetValue((PartyType)selectedPartyIndex, out tempParty))
            {
                Debuger.LogError("PartyDataFromServer.singleton.partyDir have no the party id is " + selectedPartyIndex);
                return;
            }
            if (tempParty.startCostType == EMoney.Gold)
            {
                if (tempParty.startCost > playerGold)
                {
                    string message = "金币不足！";
                    OpenTipWindow(message);
                    return;
                }
            }
            else if (tempParty.startCostType == EMoney.RMB)
            {
                if (tempParty.startCost > playerRMB)
                {
                    string message = "舌尖币不足！";
                    OpenTipWindow(message);
                    return;
                } 
            }
            else
            {
                // Start costs in any currency other than Gold or RMB stop here with a log.
                Debuger.LogError("这个宴会开启的花费不是金币和舌尖币，而是" + tempParty.startCostType +" ,暂时还没有处理这种货币的代码" );
                return;
            }
			// The lock is set before sending. ReturnSuccess and ReturnFail set it back to CanOpen,
			// and OpenPartyInterface refuses to open while it is set.
			state = PartyState.Openning;
			string friendIdList = string.Empty;
			// Friend ids are joined with '@' and the trailing separator is cut off: ids 3 and 7
			// give "3@7".
			foreach(KeyValuePair<int,int> kv in selectedFriend){
				friendIdList += kv.Key.ToString();
                friendIdList += '@';
			}

            int index = friendIdList.LastIndexOf("@");
            if (index != -1)
            {
                friendIdList = friendIdList.Substring(0, index);
            }
			Debuger.Log("BeiginParty:: selectedPartyIndex="+selectedPartyIndex+"   friendList= "+friendIdList+"  placeWeather="+addressIdToServer);
			
			SimpleJson.JsonObject jsonData = new SimpleJson.JsonObject();
			
			jsonData.Add("banquetID",selectedPartyIndex);
			jsonData.Add("friendStr",friendIdList);
			jsonData.Add("restID",addressIdToServer);

            // This object is passed as the INetWork receiver, so the server reply lands in
            // ReturnSuccess or ReturnFail.
            GameManager.singleton.UploadData("fs.handler.holdBanquet", jsonData, this);
		}
		else{
			Debuger.LogError("the party is opening");
			return ;
		}
		
		// After sending, the ErJiJieMian panel goes through the same UISkip call that
		// ClosePartyInterface uses.
		GUIManager.singleton.UISkip(this.transform.Find("ErJiJieMian").gameObject, true, true, true, null, null);
	}
	
	/// <summary>
	/// 显示信息提示窗口
	/// </summary>
	/// <param name="str"></param>
	public void OpenTipWindow(string str){
		// Sets the message, then passes TipWindow to UISkip; CloseTipWindow makes the identical
		// call, so the same arguments serve for both showing and hiding.
		GameObject tipWindow = this.transform.Find("TipWindow").gameObject;
		tipWindow.transform.Find("Tips").GetComponent<UILabel>().text = str;
		
		GUIManager.singleton.UISkip(tipWindow,true,true,true,null,null);
	}
	
	public void CloseTipWindow(){
		GameObject tipWindow = this.transform.Find("TipWindow").gameObject;
		
		GUIManager.singleton.UISkip(tipWindow,true,true,true,null,null);
	}
	
	
	/// <summary>
	/// Fills the StartPartyTips popup with the party name and a sentence built from the party and
	/// address names. ReturnSuccess calls it.
	/// </summary>
	public void OpenStartPartyTips(string name,string addressName){
		Transform tips = this.transform.Find("StartPartyTips");
		UILabel nameLable = tips.Find("Name").GetComponent<UILabel>();
		UILabel discribeLable = tips.Find("Discribe").GetComponent<UILabel>();
		
		nameLable.text = name;
		string discribe = name + "宴会将在" + addressName + "隆重举行，请为您的好友准备丰盛的食物吧！";
		discribeLable.text = discribe;
		
		GUIManager.singleton.UISkip(tips.gameObject,true,true,true,null,null);
	}
	
	public void CloseStartPartyTips(){
		GameObject tips = this.transform.Find("StartPartyTips").gameObject;
		GUIManager.singleton.UISkip(tips,true,true,true,null,null);
	}
	
	/// <summary>
	/// Price shown in the quick-finish window. It is set only when the running slot's Label_Prize
	/// had text, and WillFinishConfirm compares the balance against it.
	/// </summary>
	private int currentQuickCount = 0;
	/// <summary>
	/// 打开快速开启界面
	/// </summary>
	public void QucikFinish(GameObject obj){
		// Takes the slot number from the last character of the clicked slot's name, as SelectParty
		// does, and remembers it for WillFinishConfirm.
		int index = Convert.ToInt32(obj.name.Substring(obj.name.Length-1,1));
		willFinishId = index;
		PartyType type = (PartyType)index;
		// Reads the price that the countdown keeps lowering, so the player pays for the time that
		// is left, not the full willFinishCount.
		string countLabel = obj.transform.Find("Process/Button_Clean/Label_Prize").GetComponent<UILabel>().text;
		int count = 0;
		if(countLabel == string.Empty){
			count = PartyDataFromServer.singleton.partyDir[type].willFinishCount;
			Debuger.LogError("BUG, UIlabel's text is null");
		}else{
			count = Convert.ToInt32(countLabel);
            currentQuickCount = count;
		}
		string moneySpriteName = string.Empty;
		// Chooses both the icon and moneyType; for any other currency both are left unchanged and
		// only an error is logged.
		if(PartyDataFromServer.singleton.partyDir[type].willFinishType == EMoney.Gold){
            moneySpriteName = moneyGold;
            moneyType = EMoney.Gold;
		}else if(PartyDataFromServer.singleton.partyDir[type].willFinishType == EMoney.RMB){
            moneySpriteName = moneyRMB;
            moneyType = EMoney.RMB;
		}
		else{
			Debuger.LogError("BUG，快速开启将会消耗第三种货币，还没有处理这种货币的代码！");
		}
		this.transform.Find("WillFinishTip/Count").GetComponent<UILabel>().text = count.ToString();
		this.transform.Find("WillFinishTip/MoneySprite").GetComponent<UISprite>().spriteName = moneySpriteName;
		
		GUIManager.singleton.UISkip(this.transform.Find("WillFinishTip").gameObject,true,true,true,null,null);
	}
    private EMoney moneyType;
	/// <summary>
	/// Checks the balance in the currency chosen by QucikFinish: RMB, otherwise Gold. It sends at
	/// most one banquetFast request until willFinishFlag is reset, and the window is closed through
	/// UISkip on every path except the low-balance one.
	/// </summary>
	public void WillFinishConfirm(){
        int playerMon = 0;
        if (moneyType == EMoney.RMB)
        {
           playerMon = raltavioGameGlobal.Singleton.Player.RoleRMB;
        }
        else
        {
            playerMon = raltavioGameGlobal.Singleton.Player.RoleGold;
        }
		//花销不足
        if (playerMon < currentQuickCount)
        {
			MessageBox.singleton.Show(EMessageBox.DialogBox,0,"余额不足！",null,null);
			return ;
		}
		if(willFinishFlag){
			willFinishFlag = false;
			
			if(willFinishId == -1){
				GUIManager.singleton.UISkip(this.transform.Find("WillFinishTip").gameObject,true,true,true,null,null);
				return ;
			}
			
			SimpleJson.JsonObject jsonData = new SimpleJson.JsonObject();
			jsonData.Add("banquetID",willFinishId);
            // The reply goes to PartyWillFinish.singleton, not to this object, so ReturnSuccess
            // here only ever handles holdBanquet.
            GameManager.singleton.UploadData("fs.handler.banquetFast", jsonData, PartyWillFinish.singleton);
		}
		
		GUIManager.singleton.UISkip(this.transform.Find("WillFinishTip").gameObject,true,true,true,null,null);
	}
	
	/// <summary>
	/// 取消花钱快速开启
	/// </summary>
	/// <param name="obj"></param>
	public void WillFinishCancle(GameObject obj){
		// Re-arms quick finish and passes the given window to UISkip.
		willFinishFlag = true;
		GUIManager.singleton.UISkip(obj,true,true,true,null,null);
	}
	
	/// <summary>
	/// 通过接收到的宴会邀请，把人送进餐厅后，前端的逻辑。关掉宴会提示窗
	/// </summary>
	public void ClosePartyTipWindow(){
		// The invite trigger is looked up by a global scene path, not under this panel.
		GameObject triggle = GameObject.Find("PartyInvite/PartyTriggle");
		GUIManager.singleton.UISkip(triggle, true, true, true, null, null);
		
		tipWindowCanPop = true;//设置为可以弹出宴会提示窗了
	}
	
	/// <summary>
	/// 通过宴会提示窗，进入餐厅：1、选中宴会按钮，2、打开宴会界面
	/// </summary>
	public void EnterPartyFromTips(){
		// Returns to the main UI, then turns on Tab 3 of Operation with the other three tabs off
		// before showing Operation.
		GUIManager.singleton.GoBackToMainUI();
		GameObject operation = GameObject.Find("UISystem").transform.Find("Operation").gameObject;
		operation.transform.Find("Tabs/Tab 1").GetComponent<UIToggle>().value = false;
		operation.transform.Find("Tabs/Tab 2").GetComponent<UIToggle>().value = false;
		operation.transform.Find("Tabs/Tab 4").GetComponent<UIToggle>().value = false;
		operation.transform.Find("Tabs/Tab 3").GetComponent<UIToggle>().value = true;
		GUIManager.singleton.UISkip(operation, true, true, true, null, null);
		
		tipWindowCanPop = true;//设置为可以弹出宴会提示窗了
	}

    /// <summary>
    /// 关闭奖物界面
    /// </summary>
    public void ClosePrizeWindow(GameObject obj)
    {
        // Closing the prize window also re-arms quick finish.
        willFinishFlag = true;
        GUIManager.singleton.UISkip(obj, true, true, true, null, null);
    }
	
	/// <summary>
    /// 网络连接成功时，发送数据操作
    /// </summary>
    public override void ReturnSuccess()
    {
        // Releases the send lock first, so later failures below can't leave the interface blocked.
        // Then it shows StartPartyTips using the names of the address and party that were sent.
        state = PartyState.CanOpen;
        AddressData data = AddressDataManager.GetSingleton().GetData(addressIdToServer);
		if(data == null){
			Debuger.LogError("can't get the id place,id is " + addressIdToServer);
			return ;
		}
		string placeName = data.Name;
        PartyType type = (PartyType)selectedPartyIndex;
		string partyName = PartyDataFromServer.singleton.partyDir[type].name;
		OpenStartPartyTips(partyName,placeName);
    }

    /// <summary>
    /// 网络连接失败时，发送数据操作
    /// </summary>
    public override void ReturnFail()
    {
       // Only releases the lock; the selections stay as they were, so the player can press
       // BeginParty again.
       state = PartyState.CanOpen;
    }

    /// <summary>
    /// 关闭派对界面
    /// </summary>
    public void ClosePartyInterface()
    {
        Transform interfaces = this.transform.Find("ErJiJieMian");
        GUIManager.singleton.UISkip(interfaces.gameObject, true, true, true, null, null);
    }
	
	/// <summary>
	/// Opens the party setup panel for the slot named by obj. It refuses while a send is pending or
	/// any party is running, because only one may run at a time. It then prunes invitees who are no
	/// longer friends, shows the party picture, the invite cap, the address list, the current
	/// address with its weather and the start cost, and rebuilds the friend list.
	/// </summary>
	public void OpenPartyInterface(GameObject obj){
		if(state != PartyState.CanOpen){
			string message = "正在等待服务器数据返回！";
			OpenTipWindow(message);
			return;
		}
		
		bool flag = false;
		
		foreach(KeyValuePair<PartyType,Party> kv in PartyDataFromServer.singleton.partyDir){
			if(kv.Value.state == PartyState.Openning){
				flag = true;
			}
		}
		
		if(flag){
			string message = "有一个宴会正在举行，同一时间只能开启一个宴会！";
			OpenTipWindow(message);
			return;
		}
		
		//确保选择的好友来自于现在的好友列表
		List<int> tempList = new List<int>(selectedFriend.Keys);
		for(int i=0;i<tempList.Count;i++)
		{
			int tempId = tempList[i];
			if(!raltavioGameGlobal.Singleton.Friends.ContainsKey(tempId))
			{
				selectedFriend.Remove(tempId);
			}
		}
		
		// Slot number again comes from the last character of the name, and party_sprites needs it
		// to be 1 to 5.
		int index = Convert.ToInt32(obj.name.Substring(obj.name.Length-1,1));
		selectedPartyIndex = index;
		Transform parent = this.transform.Find("ErJiJieMian");
		parent.Find("PartyPic").GetComponent<UISprite>().spriteName = party_sprites[index-1];
        int vipLevel = raltavioGameGlobal.Singleton.Player.VipLevel;
        Debug.LogError(vipLevel);
        int maxFriend = PartyDataFromServer.singleton.partyDir[(PartyType)index].friendCount + (vipLevel==0?0:VipLevelDataManager.GetSinglenton().GetData(vipLevel).ExpBNum);
		// The counter here has spaces around the slash, unlike the one SelectFriend writes.
		parent.Find("FriendInvite/InviteFriendNum").GetComponent<UILabel>().text = selectedFriend.Count.ToString() + " / " + maxFriend.ToString();
		

		// Same per-address item building as OnPlaceClick, but into the panel's own Addresslist
		// grid, and the Places panel isn't shown.
		Transform addressGrid = parent.Find("Addresslist/Scroll View/Grid");
		for(int i=0;i<addressGrid.childCount;i++){
			GameObject.Destroy(addressGrid.GetChild(i).gameObject);
		}
		
		GameObject item = (GameObject)Resources.Load("Party/ItemPlace");
		string icon = string.Empty;
		Dictionary<int,AddressData> dir = AddressDataManager.GetSingleton().GetAllAddress();
		if(dir == null)
		{
			Debuger.LogError("Address list is null");
			return ;
		}
		foreach(KeyValuePair<int,AddressData> data in dir){
			icon = data.Value.Icon;
			int id = -1;
			id = data.Value.ID;
			GameObject nGO = (GameObject)GameObject.Instantiate(item);
			nGO.transform.parent = addressGrid;
			UISprite sprite = nGO.transform.Find("PlaceSprite").GetComponent<UISprite>();
			sprite.spriteName = icon;
            sprite.MakePixelPerfect();
			nGO.transform.localPosition = new Vector3(0f,0f,0f);
			nGO.transform.localScale = new Vector3(1f,1f,1f);
			nGO.name = id.ToString();
			
			EventDelegate eventClick = new EventDelegate(this, "SelectPlace");
			eventClick.parameters[0] = new EventDelegate.Parameter(nGO);
			nGO.GetComponent<UIButton>().onClick.Add(eventClick);
			

			int tianqi = PartyDataFromServer.singleton.friendInfo.banquetSkys[id-1];
			Debuger.Log("addresId"+id+"  tianqi"+tianqi);
			icon = string.Empty;
			icon = GetWeatherSpriteName(tianqi);
			UISprite tianqiSprite = nGO.transform.Find("Sprite/Sprite").GetComponent<UISprite>();
			tianqiSprite.spriteName = icon;
            tianqiSprite.MakePixelPerfect();
		}
		addressGrid.GetComponent<UIGrid>().repositionNow = true;
		
		// Shows the weather for the address remembered from the last SelectPlace, or address 1 at
		// first.
		int newTianqi = PartyDataFromServer.singleton.friendInfo.banquetSkys[addressIdToServer-1];
		icon = GetWeatherSpriteName(newTianqi);
		parent.Find("AddressSelect/ItemPlace/Sprite/Sprite").GetComponent<UISprite>().spriteName = icon;
		
		AddressData tempData = AddressDataManager.GetSingleton().GetData(addressIdToServer);
		if(tempData == null)
		{
			Debuger.LogError("haven't the id address,id is "+addressIdToServer);
			return ;
		}
		UISprite place = parent.Find("AddressSelect/ItemPlace/PlaceSprite").GetComponent<UISprite>();
		place.spriteName = tempData.Icon;
        place.MakePixelPerfect();
        // Cost and currency icon come from the PartyDataManager config entry for this slot.
        parent.Find("PartyCost/CostNum").GetComponent<UILabel>().text = PartyDataManager.GetSingleton().GetData((PartyType)(index)).startCost.ToString();
        parent.Find("PartyCost/MoneyIcon").GetComponent<UISprite>().spriteName = GetMoneySpriteName(PartyDataManager.GetSingleton().GetData((PartyType)(index)).startCostType);
		FillFriendGridData();
        GUIManager.singleton.UISkip(parent.gameObject, true, true, true, null, null);
	}
	
	/// <summary>
	/// Maps five currencies to sprite names. Any other value is logged and gives an empty name,
	/// which leaves the sprite blank.
	/// </summary>
	private string GetMoneySpriteName(EMoney type){
		string sprite = string.Empty;
		if (type == EMoney.Gold){
			sprite = moneyGold;
		}else if (type == EMoney.RMB){
			sprite = moneyRMB;
		}else if (type == EMoney.MeiShiJiJin){
			sprite = moneyMeiShiJiJin;
		}else if (type == EMoney.Wood){
			sprite = moneyWood;
		}else if (type == EMoney.Stone){
			sprite = moneyStone;
		}else{
			Debuger.LogError("还没有处理这种货币的代码，这种货币是" + type);
		}
		
		return sprite;
	}
	
	/// <summary>
	/// Toggles the child named Tips on obj. Because the check is activeInHierarchy, a Tips whose
	/// parent is inactive counts as hidden and gets switched on.
	/// </summary>
	public void ShowTips(GameObject obj){
		Transform tips = obj.transform.Find("Tips");
		if(tips == null){
			Debuger.LogError("can't find Tips from "+obj.name);
			return;
		}
        GameObject tipsObj = tips.gameObject;
		if(tipsObj.activeInHierarchy){
	        tips.gameObject.SetActive(false);
		}else{
	        tips.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Maps weather codes 0 to 4 to sprite names; any other code gives an empty name.
	/// </summary>
	private string GetWeatherSpriteName(int tianqi){
		string WeatherSprite = string.Empty;
		if (tianqi==0){
			WeatherSprite = tianqi_qingtian;
		}else if(tianqi == 1){
			WeatherSprite = tianqi_yintian;
		}else if(tianqi == 2){
			WeatherSprite = tianqi_yutian;
		}else if(tianqi == 3){
			WeatherSprite = tianqi_xuetian;
		}else if(tianqi == 4){
			WeatherSprite = tianqi_fengtian;
		}
		
		return WeatherSprite;
	}
}
