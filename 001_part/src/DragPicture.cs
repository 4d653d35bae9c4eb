/*
 * Lets a decoration in the furniture grid be dragged onto the slot selected in a DecorateFillGrid,
 * where it replaces whatever decoration is already placed there. Starting a drag turns off the
 * main camera's CameraControll and calls dfg.UIDown, and the release turns both back on. The
 * release then checks VIP level and stock, returns the replaced piece to dfg.depot or refunds it,
 * and stores and charges the new piece through MakeSure. It also repaints the slot and adds or
 * removes grid entries. Stock counts, scene placements and the grid all live in the shared dfg, so
 * every DragPicture reads and writes the same state.
 */
using UnityEngine;

public class DragPicture : UIDragDropItem
{

	/// <summary>
	/// Item id of this entry. It is the key into DecorateGoodsDir and dfg.depot, and it is also the
	/// name of this entry's child in the grid, which the release code finds with tempId.ToString().
	/// </summary>
	public int tempId;
	
	UISprite moneySprite;
	UILabel howMuchLabel;
	UILabel countLabel;
	CameraControll cc;
	UISprite itemSprite;
	Transform oldTrans;

    /// <summary>
    /// Its parent must hold FurnitureGoods/SameTips for the error tips. It must also carry a
    /// MakeSure component, which receives every price change and the closing MoneyIsEnough call.
    /// </summary>
    public Transform makeSure;//初始为空，在DecorateFillGrid里面的fillSubject实例化的时候传进来值
	
    /// <summary>
    /// Shared decorate state: depot holds stock per item id, tempOtherItemData holds scene
    /// placements keyed by placement id, currentTableNum names the target slot, and m_grid is the
    /// list of draggable entries.
    /// </summary>
    public DecorateFillGrid dfg;


	/// <summary>
	/// Caches the child widgets that OnDragDropMove hides, and the main camera's CameraControll
	/// that dragging toggles. The Find calls expect children named GoodsPicSprite, MoneySprite,
	/// HowMuchLabel and CountLabel.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		oldTrans = transform;

		itemSprite=transform.Find("GoodsPicSprite").GetComponent<UISprite>();

		moneySprite = transform.Find("MoneySprite").GetComponent<UISprite>();
		
		howMuchLabel = transform.Find("HowMuchLabel").GetComponent<UILabel>();

		countLabel = transform.Find("CountLabel").GetComponent<UILabel>();

		if (itemSprite == null) Debuger.LogError(gameObject.name + "'s child don't have a uisprite com!");

		cc = Camera.main.gameObject.GetComponent<CameraControll>();

	}
	
	/// <summary>
	/// Disables the first one present of button, collider or 2D collider, so the dragged item does
	/// not catch its own touches. Saves the parent in mParent so the release can restore it, then
	/// moves the item under the drag root with z set to 0.
	/// </summary>
	protected override void OnDragDropStart ()
	{
		if (mDragScrollView != null)
			mDragScrollView.enabled = false;

		if (mButton != null)
		{
			mButton.isEnabled = false;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = false;
		}
		else if (mCollider2D != null)
		{
			mCollider2D.enabled = false;
		}

		mTouchID = UICamera.currentTouchID;
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		// Re-parent the item
		if (UIDragDropRoot.root != null)
			mTrans.parent = UIDragDropRoot.root;
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;

		// Disable the spring position component
		TweenPosition tp = GetComponent<TweenPosition>();
		// Tweens and springs are stopped so they do not pull the item away while it follows the
		// cursor.
		if (tp != null) tp.enabled = false;
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		// Notify the widgets that the parent has changed
		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = false;
	}

	/// <summary>
	/// Camera control and the decorate UI are switched before any drag state is set. With
	/// cloneOnDrag the original stays in the grid and a copy is dragged instead.
	/// </summary>
	protected override void StartDragging ()
	{
		cc.enabled = false;

        dfg.UIDown();

		if (!mDragging)
		{
			if (cloneOnDrag)
			{
				GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
				clone.transform.localPosition = transform.localPosition;
				clone.transform.localRotation = transform.localRotation;
				clone.transform.localScale = transform.localScale;
				clone.name = transform.name;
				
				UIButtonColor bc = clone.GetComponent<UIButtonColor>();
				
				if (bc != null) bc.defaultColor = GetComponent<UIButtonColor>().defaultColor;

				// Set the new panel as current
				UICamera.currentTouch.dragged = clone;

				// Start the dragging operation on the clone, not the original
				DragPicture di = clone.GetComponent<DragPicture>();
				di.mDragging = true;
				// Start is called by hand because the clone was created this frame, and its cached
				// widgets and camera reference must exist before OnDragDropStart and the first
				// move use them.
				di.Start();
				di.OnDragDropStart();

			}
			else
			{
				mDragging = true;

				OnDragDropStart();
			}
		}
	}


	
	protected override void Update ()
	{
		// With the PressAndHold restriction, holding past mDragStartTime starts the drag without
		// any movement.
		if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < RealTime.time)
			StartDragging();
	}
	
    /// <summary>
    /// The delta is ignored. Each move puts the item right under the mouse by converting the mouse
    /// position through the UI camera with z forced to 0, and hides the price and count widgets.
    /// </summary>
    protected override void OnDragDropMove(Vector2 delta)
    {
        Vector3 pos = GameObject.Find("UI Root/Camera").camera.ScreenToWorldPoint(Input.mousePosition);
        pos = new Vector3(pos.x, pos.y, 0);

        mTrans.position = pos;
        moneySprite.enabled = false;
        howMuchLabel.enabled = false;
        countLabel.enabled = false;
    }


    protected override void OnDragEnd()
    {
        StopDragging(null);

        dfg.transform.parent.Find("Scroll View").GetComponent<UIScrollView>().ResetPosition();
    }
	
	/// <summary>
	/// Rejects the drop with a message if the VIP level is too low, or with a tip when the item is
	/// not for sale and the depot has none. Otherwise it looks for the placement on the current
	/// slot. If that placement is the same item, a tip is shown. If not, the old piece is removed
	/// and restocked or refunded, and the new one is stored, charged and painted. The drag cleanup
	/// at the end runs in every case.
	/// </summary>
	protected override void OnDragDropRelease (GameObject surface)
	{
		cc.enabled = true;

        dfg.UIUp();

		transform.position = oldTrans.position;

		int id2 = -1;
		int id2TypeId=-1;

		ItemShop itemData=ItemShopManager.GetSingleton().DecorateGoodsDir[tempId];
		
		if(raltavioGameGlobal.Singleton.Player.VipLevel<itemData.VipLevel)
		{
			MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "Vip等级不够！", null, null);
		}
		else if(!itemData.CanBuy&&(!dfg.depot.ContainsKey(tempId)||(dfg.depot.ContainsKey(tempId)&&dfg.depot[tempId].CurrentNum<1)))
		{
			//出错的判断放在摆放之前
			Transform checktip=makeSure.parent.Find("FurnitureGoods/SameTips");
			
			// Reached when the item cannot be bought and the depot has no entry for tempId or
			// holds fewer than 1, so there is neither stock to place nor a purchase to make.
			checktip.Find("Label").GetComponent<UILabel>().text="仓库库存量不足，并且商店不出售此类物品！";
			
			GUIManager.singleton.UISkip(checktip.gameObject, true, true, true, null, null);
		}
		else
		{
			// With no break, the last placement whose table type equals currentTableNum wins: id2
			// keeps its placement key and id2TypeId the item id placed there. Both stay -1 when
			// nothing matches, which only logs an error.
			foreach (var d in dfg.tempOtherItemData)
			{
				if (d.Value.TableDataVar.TypeId == dfg.currentTableNum)
				{
					id2 = d.Key;
					id2TypeId = d.Value.TempID;
				}
			}

			if (id2 == -1){
	            Debuger.LogError("have a look why there is not the "+tempId+" type in the scene");
			}

			if (id2TypeId != tempId) {

				// Placing from stock, so tempId is not charged here. Example: CurrentNum 2 becomes
				// 1 and the label shows 1; CurrentNum 1 becomes 0 and the label is hidden.
				if(dfg.depot.ContainsKey(tempId)&&dfg.depot[tempId].CurrentNum>0)
				{
					dfg.depot[tempId].CurrentNum--;
					UILabel countLabel = GameObject.Find("Decorate").transform.Find("FurnitureGoods/Scroll View/Grid/" + tempId).Find("CountLabel").GetComponent<UILabel>();

					if (dfg.depot[tempId].CurrentNum <= 0)
					{
						countLabel.gameObject.SetActive(false);
					}
					else
					{
						countLabel.gameObject.SetActive(true);
						countLabel.text = dfg.depot[tempId].CurrentNum.ToString();
					}

					if (dfg.depot[tempId].CurrentNum < 0)
						dfg.depot.Remove(tempId);

					//id2记录场景中已摆放物品的其他信息ID，id2TypeId记录场景中已摆放物品的tableId
					int id2_tempId=id2;
					int id2tempIdTypeId=id2TypeId;
					
					bool wareHouse=false;
					// wareHouse marks that the replaced item id also appears in
					// dfg.Item.OtherItem. Together with the player's depot, it decides whether the
					// old piece goes back into stock or is refunded.
					foreach(var m in dfg.Item.OtherItem)
					{
						if(m.Value.TempID==id2tempIdTypeId)
						{
							wareHouse=true;
						}
					}
					
					dfg.tempOtherItemData.Remove (id2_tempId);//从场景中移除
					
					
					if(dfg.Player.Depot.ContainsKey(id2tempIdTypeId)||wareHouse)
					{
						// The replaced piece adds one unit to stock: an existing entry is
						// incremented, otherwise a new bgoDepotData with count 1 is added under
						// its TempID.
						if(dfg.depot.ContainsKey(id2tempIdTypeId))
						{
							dfg.depot[id2tempIdTypeId].CurrentNum++;
						}
						else
						{
							bgoDepotData temp =new bgoDepotData(dfg.Player,id2tempIdTypeId,1);
							dfg.depot.Add(temp.TempID,temp);
						}
						//*******对仓库中数量的改变*******//
						
						Transform countTrans=GameObject.Find("Decorate").transform.Find("FurnitureGoods/Scroll View/Grid/"+id2tempIdTypeId);
						
						UILabel countLab=null;

						// The grid may have no entry for the replaced item yet, and then the label
						// update is skipped; a missing entry is built further down.
						if(countTrans!=null)
						{
							countLab=countTrans.Find("CountLabel").GetComponent<UILabel>();
						}
						
						if(countLab!=null)
						{
							if (dfg.depot[id2tempIdTypeId].CurrentNum <= 0)
							{
								countLab.gameObject.SetActive(false);
							}
							else
							{
								countLab.gameObject.SetActive (true);
								countLab.text = dfg.depot[id2tempIdTypeId].CurrentNum.ToString ();
							}
						}
					}
					else
					{
						// The replaced piece is priced back by passing its negated price with its
						// own price type, e.g. a price of 50 is passed as -50.
						int priceType = ItemShopManager.GetSingleton().GetData(id2TypeId).PriceType;
						
						int price = -ItemShopManager.GetSingleton().GetData(id2TypeId).Price;
						
						makeSure.GetComponent<MakeSure>().ChangeMoney(priceType,price);

					}

					bgoOtherData tempData1 = new bgoOtherData(dfg.Item, tempId, 0);
					
					dfg.tempOtherItemData.Add(tempData1.ItemID, tempData1);
					
					
				}
				else
				{
					// Purchase branch, because the depot holds no stock of tempId. The slot search
					// is repeated with the same last-match rule.
					foreach (var d in dfg.tempOtherItemData)
					{
						if (d.Value.TableDataVar.TypeId == dfg.currentTableNum)
						{
							id2 = d.Key;
							id2TypeId = d.Value.TempID;
						}
					}

					if (id2 == -1){
						Debuger.LogError("have a look why there is not the "+tempId+" type in the scene");
					}

					//id2记录场景中已摆放物品的其他信息ID，id2TypeId记录场景中已摆放物品的tableId
					int id2_tempId=id2;
					int id2tempIdTypeId=id2TypeId;
					
					bool wareHouse=false;
					// This loop stops at the first match.
					foreach(var d in dfg.Item.OtherItem)
					{
						if(d.Value.TempID==id2tempIdTypeId)
						{
							Debuger.Log(d.Value.TempID+"+"+id2tempIdTypeId);
							wareHouse=true;
							break;
						}
					}
					
					dfg.tempOtherItemData.Remove (id2_tempId);//移除场景中的
					
					if(dfg.depot.ContainsKey(id2tempIdTypeId)||wareHouse)
					{//可以从场景中移除的情况
						if(dfg.depot.ContainsKey(id2tempIdTypeId))
						{
							dfg.depot[id2tempIdTypeId].CurrentNum++;
						}
						else
						{
							bgoDepotData temp =new bgoDepotData(dfg.Player,id2tempIdTypeId,1);
							dfg.depot.Add(temp.TempID,temp);
						}

						//*******对仓库中数量的改变*******//

						Transform countTrans=GameObject.Find("Decorate").transform.Find("FurnitureGoods/Scroll View/Grid/"+id2tempIdTypeId);

						UILabel countLab=null;

						if(countTrans!=null)
						{
							countLab=countTrans.Find("CountLabel").GetComponent<UILabel>();
						}

						if(countLab!=null)
						{
							if (dfg.depot[id2tempIdTypeId].CurrentNum <= 0)
							{
								countLab.gameObject.SetActive(false);
							}
							else
							{
								countLab.gameObject.SetActive (true);
								countLab.text = dfg.depot[id2tempIdTypeId].CurrentNum.ToString ();
							}
						}


						bgoOtherData tempData = new bgoOtherData(dfg.Item, tempId, dfg.currentTableNum);

						dfg.tempOtherItemData.Add(tempData.ItemID, tempData);

						// A depot entry left at 0 is dropped, so later ContainsKey checks treat
						// tempId as absent.
						if(dfg.depot.ContainsKey(tempId)&&dfg.depot[tempId].CurrentNum==0)
						{
							dfg.depot.Remove(tempId);
						}

						/////*********判断扣的是哪种的金额的金币的数量**********////

						int priceType2 = ItemShopManager.GetSingleton().GetData(tempId).PriceType;

						// The new item is charged with its positive price, e.g. a price of 80 is
						// passed as 80.
						int price2 = ItemShopManager.GetSingleton().GetData(tempId).Price;


						makeSure.GetComponent<MakeSure>().ChangeMoney(priceType2,price2);
					}
					else//不能从场景中移除
					{
						// When the old piece cannot go back to stock, ChangeMoney runs twice:
						// first with the replaced item's negated price, then with the new item's
						// price. With prices 50 and 80 that is -50 followed by 80.
						int priceType2 = ItemShopManager.GetSingleton().GetData(id2TypeId).PriceType;
						
						int price2 = -ItemShopManager.GetSingleton().GetData(id2TypeId).Price;
						
						makeSure.GetComponent<MakeSure>().ChangeMoney(priceType2,price2);

						bgoOtherData tempData = new bgoOtherData(dfg.Item, tempId, dfg.currentTableNum);
						
						dfg.tempOtherItemData.Add(tempData.ItemID, tempData);

						if(dfg.depot.ContainsKey(tempId)&&dfg.depot[tempId].CurrentNum==0)
						{
							dfg.depot.Remove(tempId);
						}

						priceType2 = ItemShopManager.GetSingleton().GetData(tempId).PriceType;
						
						price2 = ItemShopManager.GetSingleton().GetData(tempId).Price;
						
						makeSure.GetComponent<MakeSure>().ChangeMoney(priceType2,price2);
					}
				}
				
				// Every swap, from stock or by purchase, repaints the slot with tempId and
				// advances the tutorial while isBuyDiBanTask reports that step.
				dfg.PaintDecorate(tempId,dfg.currentTableNum,0);

				if(TutorialManager.isInTutorialMode&&TutorialManager.singleton.isBuyDiBanTask())
				{
					TutorialManager.singleton.NextTutorialStep();
				}

				bool stillLeft=false;

				// The count is read after the decrement above, so an item not for sale keeps its
				// grid entry only while at least 1 remains.
				if(dfg.depot.ContainsKey(tempId)&&dfg.depot[tempId].CurrentNum>0)
				{
					stillLeft=true;
				}

				// An unsellable item with no stock left loses its grid entry. DestroyImmediate
				// removes it at once, so the grid reposition below no longer sees it.
				if(!ItemShopManager.GetSingleton().DecorateGoodsDir[tempId].CanBuy&&!stillLeft)
				{
					//如果背包里没物品或者物品数量为0则删除物品栏中Grid上已有的此物品的物品栏
					Transform dele=dfg.m_grid.transform.Find(tempId.ToString());

					if(dele!=null)
					{
						dfg.m_grid.RemoveChild(dele);
						
						DestroyImmediate(dele.gameObject);
					}
				}

				// The replaced item gets a grid entry if it has none. The entry is built from the
				// Decorate/OtherGoods prefab, labelled as not for sale, shown without its money
				// sprite, and given the depot count or 0 when the depot has no entry.
				Transform tempT=dfg.m_grid.transform.Find(id2TypeId.ToString());

				if(tempT==null)
				{
					GameObject goodsGoal = (GameObject)Resources.Load("Decorate/OtherGoods");
					
					GameObject good = (GameObject)Instantiate(goodsGoal);
					
					good.name = id2TypeId.ToString();
					
					good.transform.parent = dfg.m_grid.transform;
					
					good.transform.localScale = Vector3.one;

					good.transform.localPosition=Vector3.zero;

					ItemShop itemData3 = ItemShopManager.GetSingleton().DecorateGoodsDir[id2TypeId];

					good.transform.Find("GoodsPicSprite").GetComponent<UISprite>().spriteName = itemData3.icon;

					good.transform.Find("HowMuchLabel").GetComponent<UILabel>().text = "非卖品";

					good.transform.Find("MoneySprite").gameObject.SetActive(false);
					
					UILabel count = good.transform.Find("CountLabel").GetComponent<UILabel>();

					count.gameObject.SetActive(true);

					//如果背包里没有这个数据 则其值为0

					count.text = (dfg.depot.ContainsKey(id2TypeId)?dfg.depot[id2TypeId].CurrentNum:0).ToString();

					// The new entry shares this entry's makeSure and dfg, so its own drags work on
					// the same state.
					DragPicture dp=good.GetComponent<DragPicture>();

					dp.tempId=id2TypeId;

					dp.makeSure=makeSure;

					dp.dfg=dfg;
				}

				// MoneyIsEnough runs after all price changes, and repositionNow lays out any
				// entries that were added or removed.
				makeSure.GetComponent<MakeSure>().MoneyIsEnough();

				dfg.m_grid.repositionNow = true;

			} else
			{
				// The same item is already on the slot, so only a tip is shown.
				Transform check=makeSure.parent.Find("FurnitureGoods/SameTips");

				check.Find("Label").GetComponent<UILabel>().text="场景里面已经有这个物品了！";

				GUIManager.singleton.UISkip(check.gameObject, true, true, true, null, null);
			}
		}

		// A dragged original gets its collider back and is parented to the drop container or its
		// saved parent, while a dragged clone is destroyed.
		if (!cloneOnDrag)
		{
			mTouchID = int.MinValue;

			// Re-enable the collider
			if (mButton != null)
			{
				mButton.isEnabled = true;
			}
			else if (mCollider != null)
			{
				mCollider.enabled = true;
			}
			else if (mCollider2D != null)
			{
				mCollider2D.enabled = true;
			}

			// Is there a drop target?
			UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

			if (container != null)
			{
				// Container found -- parent this object to the container
				mTrans.parent = (container.reparentTarget != null) ? container.reparentTarget : container.transform;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0f;
				mTrans.localPosition = pos;
			}
			else
			{
				// No valid container under the cursor -- revert the item's parent
				mTrans.parent = mParent;
			}

			mParent = mTrans.parent;
			mGrid = NGUITools.FindInParents<UIGrid>(mParent);
			mTable = NGUITools.FindInParents<UITable>(mParent);
			
			// Re-enable the cached drag scroll view
			if (mDragScrollView != null)
				StartCoroutine(EnableDragScrollView());
			
			// Notify the widgets that the parent has changed
			NGUITools.MarkParentAsChanged(gameObject);
			
			if (mTable != null) mTable.repositionNow = true;
			if (mGrid != null) mGrid.repositionNow = false;

			OnDragDropEnd();
		}
		else NGUITools.Destroy(gameObject);

	}

}
