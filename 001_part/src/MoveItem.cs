/*
 * Lets a furniture piece be picked up, dragged and dropped on the restaurant grid while
 * ConstValue.isDecorateMode is set. Its handlers match the messages ProcessInput3D broadcasts.
 * OnPressed stores the offset between the item and the floor point under the pointer. OnClick
 * makes the item MakeSure's current drag target, frees its recorded cells with RestMap and tests
 * placement. OnDragByRay moves the item along the floor and re-tests it each frame, and OnRelease
 * snaps it to a grid cell. TestObjectCanPutOn2 tints each child of the "bottom" object and reports
 * whether every one passed, reading the map data held by the DecorateFillGrid reference dfg.
 */
using UnityEngine;

public class MoveItem : CanBeDragObject
{
    public int itemId;
    public int uuid;
    public int type;
    public bool isFromShop;
    /// <summary>
    /// Footprint size in cells. RestMap and TestObjectCanPutOn2 read it, and SetData does not set
    /// it.
    /// </summary>
    public int width;
    public int height;
    /// <summary>
    /// Both are overwritten from the current restaurant map on every TestObjectCanPutOn2 call.
    /// </summary>
    public int xWidth;
    public int yHeight;

    public DecorateFillGrid dfg;

    /// <summary>
    /// Set by OnClick. Drag and release act only while this is true and MakeSure's currentDrag is
    /// this item.
    /// </summary>
    public bool isSelected = false;

    //偏移值
    public Vector3 offest = Vector3.zero;
    public CameraControll cc;
    /// <summary>
    /// MakeSure panel found under UISystem/Decorate. Its currentDrag field records which item is
    /// being placed.
    /// </summary>
    private MakeSure ms;

    void OnLevelWasLoaded()
    {
        // Scene references are only looked up in the UI scene. In other levels cc, dfg and ms stay
        // unset, and the handlers below dereference them.
        if (Application.loadedLevel == (int)ScenesLevel.UI)
        {
            cc = Camera.main.gameObject.GetComponent<CameraControll>();
            
            Transform fg = GameObject.Find("UI Root/Camera/Panel").transform.Find("UISystem/Decorate/FurnitureGoods/Table");
            if (fg == null)
            {
                Debuger.LogError("can't find Decorate/FurnitureGoods/Table");
            }
            dfg = fg.GetComponent<DecorateFillGrid>();
            if (dfg == null)
            {
                Debuger.LogError("can't find DecorateFillGrid com");
            }

            GameObject ui = GameObject.Find("UISystem");
            if (ui == null)
            {
                Debuger.LogError("can't find UISystem");
                return;
            }

            Transform dec = ui.transform.Find("Decorate");

            ms = dec.Find("MakeSure").GetComponent<MakeSure>();
        }
    }

	// Use this for initialization
	void Awake () 
    {
        // Runs the same scene lookups as OnLevelWasLoaded, once when the component is created.
        // Outside the UI scene the references stay unset.
        if (Application.loadedLevel == (int)ScenesLevel.UI)
        {
            cc = Camera.main.gameObject.GetComponent<CameraControll>();
            Transform fg = GameObject.Find("UI Root/Camera/Panel").transform.Find("UISystem/Decorate/FurnitureGoods/Table");
            dfg = fg.GetComponent<DecorateFillGrid>();
            if (dfg == null)
            {
                Debuger.LogError("can't find DecorateFillGrid com");
            }

            GameObject ui = GameObject.Find("UISystem");
            if (ui == null)
            {
                Debuger.LogError("can't find UISystem");
                return;
            }

            Transform dec = ui.transform.Find("Decorate");

            ms = dec.Find("MakeSure").GetComponent<MakeSure>();
        }
	}

    /// <summary>
    /// 设置MoveItem的网格数据
    /// </summary>
    /// <param name="_itemid"></param>
    /// <param name="_uuid"></param>
    /// <param name="isFrom"></param>
    /// <param name="_type"></param>
    public void SetData(int _itemid, int _uuid, bool isFrom,int _type)
    {
        // Stores identity only. width and height must already hold the footprint before RestMap or
        // TestObjectCanPutOn2 run.
        itemId = _itemid;
        uuid = _uuid;
        isFromShop = isFrom;
        type = _type;

    }

    /// <summary>
    /// 测试是否可以放下
    /// </summary>
    /// <returns></returns>
    public bool TestObjectCanPutOn2()
    {
        // Stays true only if every bottom cell passes. A failing cell clears it, but the loop goes
        // on so every cell still gets a material.
        bool flag = true;

        // The children of "bottom" are read in child order as a grid with rows of width + 2 cells.
        Transform bottom = transform.Find("bottom");
        int childCount = bottom.childCount;

        Vector3 pos = transform.position;
        // Grid cell under the item's pivot. In the unrotated case the checked area starts one cell
        // before it on both axes.
        Point point = dfg.Map.WorldPositionToMap45(pos);

        raltavioGameObjectMap map = raltavioDrawGameObject.Singleton.CurrentRestaurant.Map;
        int kitchenWidth = map.KitchenWidth_X;
        yHeight = map.RestaurantHeight_Y;
        xWidth = map.RestaurantWidth_X;
        int kitchenHeight = map.KitchenHeight_Y;

        // In the unrotated case, row r adds to the map row x and column c adds to the map column
        // y. For width 2 at point (3,4), positionX is 2 and positionY is 3; child 5 gives r 1 and
        // c 1, which is cell x 4, y 3.
        if (Mathf.Abs(transform.eulerAngles.y) < 0.1f)
        {
            int positionX = point.x - 1;
            int positionY = point.y - 1;

            for (int i = 0; i < childCount; i++)
            {
                MeshRenderer mr = bottom.transform.GetChild(i).GetComponent<MeshRenderer>();

                //计算列偏移
                int r = i / (width + 2);
                //计算行偏移
                int c = i - (r * (width + 2));
                
                int x = positionY + r;
                int y = positionX + c;
                // For a cell inside the map, any cell outside the kitchen corner (the last
                // kitchenWidth columns together with the last kitchenHeight rows) passes only if
                // mapData marks it as customer road.
                if (x >= 0 && x < yHeight && y >= 0 && y < xWidth )
                {
                    if (y < xWidth - kitchenWidth || x < yHeight - kitchenHeight)
                    {
                        if (dfg.Map.IsCustomerRoad(dfg.mapData[x, y]))
                        {
                            mr.material = ConstValue.matCan;
                        }
                        else
                        {
                            mr.material = ConstValue.matNotCan;
                            flag = false;
                        }
                    }
                    else
                    {
                        // Inside the kitchen corner only type 2 can pass, and only on the corner's
                        // first row or column, where the bound is one cell wider. The -1..yHeight
                        // test always holds here for an in-map cell.
                        if (type == 2)
                        {
                            if (x >= -1 && x <= yHeight && y >= -1 && y <= xWidth)
                            {
                                if (y < xWidth - kitchenWidth + 1 || x < yHeight - kitchenHeight + 1)
                                {
                                    mr.material = ConstValue.matCan;
                                }
                                else
                                {
                                    mr.material = ConstValue.matNotCan;
                                    flag = false;
                                }
                            }
                            else
                            {
                                mr.material = ConstValue.matNotCan;
                                flag = false;
                            }
                        }
                        else
                        {
                            mr.material = ConstValue.matNotCan;
                            flag = false;
                        }
                    }
                }
                else
                {
                    // Outside the map only type 2 can pass. It passes for cells at most one beyond
                    // an edge that reach no deeper into the kitchen corner than its first row or
                    // column, and mapData is never read for them.
                    if (type == 2)
                    {
                        if (x >= -1 && x <= yHeight && y >= -1 && y <= xWidth)
                        {
                            if (y < xWidth - kitchenWidth + 1 || x < yHeight - kitchenHeight + 1)
                            {
                                mr.material = ConstValue.matCan;
                            }
                            else
                            {
                                mr.material = ConstValue.matNotCan;
                                flag = false;
                            }
                        }
                        else
                        {
                            mr.material = ConstValue.matNotCan;
                            flag = false;
                        }
                    }
                    else
                    {
                        mr.material = ConstValue.matNotCan;
                        flag = false;
                    }
                }
            }
        }
        else
        {
            // In the rotated case positionY is not shifted, row r advances the map column y and
            // column c steps the map row x backwards. For width 2 at point (3,4), positionX is 2
            // and positionY is 4; child 5 gives x 3, y 3.
            int positionX = point.x - 1;
            int positionY = point.y ;

            for (int i = 0; i < childCount; i++)
            {
                MeshRenderer mr = bottom.transform.GetChild(i).GetComponent<MeshRenderer>();

                //计算列偏移
                int r = i / (width + 2);
                //计算行偏移
                int c = i - (r * (width + 2));

                int x = positionY - c;
                int y = positionX + r;


                // The rotated cell is checked with the same pass rules as the unrotated branch.
                if (x >= 0 && x < yHeight && y >= 0 && y < xWidth )
                {
                    if (y < xWidth - kitchenWidth || x < yHeight - kitchenHeight)
                    {
                        if (dfg.Map.IsCustomerRoad(dfg.mapData[x, y]))
                        {
                            mr.material = ConstValue.matCan;
                        }
                        else
                        {
                            mr.material = ConstValue.matNotCan;
                            flag = false;
                        }

                    }
                    else
                    {
                        if (type == 2)
                        {
                            if (x >= -1 && x <= yHeight && y >= -1 && y <= xWidth)
                            {
                                if (y < xWidth - kitchenWidth + 1 || x < yHeight - kitchenHeight + 1)
                                {
                                    mr.material = ConstValue.matCan;
                                }
                                else
                                {
                                    mr.material = ConstValue.matNotCan;
                                    flag = false;
                                }
                            }
                            else
                            {
                                mr.material = ConstValue.matNotCan;
                                flag = false;
                            }
                        }
                        else
                        {
                            mr.material = ConstValue.matNotCan;
                            flag = false;
                        }
                    }
                }
                else
                {
                    if (type == 2)
                    {
                        if (x >= -1 && x <= yHeight && y >= -1 && y <= xWidth   )
                        {
                            if (y < xWidth - kitchenWidth + 1 || x < yHeight - kitchenHeight + 1)
                            {
                                mr.material = ConstValue.matCan;
                            }
                            else
                            {
                                mr.material = ConstValue.matNotCan;
                                flag = false;
                            }
                        }
                        else
                        {
                            mr.material = ConstValue.matNotCan;
                            flag = false;
                        }
                    }
                    else
                    {
                        mr.material = ConstValue.matNotCan;
                        flag = false;
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// 把地图恢复
    /// </summary>
    public void RestMap()
    {
        // Resets the cells recorded for this uuid in tempItemData by writing ChangeRoadState(...,
        // 0) back into mapData. Nothing happens if the uuid has no entry. Facing up, the footprint
        // covers rows y to y + height - 1 and columns x to x + width - 1.
        if (dfg.tempItemData.ContainsKey(uuid) && dfg.tempItemData[uuid].Direction == MyDirection.up)
        {
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    dfg.mapData[dfg.tempItemData[uuid].y + i, dfg.tempItemData[uuid].x + j] = dfg.Map.ChangeRoadState(dfg.tempItemData[uuid].y + i, dfg.tempItemData[uuid].x + j, 0);
                }
            }
        }
        else if (dfg.tempItemData.ContainsKey(uuid) && dfg.tempItemData[uuid].Direction == MyDirection.left)
        {
            // Facing left, the footprint is turned: width counts rows downward from y - 1 and
            // height counts columns from x. At x 5, y 8 with width 2 and height 3, this resets
            // rows 7 and 6 in columns 5 to 7.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    dfg.mapData[dfg.tempItemData[uuid].y - j - 1, dfg.tempItemData[uuid].x + i] = dfg.Map.ChangeRoadState(dfg.tempItemData[uuid].y - j - 1, dfg.tempItemData[uuid].x + i, 0);
                }
            }
        }
    }

    public override void OnPressed(InputInfo inputInfo)
    {
        if (ConstValue.isDecorateMode)
        {
            // An item resting at height 0.4 (between 0.35 and 0.45) is lifted to 0.6 when pressed.
            if (transform.position.y > 0.35f)
            {
                if (transform.position.y < 0.45f)
                {
                    transform.position = new Vector3(transform.position.x, 0.6f, transform.position.z);
                }
            }

            // 计算拖拽的偏移
            Ray ray = Camera.main.ScreenPointToRay(inputInfo.mouseDownPosition);
            // Stores the offset from the floor point to the item, flattened to the ground plane,
            // so a drag keeps the point where the item was grabbed. With several floor hits the
            // last one wins; with none, the previous offset stays.
            RaycastHit[] hits = Physics.RaycastAll(ray);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.CompareTag("Floor"))
                {
                    offest = transform.position - hit.point;
                    offest = new Vector3(offest.x, 0, offest.z);
                }

            }
        }
    }


    public override void OnClick(InputInfo inputInfo)
    {
        if (ConstValue.isDecorateMode)
        {
            // When a different item is current, Confirm runs first. In both branches this item
            // becomes currentDrag.
            if (ms.currentDrag != null && ms.currentDrag != this)
            {
                ms.Confirm(gameObject, false);  //放一个
                ms.currentDrag = this;
            }
            else
            {
                ms.currentDrag = this;
            }
            isSelected = true;

            // RestMap runs before the test so this item's recorded cells are already reset to
            // state 0 when the test reads mapData.
            transform.Find("bottom").gameObject.SetActive(true);
            RestMap();
            TestObjectCanPutOn2();

            ms.transform.Find("Name").GetComponent<UILabel>().text = ItemDataManager.GetSinglenton().GetData(itemId).Name;

            // Sets the item to 0.4 in local space, below the 0.6 used while pressed or dragged.
            Vector3 temppos2 = transform.localPosition;
            temppos2 = new Vector3(temppos2.x, 0.4f, temppos2.z);
            transform.localPosition = temppos2;

            // Places the MakeSure panel over the item: world to screen with the main camera, depth
            // set to zero, then screen to world with the UI camera.
            Vector3 temppos3 = Camera.main.WorldToScreenPoint(transform.position);
            temppos3 = new Vector3(temppos3.x, temppos3.y, 0);
            ms.transform.position = GameObject.Find("UI Root/Camera").camera.ScreenToWorldPoint(temppos3);
            ms.gameObject.SetActive(true);

            dfg.UIDown();
        }
        else
        {
            Debuger.Log("OnPressed on " + itemId);
        }
    }

    public override void OnDragByRay(InputInfo inputInfo)
    {
        if (ConstValue.isDecorateMode)
        {
            if (ms.currentDrag == this && isSelected)
            {
                // Camera control stays disabled from the first drag frame until OnRelease turns it
                // back on.
                cc.enabled = false;
                //更新位置
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hits = Physics.RaycastAll(ray);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.transform.CompareTag("Floor"))
                    {
                        // The new position is the floor point plus the grab offset, raised to 0.6,
                        // and the tiles are retinted by a fresh placement test each frame.
                        transform.position = hit.point + offest + new Vector3(0, 0.6f, 0);

                        TestObjectCanPutOn2();
                    }
                }
            }
        }
    }

    public override void OnRelease(InputInfo inputInfo)
    {
        if (ConstValue.isDecorateMode)
        {
            if (ms.currentDrag == this && isSelected)
            {
                cc.enabled = true;

                // Snaps the item to the cell under it: world position to map cell, back to that
                // cell's world position, then raised by 0.4.
                Point p = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.WorldPositionToMap45(transform.position);
                Vector3 v = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.MapToWorldPosition(p);

                transform.position = v + new Vector3(0, 0.4f, 0);

                // Any result above 0.35 is pinned to exactly 0.4.
                if (transform.position.y > 0.35f)
                {
                    transform.position = new Vector3(transform.position.x, 0.4f, transform.position.z);

                }
            }
        }

        // This check runs even outside decorate mode. The placement test comes last in the &&
        // chain, so it runs and retints the tiles only when the tutorial conditions before it
        // hold. A valid placement of a shop item then advances the buy-table step.
        if (isFromShop && TutorialManager.isInTutorialMode && TutorialManager.singleton.isBuyTableTask() && TestObjectCanPutOn2())
        {
            TutorialManager.singleton.NextTutorialStep();
        }
    }
}
