/*
 * Shows the player's in-game mailbox. It builds one list row per mail held in
 * SystemDataManager.m_EmailDic and opens a chosen mail in the Info panel. It sends open, reply,
 * delete, delete-all and claim-attachment requests through GameManager.UploadData, passing itself
 * as the INetWork callback. clickLock keeps one request in flight at a time, and emailAct records
 * which request it was. ReturnSuccess or ReturnFail then reads emailAct to update the UI and clear
 * the lock. Both the row builder and the detail view compare msgType against the EmailType
 * members' integer values. For visit mails, both also use the same visitMailDic entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;

public class Email : INetWork {

	/// <summary>
	/// Records which server request is pending, so ReturnSuccess knows which UI update to run.
	/// Default means none.
	/// </summary>
	private enum EmailClick
	{
		Look,
		Reply,
		deleteOne,
		deleteAll,
		GetGift,
		Default,
	}

	/// <summary>
	/// The member order gives the integer codes matched against EEmail.msgType: normal is 0 and
	/// dftSub is 7. Reordering the members would change which mails match which branch.
	/// </summary>
	private enum EmailType
	{
		normal,
		employeeFriendToMe,//员工送信给我
		employeeFriendToFriend,//员工同时发给我和好友
		addFriend,//好友加我为好友
		closeMail,//系统好友（问候，问询）
		visitMail,//访问类邮件
		qqMember,//QQ会员赠送提示
		dftSub,
	}

	public GameObject emailGuid;
	private GameObject currentEmail;
	private GameObject newTip;
	private List<EmailNetData> sortEamilList;
	/// <summary>
	/// Maps a visit mail's MailID to a random VisitPrizeManager key from 1 to 6. An entry is
	/// created once and kept across list reloads, so the mail's title and body stay the same each
	/// time it is shown. It is removed only when that single mail is deleted.
	/// </summary>
	private Dictionary<int, int> visitMailDic;
	/// <summary>
	/// Set before a server request and cleared on success or failure, when the list is rebuilt, or
	/// on a timer. While it is set, other clicks are ignored, so emailAct cannot be overwritten
	/// mid-request.
	/// </summary>
	private bool clickLock = false;
	private EmailClick emailAct = EmailClick.Default;

	void Awake(){
		// Caches the unread-count badge on the tab. LoadEmailList and OpenMailSuccess both write
		// its number.
		this.newTip = this.transform.Find ("Tab_Email").Find ("New").gameObject;

		GameObject AllDelete = this.transform.Find ("SureDeleteAll/Sure").gameObject;
		UIEventListener.Get(AllDelete).onClick = DeleteAllMail;
		GameObject OneDelete = this.transform.Find ("SureDeleteOne/Sure").gameObject;
		UIEventListener.Get(OneDelete).onClick = DeleteCurrent;
		GameObject Add = this.transform.Find ("Info/Button_Add").gameObject;
		UIEventListener.Get(Add).onClick = AddFriend;
	}

	/// <summary>
	/// Each time the panel opens, it hides any mail left open and rebuilds the list from the
	/// current mail dictionary.
	/// </summary>
	void OnEnable(){
		if (this.transform.Find ("Info").gameObject.activeSelf) {
			this.transform.Find ("Info").gameObject.SetActive(false);
		}
		StartCoroutine (LoadEmailList ());
	}

	/// <summary>
	/// Runs to completion on the first frame, since its only yield is at the end.
	/// </summary>
	IEnumerator LoadEmailList(){
		foreach (Transform child in this.emailGuid.transform) {
			// Destroy only takes effect at the end of the frame, so old rows are hidden first to
			// keep them off screen while the new rows are added.
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}

		this.SortEmail ();

		int count = 0;
		for (int i=0; i<this.sortEamilList.Count; i++) {
			GameObject email = GameObject.Instantiate(Resources.Load("UI/Email/EmailItem")) as GameObject;
			email.transform.parent = this.emailGuid.transform;
			email.transform.localPosition = Vector3.zero;
			email.transform.localScale = Vector3.one;
			//设置邮件发件人信息
			email.transform.Find("From").GetComponent<UILabel>().text = "来自：" + this.sortEamilList[i].GetStrInfo(EEmail.RoleName);
			//判断是否为系统拜访邮件 如果是 显示拜访名称
			if(this.sortEamilList[i].GetIntInfo(EEmail.msgType) == EmailType.visitMail.GetHashCode()){
				int mailTypeID = this.visitMailDic[this.sortEamilList[i].GetIntInfo(EEmail.MailID)];
				VisitPrizeData mailData  = VisitPrizeManager.GetSingleton().GetDataByKey(mailTypeID);
				email.transform.Find("From").GetComponent<UILabel>().text = mailData.MailName;
			}
			else if(this.sortEamilList[i].GetIntInfo(EEmail.msgType) == EmailType.closeMail.GetHashCode() 
			        || this.sortEamilList[i].GetIntInfo(EEmail.msgType) == EmailType.dftSub.GetHashCode()
			        || this.sortEamilList[i].GetIntInfo(EEmail.msgType) == EmailType.qqMember.GetHashCode()){
				email.transform.Find("From").GetComponent<UILabel>().text = "来自：" + "舌尖管理委员会";
			}
			
			// The row is named after its MailID. The click, delete, reply and claim handlers all
			// parse this name back into the dictionary key.
			email.name = this.sortEamilList[i].GetIntInfo(EEmail.MailID).ToString();
			// Islook 0 counts as unread and adds to the badge count. Any other value shows the row
			// as read.
			if(this.sortEamilList[i].GetIntInfo(EEmail.Islook) !=0){
				email.transform.Find("Old").gameObject.SetActive(true);
			}
			else{
				email.transform.Find("New").gameObject.SetActive(true);
				count++;
			}
			// The click handler is bound to the BGSprite child. That is why OpenEmail takes the
			// sprite's parent as the row.
			UIEventListener.Get(email.transform.Find("BGSprite").gameObject).onClick = this.OpenEmail;
			email.transform.Find("BGSprite").gameObject.AddComponent<SoundYouWantPlay>().youWantPalySound = SoundManager.SoundEnum.body;

			email.transform.Find("BGSprite").gameObject.AddComponent<UIDragScrollView>();
			email.transform.Find("BGSprite").GetComponent<UIDragScrollView>().scrollView = this.emailGuid.transform.parent.GetComponent<UIScrollView>();
		}
		// Example: with three unread mails, the badge shows "3". With none, the badge is hidden.
		if (count > 0) {
			this.newTip.SetActive(true);
			this.newTip.GetComponentInChildren<UILabel>().text = count.ToString();
		}
		else{
			this.newTip.SetActive(false);
		}

		this.emailGuid.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();
		this.emailGuid.transform.GetComponent<UIGrid> ().repositionNow = true;
		
		// Rebuilding the list ends any delete request, so the lock is released here as well as in
		// ReturnSuccess.
		this.clickLock = false;

		yield return null;
	}

	/// <summary>
	/// For an unread mail, it first asks the server to mark it opened, and ReturnSuccess then shows
	/// it. For a mail already read, it shows it at once.
	/// </summary>
	void OpenEmail(GameObject email){
		if (this.clickLock) {
			return;
		}
		this.clickLock = true;

		this.currentEmail = email.transform.parent.gameObject;
		EmailNetData temp;
		int key = Convert.ToInt32(this.currentEmail.name);
		if (SystemDataManager.m_EmailDic.TryGetValue(key, out temp)) {
			if(temp.GetIntInfo(EEmail.Islook) == 0){
				this.emailAct = EmailClick.Look;
				JsonObject upload = new JsonObject();
				upload.Add("mailID", Convert.ToInt32(this.currentEmail.name));
				upload.Add("fRoleID", raltavioGameGlobal.Singleton.Player.RoleID);
				GameManager.singleton.UploadData("fs.handler.openMail", upload, this);
			}
			else{
				this.OpenMailSuccess(temp);
			}
		}
		else{
			Debuger.Log("邮件名称错误！！！！！！");
		}

	}

	/// <summary>
	/// Fills the Info panel for one mail. If the row still shows as new, it flips the row to read
	/// and lowers the badge by one, parsing the count back from the badge label's text.
	/// </summary>
	void OpenMailSuccess(EmailNetData m_email){
		if(this.currentEmail.transform.Find("New").gameObject.activeInHierarchy){
			this.currentEmail.transform.Find("New").gameObject.SetActive(false);
			this.currentEmail.transform.Find("Old").gameObject.SetActive(true);

			int count = Convert.ToInt32(this.newTip.GetComponentInChildren<UILabel>().text);
			count--;
			if(count <= 0){
				this.newTip.SetActive(false);
			}
			else{
				this.newTip.GetComponentInChildren<UILabel>().text = count.ToString();
			}
		}

		// MailTime is an offset in seconds added to TimeConstValue.realStartTime. The time is
		// shown as month/day/year, two spaces, then hour:minute, with the minute padded to two
		// digits. Example: 9:05 rather than 9:5.
		System.DateTime targetTime = TimeConstValue.realStartTime.AddSeconds(m_email.GetIntInfo(EEmail.MailTime));
		// 时间分钟 小于10的时候格式不变
		string strMinute = "";
		if (targetTime.Minute < 10)
		{
			strMinute = "0" + targetTime.Minute.ToString();
		}
		else
		{
			strMinute = targetTime.Minute.ToString();
		}

		Transform Info = this.transform.Find ("Info");
		if (!Info.gameObject.activeSelf) {
			Info.gameObject.SetActive(true);
		}
		Info.Find("Time").GetComponent<UILabel>().text = targetTime.Month.ToString() + "/" + targetTime.Day.ToString() + "/" + targetTime.Year.ToString() + "  " + targetTime.Hour.ToString() + ":" + strMinute;

		Info.Find("Message").GetComponent<UILabel>().text = m_email.GetStrInfo(EEmail.Message);
		//加上发件人信息
		Info.Find("Name").GetComponent<UILabel>().text = "发件人: " + m_email.GetStrInfo(EEmail.RoleName);
		Info.Find("Head").GetComponent<UISprite>().spriteName = PlayerHead.GetSlt().GetFHead(m_email.GetIntInfo(EEmail.HeadID));
		
		// The attachment area starts hidden. It is shown only once a non-empty gift slot is filled
		// below.
		Info.Find("Annex").gameObject.SetActive (false);
		
		// Mail types that can carry an attachment. qqMember and dftSub also show the fixed sender
		// name instead of the role name.
		if (m_email.GetIntInfo(EEmail.msgType) == EmailType.employeeFriendToFriend.GetHashCode()
		    || m_email.GetIntInfo (EEmail.msgType) == EmailType.employeeFriendToMe.GetHashCode ()
		    || m_email.GetIntInfo(EEmail.msgType) == EmailType.qqMember.GetHashCode()
		    || m_email.GetIntInfo(EEmail.msgType) == EmailType.dftSub.GetHashCode()){
			//设置员工送给我的信件
			if(m_email.GetIntInfo(EEmail.msgType) == EmailType.qqMember.GetHashCode() || m_email.GetIntInfo(EEmail.msgType) == EmailType.dftSub.GetHashCode()){
				Info.Find("Name").GetComponent<UILabel>().text = "发件人: 舌尖管理委员会";
			}

			Info.Find("Button_Reply").gameObject.SetActive(false);
			Info.Find("Button_Visit").gameObject.SetActive(false);
			
			Transform Gift = Info.Find("Annex").Find("Gift");

			int[,] list = m_email.GetGiftInfo();

			for (int i=0, max=list.Rank; i < max; i++) {
				GameObject temp = Gift.Find((i+1).ToString()).gameObject;

				// A type code of 0 hides the slot. Otherwise codes 6 to 10 each select a sprite,
				// and column 1 is shown as the quantity, e.g. "X 5".
				if(list[i,0] == 0){
					
					temp.SetActive(false);

				}
				else{
					temp.SetActive(true);
					if(list[i,0] == 6){
						temp.GetComponent<UISprite>().spriteName = "ggzy_00013";
					}
					else if(list[i,0] == 7){
						temp.GetComponent<UISprite>().spriteName = "ggzy_00011";
					}
					else if(list[i,0] ==9){
						temp.GetComponent<UISprite>().spriteName = "tb_0006";	
					}
					else if(list[i,0] ==10){
						temp.GetComponent<UISprite>().spriteName = "tb_0007";	
					}
					else if(list[i,0] == 8){
						temp.GetComponent<UISprite>().spriteName = "zuijijin";
					}
					
					temp.GetComponent<UISprite>().MakePixelPerfect();
					temp.transform.GetChild(0).GetComponent<UILabel>().text = "X " + list[i,1];
					Info.Find("Annex").gameObject.SetActive(true);
				}
			}

			// Islook 1 shows the claim button. Any other value shows Label_Get instead. GetAnnex's
			// success later makes the same swap.
			if(m_email.GetIntInfo(EEmail.Islook) == 1){
				Gift.parent.Find("Button_Get").gameObject.SetActive(true);
				Gift.parent.Find("Label_Get").gameObject.SetActive(false);
			}
			else{
				Gift.parent.Find("Button_Get").gameObject.SetActive(false);
				Gift.parent.Find("Label_Get").gameObject.SetActive(true);
			}

		}
		else if(m_email.GetIntInfo(EEmail.msgType) == EmailType.addFriend.GetHashCode()){
			Info.Find("Button_Reply").gameObject.SetActive(false);
			Info.Find("Button_Visit").gameObject.SetActive(false);
			// The add-friend button is shown only when the sender's SendID is not already in the
			// player's friend list. The closeMail and visitMail branches below repeat this check.
			if (raltavioGameGlobal.Singleton.Friends.ContainsKey (m_email.GetIntInfo (EEmail.SendID))) {
				Info.Find ("Button_Add").gameObject.SetActive (false);
			} else {
				Info.Find ("Button_Add").gameObject.SetActive (true);
			}
		}
		else if(m_email.GetIntInfo(EEmail.msgType) == EmailType.closeMail.GetHashCode()){
			Info.Find("Button_Reply").gameObject.SetActive(false);
			Info.Find("Button_Visit").gameObject.SetActive(false);
			if (raltavioGameGlobal.Singleton.Friends.ContainsKey (m_email.GetIntInfo (EEmail.SendID))) {
				Info.Find ("Button_Add").gameObject.SetActive (false);
			} else {
				Info.Find ("Button_Add").gameObject.SetActive (true);
			}

			Info.Find("Name").GetComponent<UILabel>().text = "发件人: 舌尖管理委员会";
			// closeMail text is built on the client from the sender's role name. The stored
			// Message is replaced.
			Info.Find("Message").GetComponent<UILabel>().text = m_email.GetStrInfo(EEmail.RoleName) + "默默的关注你很久了，快加他好友一起玩耍吧！";
		}
		//设置访问类邮件
		else if(m_email.GetIntInfo(EEmail.msgType) == EmailType.visitMail.GetHashCode()){
			Info.Find("Button_Reply").gameObject.SetActive(false);
			Info.Find("Button_Visit").gameObject.SetActive(false);
			if (raltavioGameGlobal.Singleton.Friends.ContainsKey (m_email.GetIntInfo (EEmail.SendID))) {
				Info.Find ("Button_Add").gameObject.SetActive (false);
			} else {
				Info.Find ("Button_Add").gameObject.SetActive (true);
			}
			
			Info.Find("Name").GetComponent<UILabel>().text = "发件人: 舌尖管理委员会";
			//替换邮件内容
			string mailContent = string.Empty;
			int videType = this.visitMailDic[m_email.GetIntInfo(EEmail.MailID)];
			VisitPrizeData mailData  = VisitPrizeManager.GetSingleton().GetDataByKey(videType);
			// Each "#" in the VisitPrizeData text is replaced with the sender's role name.
			mailContent = mailData.MailInfo.Replace("#",m_email.GetStrInfo(EEmail.RoleName));
			Info.Find("Message").GetComponent<UILabel>().text = mailContent;
		}
		else{
			// Only mail types with no other branch, such as normal, can be replied to or used to
			// visit the sender.
			Info.Find("Button_Reply").gameObject.SetActive(true);
			Info.Find("Button_Visit").gameObject.SetActive(true);
			Info.Find("Button_Add").gameObject.SetActive(false);
		}
		this.clickLock = false;
	}

	/// <summary>
	/// Sends mailID 0 to delMail to delete every mail. When the dictionary is already empty, it
	/// skips the request, hands the confirm panel to UISkip and shows a message.
	/// </summary>
	void DeleteAllMail(GameObject gobj){
		if (this.clickLock) {
			return;
		}
		this.clickLock = true;

		if (SystemDataManager.m_EmailDic.Count == 0) {
			GUIManager.singleton.UISkip(this.transform.Find("SureDeleteAll").gameObject, true, true, true, null, null);
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "邮箱里面空空哒！！！！" , null,null);
			this.clickLock = false;
			return;
		}
		this.emailAct = EmailClick.deleteAll;
		JsonObject up = new JsonObject ();
		up.Add ("mailID", 0);
		GameManager.singleton.UploadData ("fs.handler.delMail", up, this);
	}

	/// <summary>
	/// Deletes the open mail. The row name gives the MailID to send.
	/// </summary>
	void DeleteCurrent(GameObject gobj){
		if (this.clickLock) {
			return;
		}
		this.clickLock = true;

		this.emailAct = EmailClick.deleteOne;
		JsonObject up = new JsonObject ();
		up.Add ("mailID", Convert.ToInt32 (this.currentEmail.name));
		GameManager.singleton.UploadData ("fs.handler.delMail", up, this);
	}

	/// <summary>
	/// Fills the reply panel's recipient from the open mail's role name, then opens the panel.
	/// </summary>
	public void ReplyEmal(){
		string name = string.Empty;
		int key = Convert.ToInt32 (this.currentEmail.name);
		EmailNetData temp;
		if (SystemDataManager.m_EmailDic.TryGetValue (key, out temp)) {
			name = temp.GetStrInfo(EEmail.RoleName);
		} else {
			Debuger.Log ("当前邮件获取错误！！！！");
			return;
		}
		
		Transform MessagePanel = this.transform.Find ("Info").Find ("Panel_Message");
		MessagePanel.Find ("Label_Name").GetComponent<UILabel> ().text = "TO: " + name;
		
		GUIManager.singleton.UISkip (MessagePanel.gameObject, true, true, true, null, null);
	}

	public void CloseReply(){
		Transform MessagePanel = this.transform.Find ("Info").Find ("Panel_Message");
		MessagePanel.Find ("Input_Message").GetComponent<UIInput> ().value = string.Empty;
		
		GUIManager.singleton.UISkip (MessagePanel.gameObject, true, true, true, null, null);
	}

	/// <summary>
	/// The reply goes to the open mail's SendID. An empty input releases the lock at once and shows
	/// a warning instead of sending.
	/// </summary>
	public void SendMail(UIInput msg){
		if (this.clickLock) {
			return;
		}
		this.clickLock = true;

		if (msg.value.Length > 0) {
			this.emailAct = EmailClick.Reply;
			JsonObject upload = new JsonObject();
			upload.Add("msg", msg.value);
			int key = Convert.ToInt32 (this.currentEmail.name);
			upload.Add("roleID", SystemDataManager.m_EmailDic [key].GetIntInfo (EEmail.SendID));
			GameManager.singleton.UploadData("fs.handler.sendMail", upload, this);
		}
		else{
			this.clickLock = false;
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "内容不能为空！！！！" , null,null);
		}
	}

	public void VisitPlayer(){
		EmailNetData temp;
		int key = Convert.ToInt32 (this.currentEmail.name);
		if (SystemDataManager.m_EmailDic.TryGetValue (key, out temp)) {
			int targetID = temp.GetIntInfo(EEmail.SendID);
			// A SendID of 0 has no player to visit, so the request is refused with a message.
			if(targetID == 0){
				MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "无效的操作！！！！" , null,null);
				return;
			}
			GUIManager.singleton.UISkip(base.gameObject, true, true, true, null, null);
			AddAndVisit.singleton.Visit(null,targetID);
		}
		else {
			Debuger.LogError("current email data wrong! currentemailID = " + this.currentEmail.name);
		}
	}

	/// <summary>
	/// The friend check runs before the lock is taken, so the "already your friend" message shows
	/// even while another action is pending. The lock is released 1.3 seconds later by
	/// ResetClickState, since this class is not the callback for that request.
	/// </summary>
	void AddFriend(GameObject gobj){
		EmailNetData temp;
		int key = Convert.ToInt32 (this.currentEmail.name);
		if (SystemDataManager.m_EmailDic.TryGetValue (key, out temp)) {
			int targetID = temp.GetIntInfo(EEmail.SendID);
			if(raltavioGameGlobal.Singleton.Friends.ContainsKey(targetID)){
				MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "该玩家已经是你的好友了！" , null,null);
				return;
			}
			if (this.clickLock) {
				return;
			}
			this.clickLock = true;
			AddAndVisit.singleton.AddFriend(null,targetID,false);
			base.Invoke("ResetClickState",1.3f);
		}
		else {
			Debuger.LogError("current email data wrong! currentemailID = " + this.currentEmail.name);
		}
	}

	void ResetClickState(){
		this.clickLock = false;
	}

	/// <summary>
	/// Asks the server to release the open mail's attachment. If the mail is no longer in the
	/// dictionary, it releases the lock straight away.
	/// </summary>
	public void GetAnnex(){
		if (this.clickLock) {
			return;
		}
		this.clickLock = true;
		this.emailAct = EmailClick.GetGift;
		EmailNetData temp;
		int key = Convert.ToInt32 (this.currentEmail.name);
		if (SystemDataManager.m_EmailDic.TryGetValue (key, out temp)) {
			JsonObject upload = new JsonObject();
			upload.Add("mailId", temp.GetIntInfo(EEmail.MailID));
			GameManager.singleton.UploadData("fs.handler.mailPrize", upload, this);
		}
		else {
			this.clickLock = false;
			Debuger.LogError("current email data wrong! currentemailID = " + this.currentEmail.name);
		}
	}

	/// <summary>
	/// Refills sortEamilList from the mail dictionary and assigns visit-mail keys. It then orders
	/// the list so unread mails (Islook 0) come first, newest first within each group. Example:
	/// [read t5, unread t3, unread t9] becomes [unread t9, unread t3, read t5].
	/// </summary>
	void SortEmail(){
		if (this.sortEamilList == null) {
			this.sortEamilList = new List<EmailNetData>();
		}
		else {
			this.sortEamilList.Clear();
		}

		if (this.visitMailDic == null) {
			this.visitMailDic = new Dictionary<int, int>();
		}

		foreach (KeyValuePair<int,EmailNetData> kvp in SystemDataManager.m_EmailDic) {
			this.sortEamilList.Add(kvp.Value);
			if(kvp.Value.GetIntInfo(EEmail.msgType) == EmailType.visitMail.GetHashCode() && !visitMailDic.ContainsKey(kvp.Key)){
				// Random.Range with int bounds excludes the upper bound, so keys run from 1 to 6.
				this.visitMailDic.Add(kvp.Key, UnityEngine.Random.Range(1,7));
			}
		}

		// Bubble sort with Count-1 passes over Count-1 adjacent pairs. The second condition swaps
		// whenever the left item is not before the right in read state and is not newer, which
		// pushes later MailTime values forward.
		for (int i=0; i<this.sortEamilList.Count-1;i++) {
			for(int j=0; j<this.sortEamilList.Count-1; j++){
				if(this.sortEamilList[j].GetIntInfo(EEmail.Islook) > 0
				   && this.sortEamilList[j+1].GetIntInfo(EEmail.Islook) == 0){
					EmailNetData temp = this.sortEamilList[j+1];
					this.sortEamilList[j+1] = this.sortEamilList[j];
					this.sortEamilList[j] = temp;
				}
				else if(this.sortEamilList[j].GetIntInfo(EEmail.Islook) >= this.sortEamilList[j+1].GetIntInfo(EEmail.Islook)
				        && this.sortEamilList[j].GetIntInfo(EEmail.MailTime) <= this.sortEamilList[j+1].GetIntInfo(EEmail.MailTime)) {
					EmailNetData temp = this.sortEamilList[j+1];
					this.sortEamilList[j+1] = this.sortEamilList[j];
					this.sortEamilList[j] = temp;
				}
			}
		}
	}

	/// <summary>
	/// Handles whichever request emailAct names, then resets emailAct to Default so a later reply
	/// is not handled twice. The lock is cleared at the end for every case.
	/// </summary>
	public override void ReturnSuccess(){
		if (this.emailAct == EmailClick.Look) {
			this.emailAct = EmailClick.Default;

			EmailNetData temp;
			int key = Convert.ToInt32 (this.currentEmail.name);
			if (SystemDataManager.m_EmailDic.TryGetValue(key, out temp)) {
				this.OpenMailSuccess(temp);
			}
			else{
				Debuger.Log("当前邮件获取错误！！！！");
			}
		}
		else if(this.emailAct == EmailClick.Reply){
			this.emailAct = EmailClick.Default;

			Transform MessagePanel = this.transform.Find ("Info").Find ("Panel_Message");

			MessagePanel.Find ("Input_Message").GetComponent<UIInput> ().value = string.Empty;
			
			GUIManager.singleton.UISkip (MessagePanel.gameObject, true, true, true, null, null);
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "回复成功！！！！" , null,null);
		}
		else if (this.emailAct == EmailClick.deleteOne) {
			this.emailAct = EmailClick.Default;

			if (this.transform.Find("SureDeleteOne").gameObject.activeSelf) {
				GUIManager.singleton.UISkip(this.transform.Find("SureDeleteOne").gameObject, true, true, true, null, null);
			}
			this.transform.Find("Info").gameObject.SetActive(false);

			// Removes the mail from both maps, then rebuilds the list from the dictionary and
			// refreshes the mailbox tip.
			int key = Convert.ToInt32 (this.currentEmail.name);
			if(SystemDataManager.m_EmailDic.ContainsKey(key)){
				SystemDataManager.m_EmailDic.Remove(key);
			}
			if(this.visitMailDic.ContainsKey(key)){
				this.visitMailDic.Remove(key);
			}
			
			StartCoroutine(LoadEmailList());
			GUIManager.singleton.ShowEmailTip();
		}
		else if (this.emailAct == EmailClick.deleteAll) {
			this.emailAct = EmailClick.Default;
			GUIManager.singleton.UISkip(this.transform.Find("SureDeleteAll").gameObject, true, true, true, null, null);
			
			// All local mail data is dropped only after the server confirms. The visit keys in
			// visitMailDic are kept.
			SystemDataManager.m_EmailDic.Clear();
			this.transform.Find("Info").gameObject.SetActive(false);
			
			StartCoroutine(LoadEmailList());
			GUIManager.singleton.ShowEmailTip();
		}
		else if(this.emailAct == EmailClick.GetGift){
			this.emailAct = EmailClick.Default;
			
			this.transform.Find("Info").Find("Annex").Find("Button_Get").gameObject.SetActive(false);
			this.transform.Find("Info").Find("Annex").Find("Label_Get").gameObject.SetActive(true);
			this.clickLock = false;
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "领取成功！！！！" , null,null);
		}
		this.clickLock = false;
	}

	/// <summary>
	/// For either delete, it hands the matching confirm panel to UISkip. It then releases the lock
	/// and shows a retry message. emailAct is left as it was, and the next request overwrites it.
	/// </summary>
	public override void ReturnFail(){
		if(this.emailAct == EmailClick.deleteAll){
			GUIManager.singleton.UISkip(this.transform.Find("SureDeleteAll").gameObject, true, true, true, null, null);
		}
		else if(this.emailAct == EmailClick.deleteOne){
			GUIManager.singleton.UISkip(this.transform.Find("SureDeleteOne").gameObject, true, true, true, null, null);
		}
		this.clickLock = false;
		MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "操作失败，请重试！！！！" , null,null);
	}

	void OnDisable(){
		// Frees assets no longer referenced once the panel closes, such as the list row prefab
		// loaded from Resources.
		Resources.UnloadUnusedAssets ();
	}
}
