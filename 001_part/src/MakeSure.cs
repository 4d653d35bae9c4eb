/*
 * Runs the confirm/cancel panel for placing furniture while decorating. It follows the dragged
 * MoveItem on screen. On confirm it records a new placement or moves an existing one, writing the
 * occupied cells into the grid's mapData through Map.ChangeRoadState. countGold and countRMB add
 * up the shop prices of items bought this session, and MoneyIsEnough compares them with the
 * player's gold and RMB to show a warning. Init must run before InitMoney, Confirm, CtrlZ or
 * MoneyIsEnough, because it fills Map, the labels, notenough and dfg. Setdata then names the item
 * that Confirm, CtrlZ and Rotation act on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MakeSure : MonoBehaviour
{
    private int itemId = 0;//小物品是itemID，大物品是tableId
    private int uuid = 0;//如果是物品，那uUID小于1.如果是桌子，会大于1
    /// <summary>
    /// Running totals of what this decorating session costs. Confirm adds a shop price when an item
    /// is bought, CtrlZ subtracts it on a refund, and InitMoney resets both to zero.
    /// </summary>
    public int countGold;
    public int countRMB;
    public UILabel money;
    public UILabel rmb;
    /// <summary>
    /// Warning object found by Init; MoneyIsEnough switches it and its children "RMB" and "Gold" on
    /// and off.
    /// </summary>
    private Transform notenough;

    /// <summary>
    /// Item being placed. Setdata sets it, and Confirm clears it at the end, which stops Update
    /// from following it.
    /// </summary>
    public MoveItem currentDrag = null;
    private DecorateFillGrid dfg = null;
    /// <summary>
    /// Map of the player's current restaurant, taken in Init; it converts between world positions
    /// and map cells and changes cell states.
    /// </summary>
    public raltavioGameObjectMap Map;

    public void InitMoney()
    {
        // Zeroes both totals and their labels and hides the warning; notenough must already be
        // found by Init.
        countGold = 0;
        countRMB = 0;
        money.text = countGold.ToString();
        rmb.text = countRMB.ToString();
        notenough.gameObject.SetActive(false);
    }
    /// <summary>
    /// The price goes to the total chosen by priceType: 7 adds to gold, 6 to RMB, and any other
    /// value changes nothing. A negative price lowers the total; for example, ChangeMoney(7, 300)
    /// with countGold 200 gives 500 and the label shows "500".
    /// </summary>
    public void ChangeMoney(int priceType, int price)
    {
        if (priceType == 7)
        {
            countGold += price;
            money.text = countGold.ToString();
        }
        else if (priceType == 6)
        {
            countRMB += price;
            rmb.text = countRMB.ToString();
        }
        else
        {
            return ;
        }
        
    }
    public void Init()
    {
        // The restaurant is looked up by the player's NowReataurantID, so every later placement
        // uses that restaurant's map.
        Map = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Map;

 
        // All lookups are relative to this object's parent, so the panel must sit beside TipMoney
        // and FurnitureGoods in the hierarchy.
        money = transform.parent.Find("TipMoney/MoneyLabel").GetComponent<UILabel>();
        rmb = transform.parent.Find("TipMoney/YuanbaoLabel").GetComponent<UILabel>();
        notenough = transform.parent.Find("TipMoney/MoneyNotEnough");
        if (money == null)
        {
            Debuger.LogError ("can't find MoneyNotEnough");
        }

        // dfg supplies tempItemData, depot, mapData and m_grid, which Confirm and CtrlZ read and
        // change.
        dfg = transform.parent.Find("FurnitureGoods/Table").GetComponent<DecorateFillGrid>();
        if (dfg == null)
        {
            Debuger.LogError("can't find decoratefillgrid");
        }
    }

    //跟随移动
    void Update()
    {
        // Each frame while an item is dragged, its world position goes to screen space through the
        // main camera and back to world space through the UI camera, so the panel stays over the
        // item.
        if (currentDrag != null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(currentDrag.transform.position);
            // Depth is set to 0 so the point is placed relative to the UI camera rather than at
            // the item's distance from the main camera.
            pos = new Vector3(pos.x, pos.y, 0);
            transform.position = GameObject.Find("UI Root/Camera").camera.ScreenToWorldPoint(pos);
        }
    }
    public void Setdata(MoveItem drag)
    {
        currentDrag = drag;
    }

    //确认物品放置
    public void Confirm(GameObject pgo = null, bool isFromFinish = false)
    {
        // Nothing happens until Setdata has named an item. A uuid missing from tempItemData means
        // a new item from the shop or storage; a known uuid means a placed item is being moved.
        if (currentDrag == null)
        {
            return;
        }
        //假如是增加的，先检查是否解锁，按底部的排放规则生成物品在底部，再检查是否有钱购买
        if (!dfg.tempItemData.ContainsKey(currentDrag.uuid))
        {
            // If the new item doesn't fit, the else branch destroys it and nothing is recorded or
            // charged.
            if (currentDrag.TestObjectCanPutOn2())//测试是否能放下
            {
                
                // bl stays true unless the VIP check fails, and only a true bl records the
                // placement.
                bool bl = true;
                // A stored copy is used before buying. The depot count and the tile's count label
                // drop by one, and the label is hidden at zero: "2" becomes "1", "1" becomes
                // hidden.
                if (dfg.depot.ContainsKey(currentDrag.itemId))//如果是，优先使用仓库存储的物品
                {
                    dfg.depot[currentDrag.itemId].CurrentNum--;
                    Transform obj = transform.parent.Find("FurnitureGoods/Scroll View/Grid/" + currentDrag.itemId);
                    if (obj != null)
                    {
                        UILabel il = obj.Find("CountLabel").GetComponent<UILabel>();
                        // Convert.ToInt32 throws a FormatException if the label text isn't a
                        // number.
                        int num = Convert.ToInt32(il.text);
                        num--;
                        if (num == 0)
                        {
                            il.gameObject.SetActive(false);
                        }
                        else
                        {
                            il.gameObject.SetActive(true);
                            il.text = num.ToString();
                        }
                        
                    }
                    // The entry is dropped at zero so later ContainsKey checks treat the item as
                    // out of storage.
                    if (dfg.depot[currentDrag.itemId].CurrentNum == 0)//被使用后，如果物品数量为0，需要在Dic中去除，
                    {
                        dfg.depot.Remove(currentDrag.itemId);

                    }
                }
                else//购买货币加减
                {

                    // A bought item needs the player's VipLevel to reach the shop entry's
                    // VipLevel. The price then goes to the gold total for PriceType 7 or the RMB
                    // total for 6, and any other type adds nothing. The dictionary indexer throws
                    // KeyNotFoundException if itemId has no shop entry.
                    if (raltavioGameGlobal.Singleton.Player.VipLevel >= ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].VipLevel)
                    {
                          if (ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].PriceType == 7)
                            {
                                
                                countGold += ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].Price;
                                money.text = countGold.ToString();
                            }
                            else if (ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].PriceType == 6)
                            {
                                countRMB += ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].Price;
                                rmb.text = countRMB.ToString();
                            }
          
                    }
                    else
                    {
                        Destroy(currentDrag.gameObject);
                        MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "Vip等级不够！", null, null);
                        bl = false;
                    }
                    
                }
                if(bl)
                {
                    
                    MyDirection direction;
                    // Rotation only sets y to 0 or -90, and Unity reads -90 back as 270. So only a
                    // y of 0 counts as up, and every other angle counts as left.
                    if (Mathf.Abs(currentDrag.transform.eulerAngles.y) < 0.1)//方向
                    {
                        direction = MyDirection.up;
                    }
                    else
                    {
                        direction = MyDirection.left;
                    }
                    Point p = Map.WorldPositionToMap45(currentDrag.transform.position);
                    // The new record's ItemID becomes its key in tempItemData and the item's uuid.
                    // That uuid is what sends a later Confirm or CtrlZ down the already-placed
                    // branch; Add throws ArgumentException if the key already exists.
                    bgoFurnishingsData fur = new bgoFurnishingsData(Map.HostRestaurant.Item, currentDrag.itemId, p.x, p.y, direction , false);//成功放下后生成数据
                    dfg.tempItemData.Add(fur.ItemID, fur);
                    currentDrag.uuid = fur.ItemID;//将uuid赋值给物品
                    // Up covers rows y to y+height-1 and columns x to x+width-1 of mapData,
                    // indexed [row, column]. Each cell gets the value ChangeRoadState returns
                    // after setting state 1. For example, a width-2, height-1 piece at x 3, y 5
                    // marks [5,3] and [5,4].
                    if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.up)//将地图占用数据发送给生成数据，上传数据库需要
                    {
                        for (int i = 0; i < currentDrag.height; i++)
                        {
                            for (int j = 0; j < currentDrag.width; j++)
                            {
                                dfg.mapData[dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j, 1);
                            }
                        }
                    }
                    else if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.left)
                    {
                        // Left swaps the axes and grows downward: rows y-1 down to y-width and
                        // columns x to x+height-1. The same piece turned left at x 3, y 5 marks
                        // [4,3] and [3,3].
                        for (int i = 0; i < currentDrag.height; i++)
                        {
                            for (int j = 0; j < currentDrag.width; j++)
                            {
                                dfg.mapData[dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i, 1);
                            }
                        }
                    }
                    // The tutorial moves on only in tutorial mode during isTask2001_5; when called
                    // with isFromFinish, GotoTutorial(6) runs before NextTutorialStep.
                    if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTask2001_5())
                    {
                        if (isFromFinish)
                        {
                            TutorialManager.singleton.GotoTutorial(6);

                        }


                        TutorialManager.singleton.NextTutorialStep();
                    }
                }
                
            }
            else
            {
                //如果放不下，会走到这里，这里是新手引导用的
                if(TutorialManager.isInTutorialMode)
                {
                    // For either listed tutorial task, a failed fit jumps with GotoTutorial(3) and
                    // then advances a step, before the object is destroyed below.
                    if (TutorialManager.singleton.isTheTask(2001, 5) || TutorialManager.singleton.isTheTask(2001, 4))
                    {

                        TutorialManager.singleton.GotoTutorial(3);
                        

                        TutorialManager.singleton.NextTutorialStep();
                    }
                }
                GameObject.Destroy(currentDrag.gameObject);  
                
            }
        }
        else//如果是工具箱中的物品
        {
            // A placed item that fits gets its record's x, y and Direction overwritten from its
            // new cell and rotation, and the cells of its new footprint are marked with state 1.
            if(currentDrag.TestObjectCanPutOn2())
            {
                Point p = Map.WorldPositionToMap45(currentDrag.transform.position);
                dfg.tempItemData[currentDrag.uuid].x = p.x;
                dfg.tempItemData[currentDrag.uuid].y = p.y;
                MyDirection direction;
                if (Mathf.Abs(currentDrag.transform.eulerAngles.y) < 0.1)//方向
                {
                    direction = MyDirection.up;
                }
                else
                {
                    direction = MyDirection.left;
                }
                dfg.tempItemData[currentDrag.uuid].Direction = direction;
                if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.up)
                {
                    for (int i = 0; i < currentDrag.height; i++)
                    {
                        for (int j = 0; j < currentDrag.width; j++)
                        {
                            dfg.mapData[dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j, 1);
                        }
                    }
                }
                else if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.left)
                {
                    for (int i = 0; i < currentDrag.height; i++)
                    {
                        for (int j = 0; j < currentDrag.width; j++)
                        {
                            dfg.mapData[dfg.tempItemData[currentDrag.uuid].y - j - 1 , dfg.tempItemData[currentDrag.uuid].x + i] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i, 1);
                        }
                    }
                }
            }
            else//不能放下就回到原位
            {
                // An item that doesn't fit goes back to its recorded cell and rotation (0 for up,
                // -90 for left). The fit test is run again for the restored pose, and its recorded
                // footprint is marked again.
                Point oPoint = new Point(dfg.tempItemData[currentDrag.uuid].x,dfg.tempItemData[currentDrag.uuid].y);
                Vector3 point = Map.MapToWorldPosition(oPoint);
                currentDrag.transform.position = point;
                if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.up)
                {
                    currentDrag.transform.eulerAngles = Vector3.zero;
                }
                else if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.left)
                {
                    currentDrag.transform.eulerAngles = new Vector3(0, -90, 0);
                }
                currentDrag.TestObjectCanPutOn2();
                if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.up)
                {
                    for (int i = 0; i < currentDrag.height; i++)
                    {
                        for (int j = 0; j < currentDrag.width; j++)
                        {
                            dfg.mapData[dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j, 1);
                        }
                    }
                }
                else if (dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.left)
                {
                    for (int i = 0; i < currentDrag.height; i++)
                    {
                        for (int j = 0; j < currentDrag.width; j++)
                        {
                            dfg.mapData[dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i, 1);
                        }
                    }
                }
            }
           
        }
        //刷新金币数量
        MoneyIsEnough();
        // Both branches end here: the warning is refreshed, the panel hidden and the shop grid
        // flagged to lay itself out again.
        transform.gameObject.SetActive(false);
        if (dfg.m_grid!=null)
        {
            dfg.m_grid.repositionNow = true;
        }

        
        if(currentDrag!=null)
        {
            // The item's "bottom" child is hidden, the item is set down at local height 0 and the
            // placement effect is played.
            currentDrag.transform.Find("bottom").gameObject.SetActive(false);
            Vector3 v = currentDrag.transform.localPosition;
            v = new Vector3(v.x, 0, v.z);
            currentDrag.transform.localPosition = v;
            AddEffect(currentDrag.itemId);
        }
        bool canAdd = false;
        // The grid tile stays while a copy is left in storage. Otherwise a piece that can't
        // be bought has its tile removed after this placement.
        if(dfg.depot.ContainsKey(currentDrag.itemId)&&dfg.depot[currentDrag.itemId].CurrentNum>0)
        {
            canAdd = true;
        }
        // The tile is found by an absolute path from "UISystem", unlike the relative paths
        // elsewhere. It is taken out of m_grid before DestroyImmediate, so the grid no longer
        // lists it.
        if(ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].CanBuy == false && !canAdd)
        {
            Transform findobj = GameObject.Find("UISystem").transform.Find("Decorate/FurnitureGoods/Scroll View/Grid");
            Transform tr = findobj.Find(currentDrag.itemId.ToString());
            if(tr !=null)
            {
                dfg.m_grid.RemoveChild(tr);
                DestroyImmediate(tr.gameObject);

            }
        }


        // dfg.UIUp runs only when a pgo is passed in.
        if (pgo != null)
        {
            dfg.UIUp();
        }
        
        // Clearing currentDrag ends the following in Update, and the camera control is switched
        // back on for normal view movement.
        currentDrag.isSelected = false;
        currentDrag = null;

        Camera.main.GetComponent<CameraControll>().enabled = true;
    }

    //取消放置按钮
    public void CtrlZ()
    {
        // A uuid missing from tempItemData means the item was never recorded, so it is only
        // destroyed. Otherwise the cost is refunded or a copy goes back to storage, its cells are
        // freed and its record is removed.
        dfg.UIUp();
        
        Transform content = null;
        if (!dfg.tempItemData.ContainsKey(currentDrag.uuid))//如果不存在语句块中，是工具箱中的物品
        {
            DestroyImmediate(currentDrag.gameObject);
        }
        else
        {
            // These counts decide whether the cancelled copy was bought. osameid counts saved
            // items with this TempID, asameid counts records in tempItemData, and warehouse is the
            // saved count in Player.Depot.
            int osameid = 0;//场景中相同的id道具数
            int asameid = 0;//总共的相同id道具数
            int warehouse = 0;
            foreach (KeyValuePair<int, bgoItemData> item in dfg.Item.ItemData)
            {
                if (item.Value.TempID == currentDrag.itemId)
                {
                    osameid++;
                }

            }
            foreach (KeyValuePair<int, bgoFurnishingsData> item in dfg.tempItemData)
            {
                if (item.Value.TempID == currentDrag.itemId)
                {
                    asameid++;
                }

            }

            if (dfg.Player.Depot.ContainsKey(currentDrag.itemId))
            {
                warehouse = dfg.Player.Depot[currentDrag.itemId].CurrentNum;
            }
            else
            {
                warehouse = 0;
            }
            // More copies placed than owned means this one was bought, so its price comes off the
            // total. With 1 saved, 0 in storage and 2 placed, 2 > 1 gives a refund; with 1 in
            // storage, 2 > 2 fails and the copy goes to storage.
            if (asameid > (osameid + warehouse))//放下时使用商店数据
            {
                if (ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].PriceType == 7)
                {
                    
                    countGold -= ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].Price;
                    money.text = countGold.ToString();
                }
                else if (ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].PriceType == 6)
                {
                    countRMB -= ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId].Price;
                    rmb.text = countRMB.ToString();
                }
            }
            else//如果放下取消时，显示的是仓库数据
            {
                // The copy returns to dfg.depot; a missing entry is created with a count of 1.
                if (dfg.depot.ContainsKey((currentDrag.itemId)))//存在在的话加一
                {
                    dfg.depot[currentDrag.itemId].CurrentNum += 1;
                }
                else
                {
                    //不存在的话新建一个
                    bgoDepotData b = new bgoDepotData(dfg.Player, currentDrag.itemId, 1);
                    dfg.depot.Add(currentDrag.itemId, b);
                }
                ItemShop fd = ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId];
                // The tile is updated only when the current tab number equals the item's ShopType.
                if (dfg.currentTableNum == fd.ShopType)
                {
                    content = transform.parent.Find("FurnitureGoods/Scroll View/Grid/");

                    Transform tr = null;
                    tr = content.Find(currentDrag.itemId.ToString());
                    // With no tile, a new one is built from the "Decorate/Goods" prefab. It is
                    // named after itemId so later Find calls by name reach it, marked as not for
                    // sale with its price sprite hidden, and given the storage count.
                    if (tr == null)//右下角仓库内没有该物品的时候
                    {
                        Debuger.LogError ("在场景中删除了一个非卖品，在仓库中加上一个非卖品");
                        GameObject obj = (GameObject)Resources.Load("Decorate/Goods");
                        GameObject newObj = (GameObject)Instantiate(obj);
                        newObj.name = currentDrag.itemId.ToString();
                        newObj.transform.parent = content;
                        newObj.transform.localScale = Vector3.one;
                        newObj.transform.localPosition = Vector3.zero;
                        ItemShop fd1 = ItemShopManager.GetSingleton().DecorateGoodsDir[currentDrag.itemId];
                        newObj.transform.Find("GoodsPicSprite").GetComponent<UISprite>().spriteName = fd1.icon;
                        newObj.transform.Find("HowMuchLabel").GetComponent<UILabel>().text = "非卖品";
                        newObj.transform.Find("MoneySprite").gameObject.SetActive(false);
                        UILabel il = newObj.transform.Find("CountLabel").GetComponent<UILabel>();
                        il.gameObject.SetActive(true);
                        il.text = dfg.depot[currentDrag.itemId].CurrentNum.ToString();
                        // The drag component is wired like a normal shop tile: the model prefab,
                        // this panel, the input process, dfg and the footprint size.
                        ExampleDragDropItem2 edi = newObj.GetComponent<ExampleDragDropItem2>();
                        edi.prefab = (GameObject)Resources.Load("Restaurant/Furnishings/" + fd1.model);
                        edi.itemId = currentDrag.itemId;
                        edi.makeSure = transform;
                        edi.dip = transform.parent.Find("FurnitureGoods").GetComponent<DecorateInputProcess>();
                        // The item's AttributeId picks its TableData, whose Width becomes
                        // prefabWidth and whose Length becomes prefabHeight.
                        int tbleId = ItemDataManager.GetSinglenton().GetData(currentDrag.itemId).AttributeId;
                        edi.prefabWidth = TableDataManager.GetSinglenton().GetData(tbleId).Width;
                        edi.prefabHeight = TableDataManager.GetSinglenton().GetData(tbleId).Length;

                        edi.dfg = transform.parent.Find("FurnitureGoods/Table").GetComponent<DecorateFillGrid>();
                        content.GetComponent<UIGrid>().repositionNow = true;
                    }
                    else
                    {
                        UILabel il = tr.Find("CountLabel").GetComponent<UILabel>();
                        il.text = dfg.depot[currentDrag.itemId].CurrentNum.ToString();
                        il.gameObject.SetActive(true);
                    }
                }
            }

            // The footprint is released with state 0, using the same cell formulas as Confirm.
            // This must happen before Remove, because the loops read the record's x, y and
            // Direction.
            if (dfg.tempItemData.ContainsKey(currentDrag.uuid) && dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.up)
            {
                for (int i = 0; i < currentDrag.height; i++)
                {
                    for (int j = 0; j < currentDrag.width; j++)
                    {
                        dfg.mapData[dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y + i, dfg.tempItemData[currentDrag.uuid].x + j, 0);
                    }
                }
            }
            else if (dfg.tempItemData.ContainsKey(currentDrag.uuid) && dfg.tempItemData[currentDrag.uuid].Direction == MyDirection.left)
            {
                for (int i = 0; i < currentDrag.height; i++)
                {
                    for (int j = 0; j < currentDrag.width; j++)
                    {
                        dfg.mapData[dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i] = Map.ChangeRoadState(dfg.tempItemData[currentDrag.uuid].y - j - 1, dfg.tempItemData[currentDrag.uuid].x + i, 0);
                    }
                }
            }
            dfg.tempItemData.Remove(currentDrag.uuid);
        }
        // The item is destroyed at once, and the panel is then closed the same way as in Confirm.
        if (currentDrag != null)
        {
            DestroyImmediate(currentDrag.gameObject);
        }
        
        MoneyIsEnough();
        transform.gameObject.SetActive(false);
        if (dfg.m_grid != null)
        {
            dfg.m_grid.repositionNow = true;
        }
        currentDrag.isSelected = false;
        Camera.main.GetComponent<CameraControll>().enabled = true;
    }
    public void MoneyIsEnough()
    {
        // With both totals at zero the warning is hidden. Otherwise a total counts as short only
        // when it is positive and above RoleGold or RoleRMB, so negative totals left by refunds
        // never show the warning.
        bool enoughGold = true;
        bool enoughRMB = true;
        if(countGold == 0 && countRMB ==0)
        {
            notenough.gameObject.SetActive(false);
            return;
        }
        if (countGold > 0 && countGold >raltavioGameGlobal.Singleton.Player.RoleGold)
        {
            enoughGold = false;
        }
        if (countRMB > 0 && countRMB > raltavioGameGlobal.Singleton.Player.RoleRMB)
        {
            enoughRMB = false;
        }
        // This local rmb is the warning's child Transform, not the rmb label field. An RMB
        // shortfall shows it and returns early, so the Gold child is not touched in that case.
        Transform rmb = notenough.Find("RMB");
        if(!enoughRMB)
        {
            if(rmb == null)
            {
                Debuger.LogError ("Can't find RMB");
            }
            else
            {
                rmb.gameObject.SetActive(true);
            }
            notenough.gameObject.SetActive(true);
            return ;
        }
        else
        {
            rmb.gameObject.SetActive(false);
        }
        // Example: countGold 500 with RoleGold 300 and countRMB 0 hides the RMB child, shows the
        // Gold child and shows the warning.
        Transform gold = notenough.Find("Gold");
        if(!enoughGold)
        {
            if (gold == null)
            {
                Debuger.LogError ("Can't find Gold");
            }
            else
            {
                gold.gameObject.SetActive(true);
            }
            notenough.gameObject.SetActive(true);
            return;
        }
        else
        {
            gold.gameObject.SetActive(false);
        }
        notenough.gameObject.SetActive(false);
        return;
    }
    public void Rotation()
    {
        // Switches between y 0 and -90 and then reruns the fit test, so the check matches the new
        // direction.
        if (Mathf.Abs(currentDrag.transform.eulerAngles.y) < 0.1)
        {
            currentDrag.transform.eulerAngles = new Vector3(0, -90, 0);
            currentDrag.TestObjectCanPutOn2();
        }
        else
        {
            currentDrag.transform.eulerAngles = Vector3.zero;
            currentDrag.TestObjectCanPutOn2();
        }
    }
    //摆放特效
    public void AddEffect(int itemId)
    {
        // The placement effect needs itemId to lead to an ItemData, then through AttributeId to a
        // TableData with TypeId 1. Width 1 plays the single effect and width 2 the double; any
        // other width is logged. A missing ItemData returns early, and a missing TableData is only
        // logged.
        ItemData item = ItemDataManager.GetSinglenton().GetData(itemId);
        if(item == null)
        {
            Debuger.LogError("ItemDataManager list have no the table,the id is " + itemId);
            return;
        }
        TableData table = TableDataManager.GetSinglenton().GetData(item.AttributeId);
        if (table == null)
        {
            Debuger.LogError("table list have no the table,the id is " + item.AttributeId);
        }
        else if(table.TypeId == 1)
        {
            if(table.Width == 1)
            {
                GameObject singleObj = (GameObject)Resources.Load("Particle/UI/Zhuangxiu/Single");
                GameObject single = (GameObject)Instantiate(singleObj);
                // The effect is attached to currentDrag, so this runs only while an item is set.
                // It sits at the item's local origin and is destroyed after 3 seconds.
                single.transform.parent = currentDrag.transform;
                single.transform.localPosition = Vector3.zero;
                single.transform.localScale = Vector3.one;
                single.transform.localRotation = Quaternion.identity;
                Destroy(single, 3);
            }
            else if (table.Width == 2)
            {
                GameObject doubleObj = (GameObject)Resources.Load("Particle/UI/Zhuangxiu/Double");
                GameObject doub = (GameObject)Instantiate(doubleObj);
                doub.transform.parent = currentDrag.transform;
                doub.transform.localPosition = Vector3.zero;
                doub.transform.localScale = Vector3.one;
                doub.transform.localRotation = Quaternion.identity;
                Destroy(doub, 3);
            }
            else
            {
                Debuger.LogError("config have a error,id is "+itemId+" in Table");
            }
        }
        
    }
    
}
