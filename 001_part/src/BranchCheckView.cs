/*
 * Runs the dialog for opening a restaurant. SetInfo fills in the address and costs. The open
 * button checks fund, wood, stone and gold, then sends an openRestaurant request with the id and
 * typed name. If wood or stone is short, the buy button shows the missing amounts and their RMB
 * price; a second press sends one buyItem request per short resource. The uploading flag blocks
 * new requests until ReturnSuccess or ReturnFail clears it.
 */
using UnityEngine;
using SimpleJson;

public class BranchCheckView : INetWork{
	public UIInput InputName;
	public UILabel Address;
	public UILabel Fund;
	public UILabel Gold;
	public UILabel Timber;
	public UILabel Stone;

	public GameObject BuyView;
	public UILabel BuyStone;
	public UILabel BuyTimber;
	public UILabel BuyRMB;

	/// <summary>
	/// Set by SetInfo and sent by the open request, so SetInfo must run before the open button is
	/// used.
	/// </summary>
	int RestaurantId = 0;

	int WoodNum = 0;
	int StoneNum = 0;
	int FundNum = 0;
	int GoldNum = 0;

	/// <summary>
	/// True from sending a request until the server callback; it guards both the buy and the open
	/// clicks.
	/// </summary>
	private bool uploading;

	public void SetInfo(OpenRestaurantData InOpenData,int InRestaurantId)
	{
		gameObject.SetActive(true);
		RestaurantData data = RestDataManage.GetSinglenton().GetData(InRestaurantId);
		Address.text = data.AddressName;
		FundNum = InOpenData.GetCost(EMoney.MeiShiJiJin);
		Fund.text = FundNum.ToString();
		GoldNum = InOpenData.GetCost(EMoney.Gold);
		Gold.text = GoldNum.ToString();
		WoodNum = InOpenData.GetCost(EMoney.Wood);
		StoneNum = InOpenData.GetCost(EMoney.Stone);
		// Owned over required, e.g. 20/30 when 20 wood is held and 30 needed.
		Timber.text = raltavioGameGlobal.Singleton.Player.WoodNum+"/"+WoodNum;
		Stone.text = raltavioGameGlobal.Singleton.Player.StoneNum+"/"+StoneNum;
		RestaurantId = InRestaurantId;
	}
	
	public void OnClickCancelButton()
	{
		if(BuyView.activeSelf)
		{
			BuyView.SetActive(false);
		}
		else if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public void OnClickInputButton()
	{
		InputName.OnSelect(true);
	}

	public void OnClickBuyButton()
	{
		// The first press only prices the shortfall and shows the buy view; a press while that
		// view is open sends the purchase.
		if(!BuyView.activeSelf)
		{
			// Shortfall is required minus owned. A surplus gives a negative value, which shows as
			// ×0 and costs nothing.
			int StoneShop = StoneNum-raltavioGameGlobal.Singleton.Player.StoneNum;
			int TimberShop = WoodNum-raltavioGameGlobal.Singleton.Player.WoodNum;
			BuyTimber.text = TimberShop>0?"×"+TimberShop:"×0";
			BuyStone.text = StoneShop>0?"×"+StoneShop:"×0";
			// Shop entry 9 prices the wood shortfall and entry 10 the stone. With 30 wood needed,
			// 20 held and a unit price of 5, TimberShop is 10 and rmb0 is 50.
			int rmb0 = TimberShop>0?ItemShopManager.GetSingleton().GetData(9).Price*TimberShop:0;
			int rmb1 = StoneShop>0?ItemShopManager.GetSingleton().GetData(10).Price*StoneShop:0;
			BuyRMB.text = (rmb0+rmb1).ToString();
			BuyView.SetActive(true);
		}
		else if(!uploading)
		{
			// Recomputed from current holdings, which may have changed while the view was open.
			int StoneShop = StoneNum-raltavioGameGlobal.Singleton.Player.StoneNum;
			int TimberShop = WoodNum-raltavioGameGlobal.Singleton.Player.WoodNum;
			int rmb0 = TimberShop>0?ItemShopManager.GetSingleton().GetData(9).Price*TimberShop:0;
			int rmb1 = StoneShop>0?ItemShopManager.GetSingleton().GetData(10).Price*StoneShop:0;
			// RoleRMB must cover both purchases together, or nothing is sent.
			if(raltavioGameGlobal.Singleton.Player.RoleRMB<(rmb0+rmb1))
			{
				MessageBox.singleton.Show(EMessageBox.DialogBox,0,Tips.lackRMB,null,null);
				return;
			}
			if(rmb0>0)
			{
				JsonObject uData=new JsonObject();
				uData.Add("shopID",9);
				uData.Add("itemNum",(WoodNum-raltavioGameGlobal.Singleton.Player.WoodNum));
				
				GameManager.singleton.UploadData("cs.handler.buyItem",uData,this);
				uploading = true;
			}
			if(rmb1>0)
			{
				JsonObject uData=new JsonObject();
				uData.Add("shopID",10);
				uData.Add("itemNum",(StoneNum-raltavioGameGlobal.Singleton.Player.StoneNum));
				
				GameManager.singleton.UploadData("cs.handler.buyItem",uData,this);
				uploading = true;
			}
			else if(rmb0==0)
			{
				BuyView.SetActive(false);
			}
		}
	}

	public void OnClickOpenButton()
	{
		if (!uploading)
		{
			// Checks run in this order and stop at the first shortage. Wood and stone shortages
			// open the buy flow instead of a message box.
			if(raltavioGameGlobal.Singleton.Player.FamousNum<FundNum)
			{
				MessageBox.singleton.Show(EMessageBox.DialogBox,0,Tips.lackFund,null,null);
				return;
			}
			if(raltavioGameGlobal.Singleton.Player.WoodNum<WoodNum)
			{
				OnClickBuyButton();
				return;
			}
			if(raltavioGameGlobal.Singleton.Player.StoneNum<StoneNum)
			{
				OnClickBuyButton();
				return;
			}
			if(raltavioGameGlobal.Singleton.Player.RoleGold<GoldNum)
			{
				MessageBox.singleton.Show(EMessageBox.DialogBox,0,Tips.lackGold,null,null);
				return;
			}

			JsonObject data=new JsonObject();
			data.Add("restaurantID",RestaurantId);
			data.Add("restName",InputName.value);
			GameManager.singleton.UploadData("cs.handler.openRestaurant",data,this);
			uploading = true;
		}
	}

	/// <summary>
	/// On success the buy view closes if it is open, otherwise the whole dialog. After a purchase
	/// the player is therefore back at the open dialog.
	/// </summary>
	public override void ReturnSuccess ()
	{
		uploading = false;
		if(BuyView.activeSelf)
		{
			BuyView.SetActive(false);
		}
		else if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public override void ReturnFail ()
	{
		uploading = false;
	}

	/// <summary>
	/// The same delegates are removed in OnDisable, so the labels follow wood and stone changes
	/// only while this component is enabled.
	/// </summary>
	void OnEnable()
	{
		raltavioGameGlobal.Singleton.Player.RegisterPropertyChanged("WoodNum", _UpdateWoodNum_WhenWoodNumChanged);
		raltavioGameGlobal.Singleton.Player.RegisterPropertyChanged("StoneNum", _UpdateStoneNum_WhenStoneNumChanged);
	}

	void OnDisable()
	{
		raltavioGameGlobal.Singleton.Player.UnRegisterPropertyChanged("WoodNum", _UpdateWoodNum_WhenWoodNumChanged);
		raltavioGameGlobal.Singleton.Player.UnRegisterPropertyChanged("StoneNum", _UpdateStoneNum_WhenStoneNumChanged);
	}

	/// <summary>
	///	收到木头变化
	/// </summary>
	/// <param name="InGameObject"></param>
	/// <param name="InPropertyName"></param>
	/// <param name="InValue"></param>
	/// <param name="InOldValue"></param>
	private void _UpdateWoodNum_WhenWoodNumChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
		// InValue is the new wood count, shown against the amount SetInfo stored.
		Timber.text = InValue+"/"+WoodNum;
	}
	
	/// <summary>
	///	收到石头变化
	/// </summary>
	/// <param name="InGameObject"></param>
	/// <param name="InPropertyName"></param>
	/// <param name="InValue"></param>
	/// <param name="InOldValue"></param>
	private void _UpdateStoneNum_WhenStoneNumChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
		// Same as the wood handler, for stone against StoneNum.
		Stone.text =  InValue + "/" + StoneNum;
	}	
}
