/*
 * Drags a shop entry out of the decorate UI and turns it into a 3D prefab on the restaurant floor.
 * While the cursor is low on screen, the entry follows the mouse in UI space. Once the cursor
 * rises, a prefab is spawned under Items, the entry's widgets are hidden, and main-camera raycasts
 * slide the prefab over Floor surfaces. On release the prefab is snapped to a map cell, filled
 * with item data, and handed to MakeSure, whose panel is then shown. The static dragIsEnd flag,
 * shared by all instances, allows one spawn until a release completes.
 */
using UnityEngine;

public class ExampleDragDropItem2 : UIDragDropItem
{
	/// <summary>
	/// prefab is what gets spawned, and prefabWidth and prefabHeight are copied into its MoveItem
	/// footprint.
	/// </summary>
	public GameObject prefab;
	public int itemId;
	public int prefabWidth;
	public int prefabHeight;
	private GameObject currentDrag;
	/// <summary>
	/// True while nothing has been spawned in the current drag; cleared on spawn and set again on
	/// release.
	/// </summary>
	private bool isCreated = true;

	UISprite backGroundSprite;
	UISprite moneySprite;
	UILabel howMuchLabel;
	UILabel countLabel;
	UISprite isNewSprite;
	UISprite vipSprite;
	UISprite vipLevel;
	CameraControll cc;
	UISprite itemSprite;
	Transform oldTrans;
	public Transform makeSure;//初始为空，在DecorateFillGrid里面的fillSubject实例化的时候传进来值

	public DecorateFillGrid dfg;//初始为空，在DecorateFillGrid里面的fillSubject实例化的时候传进来值

	public DecorateInputProcess dip;

	/// <summary>
	/// Caches the entry's own background sprite and the child widgets that are hidden during a 3D
	/// drag; the children IsNewSprite, Vip and VipLevel must exist.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		oldTrans = transform;

		backGroundSprite = transform.GetComponent<UISprite>();

		itemSprite=transform.Find("GoodsPicSprite").GetComponent<UISprite>();

		moneySprite=transform.Find("MoneySprite").GetComponent<UISprite>();

		howMuchLabel = transform.Find("HowMuchLabel").GetComponent<UILabel>();

		countLabel = transform.Find("CountLabel").GetComponent<UILabel>();

		isNewSprite = transform.Find("IsNewSprite").GetComponent<UISprite>();

		vipSprite = transform.Find("Vip").GetComponent<UISprite>();
		
		vipLevel = transform.Find("VipLevel").GetComponent<UISprite>();

		if (itemSprite == null) Debuger.LogError(gameObject.name + "'s child don't have a uisprite com!");

		cc = Camera.main.gameObject.GetComponent<CameraControll>();
	}



	/// <summary>
	/// Besides the usual drag preparation, this turns off the main camera's CameraControll so the
	/// view stays still; OnDragDropRelease turns it back on.
	/// </summary>
	protected override void OnDragDropStart ()
	{
		cc.enabled = false;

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
		if (tp != null) tp.enabled = false;
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		// Notify the widgets that the parent has changed
		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = false;
	}


	protected override void StartDragging ()
	{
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
				ExampleDragDropItem2 di = clone.GetComponent<ExampleDragDropItem2>();
				di.mDragging = true;
				// Start is run by hand so the clone's cached widgets exist before OnDragDropStart
				// and the first move.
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
		if (restriction == Restriction.PressAndHold && mPressed && !mDragging && mDragStartTime < RealTime.time)
			StartDragging();
	}
	
	protected override void OnDragDropMove (Vector2 delta)
	{
		// Input.mousePosition is measured from the bottom of the screen: at y 80 the entry still
		// follows the cursor, at y 150 the prefab is created. isCreated and the static dragIsEnd
		// limit this to one spawn per drag.
		if(Input.mousePosition.y>100&&isCreated&&dragIsEnd)
		{
			isCreated=false;

			dragIsEnd=false;

			GameObject ItemsRoot=GameObject.Find("Items");

			if(null==ItemsRoot)
			{
				Debuger.LogError("can't find Items");
			}

			currentDrag = NGUITools.AddChild(ItemsRoot, prefab);

			currentDrag.transform.localScale =ItemsRoot.transform.localScale;

			currentDrag.name = currentDrag.name+"1";

			currentDrag.GetComponent<MoveItem>().width=prefabWidth;

			currentDrag.GetComponent<MoveItem>().height=prefabHeight;

			// The spawned MoveItem gets the item's ShopType and the map's width and height from
			// dfg.Map.
			int type = ItemShopManager.GetSingleton().DecorateGoodsDir[itemId].ShopType;

			currentDrag.GetComponent<MoveItem>().type=type;

			currentDrag.GetComponent<MoveItem>().yHeight=dfg.Map.RestaurantHeight_Y;

			currentDrag.GetComponent<MoveItem>().xWidth=dfg.Map.RestaurantWidth_X;

			currentDrag.transform.Find("bottom").gameObject.SetActive(true);

			Vector3 currentpos=currentDrag.transform.localPosition;

			// Only the local y changes, to 0.4; x and z keep their spawn values.
			currentpos=new Vector3(currentpos.x,0.4f,currentpos.z);

			currentDrag.transform.localPosition=currentpos;

			//将克隆物品的背景和图标隐藏

			backGroundSprite.enabled = false;

			itemSprite.enabled = false;

			moneySprite.enabled = false;
			
			howMuchLabel.enabled = false;
			
			countLabel.enabled = false;

			isNewSprite.enabled = false;
			
			vipSprite.enabled = false;
			
			vipLevel.enabled = false;

			dfg.UIDown();
		}
		if(null!=currentDrag)
		{
			// Every Floor hit on the ray moves the prefab and reruns TestObjectCanPutOn2, so the
			// last Floor hit in the array decides the position.
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit[] hit = Physics.RaycastAll(ray);

			for (int i = 0; i < hit.Length; i++) {

				if (hit[i].transform.CompareTag("Floor")) {
					
					currentDrag.transform.position = hit[i].point;

                    currentDrag.GetComponent<MoveItem>().TestObjectCanPutOn2();

				}
			}



		}else{

			// Before a prefab exists, the entry itself stays visible and sits under the cursor
			// through the UI camera.
			backGroundSprite.enabled = true;
			
			itemSprite.enabled = true;	
			
			moneySprite.enabled = true;
			
			howMuchLabel.enabled = true;
			
			countLabel.enabled = true;
			mTrans.position = GameObject.Find("UI Root/Camera").camera.ScreenToWorldPoint(Input.mousePosition);
		}
	}



    protected override void OnDragEnd()
    {
        StopDragging(null);
    }

	/// <summary>
	/// isCreated is reset first so the next drag can spawn again.
	/// </summary>
	protected override void OnDragDropRelease (GameObject surface)
	{

		cc.enabled=true;

		isCreated=true;

		transform.position = oldTrans.position;

		if(null!=currentDrag)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit[] hit = Physics.RaycastAll(ray);
			
			for (int i = 0; i < hit.Length; i++) {
				
				if (hit[i].transform.CompareTag("Floor")) {
					
					
					currentDrag.transform.position = hit[i].point;

					Vector3 screenPos;
					// The hit point is snapped to a map cell: WorldPositionToMap45 turns it into a
					// cell of restaurant 1's map, and MapToWorldPosition returns that cell's world
					// position.
					Point i_j = raltavioGameGlobal.Singleton.Player.GetRestaurantById(1).Map.WorldPositionToMap45(hit[i].point);

					screenPos = raltavioGameGlobal.Singleton.Player.GetRestaurantById(1).Map.MapToWorldPosition(i_j);
					currentDrag.transform.position = screenPos;

                    currentDrag.GetComponent<MoveItem>().TestObjectCanPutOn2();

					// MakeSure receives the MoveItem, then SetData fills it with itemId and the id
					// from CalculateItemId, and the item is selected and its name written to
					// makeSure's Name label.
					makeSure.GetComponent<MakeSure>().Setdata(currentDrag.GetComponent<MoveItem>());

					int shopType=ItemShopManager.GetSingleton().DecorateGoodsDir[itemId].ShopType;

					currentDrag.GetComponent<MoveItem>().SetData(itemId,raltavioCommonFunction.Singleton.CalculateItemId(itemId),true,shopType);

					currentDrag.GetComponent<MoveItem>().isSelected=true;

					makeSure.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(currentDrag.GetComponent<MoveItem>().itemId).Name;

					/////**********(教学界面)**********////
					
					makeSure.gameObject.SetActive(true);

					// The tutorial advances only while the table-purchase step is active and the
					// snapped spot passes TestObjectCanPutOn2.
					if(TutorialManager.isInTutorialMode&&TutorialManager.singleton.isBuyTableTask()&&currentDrag.GetComponent<MoveItem>().TestObjectCanPutOn2())

                    {

						TutorialManager.singleton.NextTutorialStep();

                    }

					// Clearing currentDrag hands the prefab over to MakeSure, and the break keeps
					// later hits from moving it.
					currentDrag=null;									
					break;


				}

			}
		}
		
		// The entry's collider and button come back and its sprites are shown again, whether or
		// not a prefab was placed.
		GetComponent<BoxCollider> ().enabled = true;
		
		GetComponent<UIButton>().enabled=true;
		
		GetComponent<UIButton>().UpdateColor (true);
		
		itemSprite.enabled = true;		
		
		backGroundSprite.enabled = true;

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


		// Set last, after cleanup, so any entry can spawn a prefab on its next drag.
		dragIsEnd=true;
	}

	/// <summary>
	/// Static, so a single flag is shared by every ExampleDragDropItem2.
	/// </summary>
	private static bool dragIsEnd=true;
}
