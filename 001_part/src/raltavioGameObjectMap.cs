/*
 * Builds and serves the grid map of one restaurant. It loads map, queue, road and car tables from
 * JSON, decodes fixed points (gates, cashier spots, pickup points, stoves) out of the map cells,
 * and marks furniture as blocked. From that it derives a customer walk grid and a kitchen walk
 * grid, each searched by its own A* path finder. OnRestaurantDrawFinished must run before
 * OnItemDrawFinished, because the second relies on the restaurant size, fixed points and decoded
 * map that the first leaves behind. After both have run, the public methods answer movement
 * requests from cooks, servers and customers by joining precomputed waypoint lists (street, door,
 * queue and per-table seat paths) with fresh A* paths, turning grid cells into world positions
 * through a mapping of x to negative x and y to z. State shared between calls includes the idle
 * stove pool, the cashier queue points and a static round-robin counter for cook pickup points.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// One instance per restaurant. Apart from the point dictionary, every grid and path list stays
/// unset until the two draw callbacks have run.
/// </summary>
public class raltavioGameObjectMap : raltavioGameObjectBase
{
    /// <summary>
    /// Supplies the ids, level, facilities string, furniture and desk data. positionToTable can
    /// rebind this field to another player's restaurant, and the new binding then holds for all
    /// later calls.
    /// </summary>
    public raltavioGameObjectRestaurant HostRestaurant;

    #region 地图的长宽数据
    /// <summary>
    /// Restaurant width is the length of the first JSON row and height is the row count, both set
    /// by ReadJsonIntData in InitData.
    /// </summary>
    private int restaurantWidth_X;
    private int restaurantHeight_Y;
    private int kitchenWidth_X;
    private int kitchenHeight_Y;
    /// <summary>
    /// Offset of the kitchen inside the restaurant grid. The kitchen sits against the far x and y
    /// edges, so the start is the restaurant size minus the kitchen size, e.g. 30x20 and 8x6 give
    /// (22, 14).
    /// </summary>
    private int KitchenStartX;
    private int KitchenStartY;
    /// <summary>
    /// Raw cell codes indexed [y, x], row first. After InitMapPoint each cell keeps only its value
    /// % 100, and ChangeMap writes furniture barriers into it.
    /// </summary>
    private int[,] mapData;
    /// <summary>
    /// Road/Wall grid indexed [x, y], column first, built from the customer bit of mapData. The
    /// non-cook path finder searches it, so servers and customers both walk on it.
    /// </summary>
    private int[,] CSRMapData;
    /// <summary>
    /// Holds raw kitchen codes indexed [y, x] until InitKitchenData swaps in a Road/Wall grid
    /// indexed [x, y] for the cook path finder.
    /// </summary>
    private int[,] kitchenData;
    /// <summary>
    /// Decoded map before any furniture is placed. ResetMap clones it back into mapData so each
    /// ChangeMap starts from an empty floor.
    /// </summary>
    private int[,] originalMapData;
    /// <summary>
    /// Fixed points per PointType, filled by InitMapPoint from the encoded cells of mapData.
    /// </summary>
    private Dictionary<PointType, MapPoint[]> mapPoint;
    /// <summary>
    /// Float rows from the Queue table. JsonToListIndex gives the first row of each x, y, z group,
    /// and the columns are queue slots or waypoints.
    /// </summary>
    private float[,] queueData;
    /// <summary>
    /// Float rows from the Road table, read three at a time as x, y, z, one group per street path.
    /// </summary>
    private float[,] roadData;
    private int pfMaxLength;
    private PathFinding m_CSRPathFinding;
    private PathFinding m_CookPathFinding;
    /// <summary>
    /// Scene anchors for the cook pickup points, in the same index order as the qucankouCook map
    /// points, so an index picks both a grid cell and its Transform.
    /// </summary>
    private Transform[] QckTransform;
    public int RestaurantWidth_X
    {
        get { return restaurantWidth_X; }
    }
    public int RestaurantHeight_Y
    {
        get { return restaurantHeight_Y; }
    }
    public int KitchenWidth_X
    {
        get { return kitchenWidth_X; }
    }
    public int KitchenHeight_Y
    {
        get { return kitchenHeight_Y; }
    }
    /// <summary>
    /// Buffer with one entry per restaurant cell, re-created on each InitData so its size follows
    /// the current map.
    /// </summary>
    public int[] pfOpenList { get; private set; }
    
    #endregion

    #region 与地图有关的路径数据

    private string DataPath = string.Empty;
    /// <summary>
    /// Only the point dictionary is created here. Grids, paths and anchors are built later by
    /// OnRestaurantDrawFinished and OnItemDrawFinished.
    /// </summary>
    public raltavioGameObjectMap(raltavioGameObjectRestaurant InRestaurant)
    {
        HostRestaurant = InRestaurant;
        mapPoint = new Dictionary<PointType, MapPoint[]>();
    }
    ~raltavioGameObjectMap()
    {
    }
    /// <summary>
    /// Loads every table for the current restaurant and level and derives the fixed points and
    /// waypoint lists from them. Running it again on a new level rebuilds everything from the new
    /// files.
    /// </summary>
    private void InitData()
    {
        // Every table file shares the same name, "<RestaurantID>_<LevelNum>", under a different
        // folder.
        DataPath = HostRestaurant.RestaurantID + "_" + HostRestaurant.LevelNum;
        ReadJsonIntData(out mapData, out restaurantWidth_X, out restaurantHeight_Y, "Map/" + DataPath);
        ReadJsonFloatData(out queueData, "Queue/" + DataPath);
        ReadJsonFloatData(out roadData, "Road/" + DataPath);
        ReadJsonFloatData(out CarRoadOriginal, "Car/" + DataPath);
        // Must follow the map read and come before anything that reads cells, because it strips
        // the point codes out of mapData and takes the originalMapData snapshot.
        InitMapPoint();
        // CreateRoad uses both roadData and queueData, so both reads above must already be done.
        CreateRoad();
        // Fills the cashier queue points that UpdateCashierQueueWhenMapChanged later moves off
        // furniture.
        CreateCashierQueue();
        CreateGateQueue();
        CreateCarData();
        pfOpenList = null;
        // One slot per cell, e.g. a 30x20 map gives 600 entries.
        pfMaxLength = RestaurantWidth_X * RestaurantHeight_Y;
        pfOpenList = new int[pfMaxLength];
        // Forces a collection after the large temporary arrays and lists built above have been
        // dropped.
        System.GC.Collect();
        Debuger.Log("地图升级成功~");
    }
    /// <summary>
    /// /////////////////////////////////注意 须要等addressTable中Level/0的数据下载完成之后，再执行此工作
    /// </summary>
    public void OnRestaurantDrawFinished()
    {
        InitData();
        ReadAnchor();
    }
    //////////////////////////////////////// 家具数据初始化完成 /////////////////////////////////////////////////
    public void OnItemDrawFinished()
    {
        // The facilities string is split on '@' and its fourth field selects the kitchen layout,
        // so the string needs at least four fields or the index fails.
        string[] a = HostRestaurant.FacilitiesList.Split('@');
        // Kitchen files are named "<LevelNum>_<fourth field>", so the kitchen can change
        // independently of the restaurant map.
        ReadJsonIntData(out kitchenData, out kitchenWidth_X, out kitchenHeight_Y, "Kitchen/" + HostRestaurant.LevelNum + "_" + a[3]);
        a = null;
        KitchenStartX = RestaurantWidth_X - kitchenWidth_X;
        KitchenStartY = RestaurantHeight_Y - kitchenHeight_Y;
        // Order matters here. KitchenStartX/Y must exist before InitKitchenData converts stove
        // points. ChangeMap must mark furniture before InitIdleData derives CSRMapData. Both grids
        // must be built before the path finders are created over them, and the finders must exist
        // before any path is calculated. The cashier queue is moved off furniture before the path
        // from its head to the gate is found.
        FindGameObject();
        //调整地图信息
        ChangeMap(HostRestaurant.Item);//避免在升级时导致空引用
        //根据地图信息初始化待机 和地点信息
        InitKitchenData();
        InitIdleData();
        m_CSRPathFinding = null;
        m_CookPathFinding = null;
        m_CSRPathFinding = new PathFinding(this, ref CSRMapData);
        m_CookPathFinding = new PathFinding(this, ref kitchenData);
        CalculatePath(HostRestaurant.Item, m_CSRPathFinding);
        UpdateCashierQueueWhenMapChanged();
        CalculateCashierToGatePath();
        System.GC.Collect();//清除内碎片
    }
    /// <summary>
    /// Caches the Items root of this restaurant's scene object and the pickup anchors. It must run
    /// after InitMapPoint, because the number of anchors comes from the qucankouCook points.
    /// </summary>
    private void FindGameObject()
    {
        // Items are looked up under the scene object "LoadRestaurants", in the child named by
        // RestaurantGoName. CustomerEnterRestaurant reads this cached Transform.
        ItemsTransform = GameObject.Find("LoadRestaurants").transform.Find(HostRestaurant.RestaurantGoName + "/Items");
        int length = GetMapPoint(PointType.qucankouCook).Length;
        Transform Kitchen = HostRestaurant.RestaurantTransform.FindChild("Chufang").FindChild("QuCanKou");
        QckTransform = new Transform[length];
        for (int i = 0; i < length; i++)
        {
            // Anchors are children named "0", "1", ..., so a pickup point's index doubles as its
            // child name.
            QckTransform[i] = Kitchen.FindChild(i.ToString());
        }
    }
    /// <summary>
    /// Pool of stoves not in use, in restaurant coordinates with their facing. CookCooking takes
    /// from it and ReturnZaoTaiPosition or the pickup branch puts back.
    /// </summary>
    private List<MapPoint> ZaoTaiPosIdle;//空闲灶台位置，包含灶台状态
    private int kitchenPositionLength;
    /// <summary>
    /// Cells where a cook may idle, in restaurant coordinates. HumanFindPosition picks from them at
    /// random.
    /// </summary>
    private Point[] KitchenPosition;
    private int ServerPositionLength;
    /// <summary>
    /// Cells whose server bit marks them walkable, used as random idle spots for every non-cook
    /// type.
    /// </summary>
    private Point[] ServerPosition;
    /// <summary>
    /// Pulls stove codes out of the raw kitchen cells, collects the cook-walkable cells, then
    /// replaces kitchenData with a Road/Wall grid.
    /// </summary>
    private void InitKitchenData()//确保此后不再修改厨房数据数组元素值
    {
        ZaoTaiPosIdle = new List<MapPoint>();
        List<Point> lp = new List<Point>();
        int[,] temp = new int[kitchenWidth_X, KitchenHeight_Y];
        int mul = 100;
        int subNum = 100;
        int k = 0;
        for (int y = 0; y < KitchenHeight_Y; y++)
        {
            for (int x = 0; x < KitchenWidth_X; x++)
            {
                // A code above 10000 carries a point. Example: 20305 gives k = 203 and the cell
                // keeps 5; type = 2 marks a stove and face = 3.
                if (10000 < kitchenData[y, x])
                    {
                        k = kitchenData[y, x] / mul;
                        kitchenData[y, x] = kitchenData[y, x] % mul;

                        int type = k / subNum;
                        if (type == 2)
                        {
                           // Stoves are stored in restaurant coordinates, which is why
                           // KitchenStartX/Y must be set before this runs.
                           ZaoTaiPosIdle.Add(new MapPoint(ConvertKitchenToRestaurant(x, y), k % subNum));     
                        }
                    }
                // Walkability is read from the remaining cell value after the point code has been
                // stripped.
                if (IsRoad(kitchenData[y, x], HumanType.cook.GetHashCode()))
                {
                    lp.Add(ConvertKitchenToRestaurant(x,y));
                    // The new grid is indexed [x, y], the transpose of the raw [y, x] layout,
                    // matching what the cook path finder is given.
                    temp[x, y] = Global.Road;
                }
                else
                {
                    temp[x, y] = Global.Wall;
                }
            }
        }
        // From here on the raw kitchen codes are gone, so the kitchen can only be decoded again by
        // calling OnItemDrawFinished.
        kitchenData = null;
        kitchenData = temp;
        temp = null;
        KitchenPosition = lp.ToArray();
        kitchenPositionLength = KitchenPosition.Length;
        lp = null;
    }
    /// <summary>
    /// Runs after ChangeMap, so furniture barriers already in mapData decide both the server idle
    /// cells and the customer grid.
    /// </summary>
    private void InitIdleData()//这个必须要在地图确定之后初始化
    {
        CSRMapData = new int[RestaurantWidth_X, RestaurantHeight_Y];
        List<Point> lp = new List<Point>();
        for (int y = 0; y < RestaurantHeight_Y; y++)
        {
            for (int x = 0; x < RestaurantWidth_X; x++)
            {
                // A cell can be a server idle spot and still be Wall on the customer grid, since
                // the two tests look at different bits.
                if (this.IsRoad(mapData[y,x],HumanType.server.GetHashCode()))
                {
                    lp.Add(new Point(x, y));
                }
                // Only the customer bit builds CSRMapData, stored [x, y] while mapData is read [y,
                // x].
                CSRMapData[x, y] = IsRoad(mapData[y, x], HumanType.customer.GetHashCode()) ? Global.Road : Global.Wall;
            }
        }
        ServerPosition = lp.ToArray();
        ServerPositionLength = ServerPosition.Length;
        lp = null;
    }
    /// <summary>
    /// Returns a clone, so callers can edit the grid without touching the live map.
    /// </summary>
    public int[,] CopyMapData()
    {
        return (int[,])mapData.Clone();
    }
    public int[,] CopyOriginalMapData()
    {
        return (int[,])originalMapData.Clone();
    }
    /// <summary>
    /// 用原mapData复制
    /// </summary>
    public void ResetMap()
    {
        // Discards every furniture barrier written by ChangeMap and starts again from the decoded
        // empty layout.
        mapData = (int[,])originalMapData.Clone();
    }
    /// <summary>
    /// Decodes the fixed points from mapData and leaves each cell with value % 100. Example: 11305
    /// gives k = 113, type = 11 (front gate), third value 3, and the cell keeps 5.
    /// </summary>
    private void InitMapPoint()
    {
        List<MapPoint> mpFrontGate = new List<MapPoint>();
        List<MapPoint> mpMiddleGate = new List<MapPoint>();
        List<MapPoint> mpBackGate = new List<MapPoint>();
        // Pickup points go into fixed ten-slot arrays indexed by the last digit of type, so the
        // map file controls their order rather than the scan order.
        MapPoint[] mpQKCook = new MapPoint[10];
        MapPoint[] mpQKServer = new MapPoint[10];
        List<MapPoint> mpCashierCustomer = new List<MapPoint>();
        List<MapPoint> mpCashierRole = new List<MapPoint>();

        int mul = 100;
        int subNum = 10;
        int k = 0;
        int type = 0;
        int serverNum = 0;
        int cookNum = 0;
        for (int y = 0; y < RestaurantHeight_Y; y++)
        {
            for (int x = 0; x < RestaurantWidth_X; x++)
            {
                if (10000 < mapData[y, x])
                {
                    k = mapData[y, x] / mul;
                    mapData[y, x] = mapData[y, x] % mul;
                    type = k / subNum;
                    // Types 90 and up are cook pickup points and 80 to 89 are server pickup
                    // points; e.g. type 92 fills cook slot 2.
                    if (type > 89)
                    {
                        cookNum++;
                        mpQKCook[type%10] = new MapPoint(x, y, k % subNum);
                    }
                    else if (type > 79)
                    {
                        serverNum++;
                        mpQKServer[type%10] = new MapPoint(x, y, k % subNum);
                    }
                    else if (type == 11)
                    {
                        mpFrontGate.Add(new MapPoint(x, y, k % subNum));
                    }
                    else if (type == 12)
                    {
                        mpBackGate.Add(new MapPoint(x, y, k % subNum));
                    }
                    else if (type == 13)
                    {
                        mpMiddleGate.Add(new MapPoint(x, y, k % subNum));
                    }
                    else if (type == 31)
                    {
                        // The cashier's own spot keeps 0 as its third value whatever the cell
                        // holds.
                        mpCashierRole.Add(new MapPoint(x, y, 0));
                    }
                    else if (type == 32)
                    {
                        mpCashierCustomer.Add(new MapPoint(x, y, k % subNum));
                    }
                }
            }
        }
        // Clearing first lets a second InitData rebuild the dictionary; Dictionary.Add would
        // otherwise throw on the existing keys.
        mapPoint.Clear();
        
        //处理与厨房位置紧邻的上菜口点位数组
        Array.Resize<MapPoint>(ref mpQKCook, cookNum);
        Array.Resize<MapPoint>(ref mpQKServer, serverNum);
        mapPoint.Add(PointType.frontGate, mpFrontGate.ToArray());
        mapPoint.Add(PointType.backGate, mpBackGate.ToArray());
        mapPoint.Add(PointType.midGate, mpMiddleGate.ToArray());
        mapPoint.Add(PointType.cashierRole, mpCashierRole.ToArray());
        mapPoint.Add(PointType.cashierCustomer, mpCashierCustomer.ToArray());
        mapPoint.Add(PointType.qucankouCook, mpQKCook);
        mapPoint.Add(PointType.qucankouServer, mpQKServer);

        mpFrontGate = null;
        mpBackGate = null;
        mpMiddleGate = null;
        mpCashierRole = null;
        mpCashierCustomer = null;
        mpQKCook = null;
        mpQKServer = null;
        //数据初始化完成之后，保存一份副本
        originalMapData = (int[,])mapData.Clone();
        Debuger.Log("店铺固定点初始化成功！");
    }
    /// <summary>
    /// Returns the stored array itself. A missing type is logged and gives null.
    /// </summary>
    public MapPoint[] GetMapPoint(PointType pType)
    {
        if (mapPoint.ContainsKey(pType))
        {
            return mapPoint[pType];
        }
        Debuger.LogError(pType + "is Null  !!!!!!!!!!!!!");
        return null;
    }
    /// <summary>
    /// Returns -1 for a cell outside the map. For IsRoad, -1 has every bit set, so an out-of-range
    /// cell is never a road.
    /// </summary>
    public int GetMapData(int x,int y)
    {
        if (-1 < x && x < RestaurantWidth_X && -1 < y && y < RestaurantHeight_Y)
        {
            return mapData[y, x];
        }
        Debuger.LogError("out of index: (" + y + ", "+x+")" );
        return -1;
    }
    public int GetMapData(Point InPoint)
    {
        return GetMapData(InPoint.x, InPoint.y);
    }
    public int GetOriginalMapData(int x, int y)
    {
        if (-1 < x && x < RestaurantWidth_X && -1 < y && y < RestaurantHeight_Y)
        {
            return originalMapData[y, x];
        }
        Debuger.LogError("out of index: (" + y + ", " + x + ")");
        return -1;
    }
    public void SetMapData(int x,int y,int value)
    {
        if (x < RestaurantWidth_X && y < RestaurantHeight_Y)
        {
            mapData[y, x] = value;
        }
        else
        {
            Debuger.LogError("out of index : (" + y + "," + x + ")");
        }
    }
    public void SetMapData(Point p, int value)
    {
        SetMapData(p.x, p.y, value);
    }
    /// <summary>
    /// Example with kitchen start (22, 14): kitchen cell (1, 2) becomes restaurant cell (23, 16).
    /// The conversions below subtract the same offset.
    /// </summary>
    public Point ConvertKitchenToRestaurant(Point InPoint)
    {
        return new Point(InPoint.x + KitchenStartX, InPoint.y + KitchenStartY);
    }
    public Point ConvertKitchenToRestaurant(int InX,int InY)
    {
        return new Point(InX + KitchenStartX, InY + KitchenStartY);
    }
    public void ConvertKitchenToRestaurant(ref int InX,ref int InY)
    {
        InX = InX + KitchenStartX;
        InY = InY + KitchenStartY;
    }
    public Point ConvertRestaurantToKitchen(Point InPoint)
    {
        return new Point(InPoint.x - KitchenStartX, InPoint.y - KitchenStartY);
    }
    public void ConvertRestaurantToKitchen(ref int InX, ref int InY)
    {
        InX = InX - KitchenStartX;
        InY = InY - KitchenStartY;
    }
    /// <summary>
    /// 输入世界坐标 获取其所在的坐标系内坐标点
    /// </summary>
    public Point WorldPositionToMap45(Vector3 pos)
    {
        int x = (int)(-pos.x);//这里处理跟程序集相关
        int y = (int)(pos.z);

        if (-pos.x - (x - 0.005f) >= 0.5f)//假设x=1.52;   (int)x=1; (int)x-0.005f = 0.95f; 
        {
            x = x + 1;
        }
        if (pos.z - (y - 0.005f) >= 0.5f)
        {
            y = y + 1;
        }
        Point p = new Point(x, y);
        return p;
    }
    /// <summary>
    /// 输入世界坐标 获取其所在的坐标系内坐标点
    /// </summary>
    public Point WorldPositionToMap(Vector3 pos)
    {
        int x = (int)(-pos.x);//这里处理跟程序集相关
        int y = (int)(pos.z);

        Point p = new Point(x, y);
        return p;
    }
    /// <summary>
    /// 绝对正方形坐标系，计算点所在的格子
    /// </summary>
    public Point WorldPositionCenterToMap(Vector3 pos)
    {
        int x = (int)(-pos.x + 0.5f);
        int y = (int)(pos.z - 0.5f);
        Point p = new Point(x, y);
        return p;
    }
    /// <summary>
    /// Gives the cell's corner on the floor plane (world y = 0), not its centre.
    /// </summary>
    public Vector3 MapToWorldPosition(int x, int y)
    {
        Vector3 pos = new Vector3(-x, 0, y);
        return pos;
    }
    public Vector3 MapToWorldPosition(Point pt)
    {
        Vector3 pos = new Vector3(-pt.x, 0, pt.y);
        return pos;
    }
    public Vector3 MapToWorldPositionCenter(Point pt)
    {
        return MapToWorldPositionCenter(pt.x, pt.y);
    }
    /// <summary>
    /// Cell centre, offset half a cell along negative x and positive z; e.g. (3, 2) gives (-3.5, 0,
    /// 2.5).
    /// </summary>
    public Vector3 MapToWorldPositionCenter(int x, int y)
    {
        Vector3 pos = new Vector3(-x - 0.5f, 0, y + 0.5f);
        return pos;
    }
    /// <summary>
    /// 判断是否是路，只考虑二进制的第cook 位，用于计算厨房点位的时候
    /// </summary>
    public bool IsRoad(int InX, int InY, int InIndex)
    {
        return IsRoad(GetMapData(InX, InY), InIndex);
    }

    /// <summary>
    /// 判断是否是路，只考虑二进制的第cook 位，用于计算厨房点位的时候
    /// </summary>
    public bool IsRoad(int InData, int InIndex)
    {
        return ((InData >> InIndex & 0x1) != 1);
    }
    /// <summary>
    /// restaurant.item  创建地图
    /// </summary>
    private void ChangeMap(bgoItemNew InItem)
    {
        ResetMap();
        int x;
        int y;
        int width;
        int lenth;
        bgoFurnishingsData temp = null;
        TableData td = null;
        foreach (KeyValuePair<int, bgoFurnishingsData> kp in InItem.FurnishingsData)
        {
            temp = kp.Value;
            x = temp.x;
            y = temp.y;
            td = temp.TableDataVar;
            lenth = td.Length;
            width = td.Width;

            // Facing right, a piece covers x + j and y + i; e.g. x = 4, y = 6, length 2, width 1
            // covers (4, 6) and (4, 7).
            if (temp.Direction == MyDirection.right)
            {
                for (int i = 0; i < lenth; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        SetMapData(x + j, y + i, Global.BARRIER);
                    }
                }
            }
            else if (kp.Value.Direction == MyDirection.left)
            {
                for (int i = 0; i < lenth; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        SetMapData(x + i, y - j - 1, Global.BARRIER);
                    }
                }
            }
        }
        Debuger.Log("地图信息已更新！");
    }
    /// <summary>
    /// 计算站立位置到桌椅位置的路径     桌的ID,桌位置ID,出口ID   ->   路径
    /// </summary>
    private void CalculatePath(bgoItemNew InItem, PathFinding InPf)
    {
        
        Dictionary<int, bgoTableData> tableInforDic = InItem.AllDesk;
        bgoTableData td = null;
        MapPoint[] mpFront = GetMapPoint(PointType.frontGate);//门口位置
        MapPoint[] mpOut = GetMapPoint(PointType.cashierCustomer);//自助点餐位置
        List<Point> lp = null;//座椅位置
        int seatnum;//座椅数量
        int gatenum;//门口数量
        int outnum;
        List<Vector3>[,] pathToSeat;
        List<Vector3>[,] pathToGate;

        
        foreach (KeyValuePair<int, bgoTableData> kp in tableInforDic)
        {
            td = kp.Value;
            seatnum = td.SeatNum;
            lp = td.SeatPoint;
            gatenum = mpFront.Length;
            // Both arrays are [seat, gate], so CustomerEnterRestaurant and CustomerLeaveRestaurant
            // index them by seat id and gate index.
            pathToSeat = new List<Vector3>[seatnum, gatenum];
            pathToGate = new List<Vector3>[seatnum, gatenum];
            for (int i = 0; i < seatnum; i++)
            {
                Point PointSeat = lp[i];
                for (int j = 0; j < gatenum; j++)
                {
                    Point PointGate = mpFront[j].point;
                    // Needs m_CSRPathFinding to exist and CSRMapData to already hold the
                    // furniture, so the stored paths match the current layout.
                    List<Vector3> temp = PathFinding(HumanType.customer, PointGate.x, PointGate.y, PointSeat.x, PointSeat.y);
                    pathToSeat[i, j] = temp;
                    // The reverse is taken on a copy. Reversing temp itself would also flip the
                    // gate-to-seat path already stored.
                    temp = new List<Vector3>(temp);
                    temp.Reverse();
                    pathToGate[i, j] = temp;
                }
            }
            td.GateToSeatPath = pathToSeat;
            td.SeatToGatePath = pathToGate;
            pathToGate = pathToSeat;//只用一半的桌椅数据，目前不需要改变字段名称

            outnum = mpOut.Length;
            List<Vector3>[,] pathToCashier = new List<Vector3>[seatnum, outnum];
            for (int i = 0; i < seatnum; i++)
            {
                Point PointSeat = lp[i];
                for (int j = 0; j < outnum; j++)
                {
                    Point PointGate = mpOut[j].point;
                    // Seat-to-cashier paths are only stored one way; there is no reverse set.
                    List<Vector3> temp = PathFinding(HumanType.customer, PointSeat.x, PointSeat.y, PointGate.x, PointGate.y);
                    pathToCashier[i, j] = temp;
                }
            }
            td.SeatToCashierPath = pathToCashier;
        }
    }
    /// <summary>
    /// 计算结账口到门口的路径
    /// </summary>
    private List<Vector3>[] CashierToGate;
    /// <summary>
    /// Computes one path from the head of the cashier queue to each front gate. It needs the queue
    /// points already moved off furniture.
    /// </summary>
    private void CalculateCashierToGatePath()
    {
        MapPoint[] gateMp = GetMapPoint(PointType.frontGate);
        int length = gateMp.Length;
        CashierToGate = new List<Vector3>[length];
        Point temp = null;
        // Slot 0 is the head of the queue.
        Point cashier = CashierQueuePoint[0];//结账为一个队列，只用取队列首位
        for (int i = 0; i < length; i++)
        {
            temp = gateMp[i].point;
            CashierToGate[i] = PathFinding(HumanType.customer, cashier, temp);//队列首位到gate的路径
        }
    }
    /// <summary>
    /// 生成路径数据
    /// </summary>
    #region 这里的命名需要按照表格里面的注释来修改
    public List<List<Vector3>> RoadToDoor;
    public List<List<Vector3>> QueueToDoor;
    public List<List<Vector3>> PassPath;
    public List<List<Vector3>> DoorToRoad;
    public List<List<Vector3>> RoadToQueue;
    #region 去门口的随机路径
    private List<List<Vector3>> BornToRoad;//出生点到走向道路点
    private List<List<Vector3>> RoadToBorn;
    #endregion

    #endregion
    /// <summary>
    /// Builds every fixed street route. BornToRoad comes from roadData; the door and queue routes
    /// come from queueData. Each route then gets a reversed copy where needed.
    /// </summary>
    private void CreateRoad()
    {
        BornToRoad = new List<List<Vector3>>();
        List<Vector3> lv;

        float x;
        float y;
        float z;

        int i1;
        int i2;
        int i3;

        // Three rows (x, y, z) per path, so 12 rows give 4 paths and each column is one waypoint.
        int row = roadData.GetLength(0) / 3;
        int column = roadData.GetLength(1);
        for (int i = 0; i < row; i++)
        {
            lv = new List<Vector3>();
            i1 = 3 * i;
            i2 = i1 + 1;
            i3 = i2 + 1;
            for (int j = 0; j < column; j++)
            {
                x = roadData[i1, j];
                y = roadData[i2, j];
                z = roadData[i3, j];
                // An all-zero column ends the path, so a waypoint at the world origin cannot be
                // stored.
                if (x == y && y == z && z == 0)
                {
                    break;
                }
                lv.Add(new Vector3(x, y, z));
            }
            BornToRoad.Add(lv);
        }
        RoadToBorn = new List<List<Vector3>>();

        int length = BornToRoad.Count;
        for (int i = 0; i < length; i++)
        {
            // Copied before reversing, so BornToRoad keeps its own order.
            lv = new List<Vector3>(BornToRoad[i]);
            lv.Reverse();
            RoadToBorn.Add(lv);
        }
        


        RoadToDoor = new List<List<Vector3>>();
        DoorToRoad = new List<List<Vector3>>();
        // Door and queue routes read at most Global.QueueLength columns, so longer routes are cut
        // off there.
        int RoadToDoorL_X = (int)JsonToListIndex.RoadToDoorL;
        int RoadToDoorL_Y = RoadToDoorL_X + 1;
        int RoadToDoorL_Z = RoadToDoorL_Y + 1;
        lv = new List<Vector3>();
        for (int i = 0; i < Global.QueueLength; i++)
        {
            x = queueData[RoadToDoorL_X, i];
            y = queueData[RoadToDoorL_Y, i];
            z = queueData[RoadToDoorL_Z, i];
            if (x == y && y == z && z == 0)
            {
                break;
            }
            lv.Add(new Vector3(x, y, z));
             
        }
        // Index 0 of RoadToDoor and DoorToRoad is the left route and index 1 the right one;
        // HumanGoToRestaurant and CustomerReturnBack pick by parity.
        RoadToDoor.Add(lv);
        lv = new List<Vector3>(lv);
        lv.Reverse();
        DoorToRoad.Add(lv);
        int RoadToDoorR_X = (int)JsonToListIndex.RoadToDoorR;
        int RoadToDoorR_Y = RoadToDoorR_X + 1;
        int RoadToDoorR_Z = RoadToDoorR_Y + 1;
        lv = new List<Vector3>();
        for (int i = 0; i < Global.QueueLength; i++)
        {
            x = queueData[RoadToDoorR_X, i];
            y = queueData[RoadToDoorR_Y, i];
            z = queueData[RoadToDoorR_Z, i];
            if (x == y && y == z && z == 0)
            {
                break;
            }
            lv.Add(new Vector3(x, y, z));
        }
        RoadToDoor.Add(lv);
        lv = new List<Vector3>(lv);
        lv.Reverse();
        DoorToRoad.Add(lv);

        int QueueToDoorL_X = (int)JsonToListIndex.GQToDoorL;
        int QueueToDoorL_Y = QueueToDoorL_X + 1;
        int QueueToDoorL_Z = QueueToDoorL_Y + 1;
        QueueToDoor = new List<List<Vector3>>();
        lv = new List<Vector3>();
        for (int i = 0; i < Global.QueueLength; i++)
        {
            x = queueData[QueueToDoorL_X, i];
            y = queueData[QueueToDoorL_Y, i];
            z = queueData[QueueToDoorL_Z, i];
            if (x == y && y == z && z == 0)
            {
                break;
            }
            lv.Add(new Vector3(x, y, z));
        }
        QueueToDoor.Add(lv);

        int QueueToDoorR_X = (int)JsonToListIndex.GQToDoorR;
        int QueueToDoorR_Y = QueueToDoorR_X + 1;
        int QueueToDoorR_Z = QueueToDoorR_Y + 1;
        lv = new List<Vector3>();
        for (int i = 0; i < Global.QueueLength; i++)
        {
            x = queueData[QueueToDoorR_X, i];
            y = queueData[QueueToDoorR_Y, i];
            z = queueData[QueueToDoorR_Z, i];
            if (x == y && y == z && z == 0)
            {
                break;
            }
            lv.Add(new Vector3(x, y, z));
        }
        QueueToDoor.Add(lv);

        length = BornToRoad.Count;
        // Length of each BornToRoad path minus one, the number of points left after dropping a
        // reversed path's first point.
        int[] BornRoadLength = new int[length];
        for (int i = 0; i < length; i++)
        {
            BornRoadLength[i] = BornToRoad[i].Count - 1;
        }

        length = RoadToBorn.Count;
        int[] RoadBornLength = new int[length];
        for (int i = 0; i < length; i++)
        {
            RoadBornLength[i] = RoadToBorn[i].Count;
        }
        PassPath = new List<List<Vector3>>();
        lv = new List<Vector3>();
        // Each passing route is born path a in full, then born path b reversed without its first
        // point, which is b's road-end point. E.g. a with 5 points and b with 4 gives 8 points.
        // Requires at least 8 born paths.
        lv.AddRange(BornToRoad[0].GetRange(0, RoadBornLength[0]));
        lv.AddRange(RoadToBorn[4].GetRange(1, BornRoadLength[4]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[1].GetRange(0, RoadBornLength[1]));
        lv.AddRange(RoadToBorn[5].GetRange(1, BornRoadLength[5]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[0].GetRange(0, RoadBornLength[0]));
        lv.AddRange(RoadToBorn[6].GetRange(1, BornRoadLength[6]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[1].GetRange(0, RoadBornLength[1]));
        lv.AddRange(RoadToBorn[7].GetRange(1, BornRoadLength[7]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[2].GetRange(0, RoadBornLength[2]));
        lv.AddRange(RoadToBorn[4].GetRange(1, BornRoadLength[4]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[3].GetRange(0, RoadBornLength[3]));
        lv.AddRange(RoadToBorn[5].GetRange(1, BornRoadLength[5]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[2].GetRange(0, RoadBornLength[2]));
        lv.AddRange(RoadToBorn[6].GetRange(1, BornRoadLength[6]));
        PassPath.Add(lv);
        lv = new List<Vector3>();
        lv.AddRange(BornToRoad[3].GetRange(0, RoadBornLength[3]));
        lv.AddRange(RoadToBorn[7].GetRange(1, BornRoadLength[7]));
        PassPath.Add(lv);

        // The count is taken before the loop, so only the 8 forward routes are reversed and
        // PassPath ends with 16; looping on PassPath.Count would never finish.
        length = PassPath.Count;
        for (int i = 0; i < length; i++)//路径反转
        {
            lv = new List<Vector3>(PassPath[i]);
            lv.Reverse();
            PassPath.Add(lv);
        }
        
        RoadToQueue = new List<List<Vector3>>();
        lv = new List<Vector3>();
        int RoadToQueueL_X = (int)JsonToListIndex.RoadToQueueL;
        int RoadToQueueL_Y = RoadToQueueL_X + 1;
        int RoadToQueueL_Z = RoadToQueueL_Y + 1;
        for (int i = 0; i < Global.QueueLength; i++)
        {
            x = queueData[RoadToQueueL_X, i];
            y = queueData[RoadToQueueL_Y, i];
            z = queueData[RoadToQueueL_Z, i];
            if (x == y && y == z && z == 0)
            {
                break;
            }
            lv.Add(new Vector3(x, y, z));
        }
        RoadToQueue.Add(lv);
        lv = new List<Vector3>();
        int RoadToQueueR_X = (int)JsonToListIndex.RoadToQueueR;
        int RoadToQueueR_Y = RoadToQueueR_X + 1;
        int RoadToQueueR_Z = RoadToQueueR_Y + 1;
        for (int i = 0; i < Global.QueueLength; i++)
        {
            x = queueData[RoadToQueueR_X, i];
            y = queueData[RoadToQueueR_Y, i];
            z = queueData[RoadToQueueR_Z, i];
            if (x == y && y == z && z == 0)
            {
                break;
            }
            lv.Add(new Vector3(x, y, z));
        }
        RoadToQueue.Add(lv);
        Debuger.Log("固定道路初始化成功！");
    }
    /// <summary>
    /// 生成从门口排队时转向队列的路径，以及队列数据
    /// </summary>
    private Vector3[] GateQueue;
    private Vector3[] GateQueueSide;
    private Vector3[] GateQueueLookAt;
    /// <summary>
    /// Reads one queue-slot position, facing target and side waypoint per slot for the outdoor
    /// queue. No zero end mark is checked, so all Global.QueueLength slots are filled.
    /// </summary>
    private void CreateGateQueue()
    {
        GateQueue = new Vector3[Global.QueueLength];
        GateQueueSide = new Vector3[Global.QueueLength];
        GateQueueLookAt = new Vector3[Global.QueueLength];
        int GQIndexX = (int)JsonToListIndex.GQIndex;
        int GQIndexY = GQIndexX + 1;
        int GQIndexZ = GQIndexY + 1;
        int GQLookAtX = (int)JsonToListIndex.GQLookAt;
        int GQLookAtY = GQLookAtX + 1;
        int GQLookAtZ = GQLookAtY + 1;
        int GQSideX = (int)JsonToListIndex.GQSide;
        int GQSideY = GQSideX + 1;
        int GQSideZ = GQSideY + 1;
        for (int i = 0; i < Global.QueueLength; i++)
        {
            GateQueue[i] = new Vector3(queueData[GQIndexX, i], queueData[GQIndexY, i], queueData[GQIndexZ, i]);
            GateQueueLookAt[i] = new Vector3(queueData[GQLookAtX, i], queueData[GQLookAtY, i], queueData[GQLookAtZ, i]);
            GateQueueSide[i] = new Vector3(queueData[GQSideX, i], queueData[GQSideY, i], queueData[GQSideZ, i]); ;
        }
        Debuger.Log("店铺外排队路径初始化成功！");
    }
    /// <summary>
    /// 车的路线初始化
    /// </summary>
    private float[,] CarRoadOriginal;
    public List<Vector3>[] CarRoad { get; private set; }
    private void CreateCarData()
    {
        // Same layout as roadData: every three rows form one car route and an all-zero column ends
        // it.
        int row = CarRoadOriginal.GetLength(0) / 3;//xyz三行表示有很多路径
        int column = CarRoadOriginal.GetLength(1);
        CarRoad = new List<Vector3>[row];
        List<Vector3> lv;
        float x;
        float y;
        float z;

        int i1;
        int i2;
        int i3;
        for (int i = 0; i < row; i++)
        {
            i1 = i * 3;
            i2 = i1 + 1;
            i3 = i2 + 1;
            lv = new List<Vector3>();
            for (int j = 0; j < column; j++)
            {
                x = CarRoadOriginal[i1, j];
                y = CarRoadOriginal[i2, j];
                z = CarRoadOriginal[i3, j];
                if (x == y && y == z && z == 0)
                {
                    break;
                }
                lv.Add(new Vector3(x, y, z));
            }
            CarRoad[i] = lv;
        }
    }
    /// <summary>
    /// 生成结账口队列数据
    /// </summary>
    private Vector3[] CashierQueue;
    private Point[] CashierQueuePoint;
    private Vector3[] CashierQueueLookAt;
    /// <summary>
    /// Fills the cashier queue positions, facing targets and grid cells for all Global.QueueLength
    /// slots.
    /// </summary>
    public void CreateCashierQueue()
    {
        CashierQueue = new Vector3[Global.QueueLength];
        CashierQueuePoint = new Point[Global.QueueLength];
        CashierQueueLookAt = new Vector3[Global.QueueLength];
        int CQIndexX = (int)JsonToListIndex.CQIndex;
        int CQIndexY = CQIndexX + 1;
        int CQIndexZ = CQIndexY + 1;
        int CQLookAtX = (int)JsonToListIndex.CQLookAt;
        int CQLookAtY = CQLookAtX + 1;
        int CQLookAtZ = CQLookAtY + 1;
        int CQPointX = (int)JsonToListIndex.CQPoint;
        int CQPointY = CQPointX + 1;
        for (int i = 0; i < Global.QueueLength; i++)
        {
            CashierQueue[i] = new Vector3(queueData[CQIndexX, i], queueData[CQIndexY, i], queueData[CQIndexZ, i]);
            CashierQueueLookAt[i] = new Vector3(queueData[CQLookAtX, i], queueData[CQLookAtY, i], queueData[CQLookAtZ, i]);
            // Convert.ToInt32 rounds to the nearest integer with ties to even, e.g. 3.6 gives 4
            // and 2.5 gives 2, so stored cell values should be whole numbers.
            CashierQueuePoint[i] = new Point(Convert.ToInt32(queueData[CQPointX, i]), Convert.ToInt32(queueData[CQPointY, i]));
        }
        Debuger.Log("收银台处排队路径初始化成功！");
    }
    /// <summary>
    /// Moves each queue slot whose cell is Wall on the customer grid to its first road neighbour,
    /// trying +x, -x, +y, -y in that order. It must run after CSRMapData has been built.
    /// </summary>
    public void UpdateCashierQueueWhenMapChanged()
    {
        int Length = CashierQueue.Length;
        int x;
        int y;
        // CSRMapData is [x, y], so dimension 0 is width and dimension 1 is height.
        int width = CSRMapData.GetLength(0);
        int height = CSRMapData.GetLength(1);
        for (int i = 0; i < Length; i++)
        {
            x = CashierQueuePoint[i].x;
            y = CashierQueuePoint[i].y;
            if (CSRMapData[x, y] == Global.Wall)
            {
                if (x + 1 < width && CSRMapData[x + 1, y] == Global.Road)
                {
                    CashierQueuePoint[i] = new Point(x + 1, y);
                }
                else if (CSRMapData[x - 1, y] == Global.Road)
                {
                    CashierQueuePoint[i] = new Point(x - 1, y);
                }
                else if (y + 1 < height && CSRMapData[x, y + 1] == Global.Road)
                {
                    CashierQueuePoint[i] = new Point(x, y + 1);
                }
                else if (CSRMapData[x, y - 1] == Global.Road)
                {
                    CashierQueuePoint[i] = new Point(x, y - 1);
                }
                // The world position is recomputed to the cell centre even when no neighbour was
                // road and the point did not move. Example: slot 2 moved to (6, 3) gets (-6.5, 0,
                // 3.5).
                CashierQueue[i] = MapToWorldPositionCenter(CashierQueuePoint[i]);
                if (Length - 1 != i)//最后一个不管他,这个是居中
                {
                    // The customer behind the moved slot now faces it, e.g. CashierQueueLookAt[3]
                    // takes slot 2's new position.
                    CashierQueueLookAt[i + 1] = CashierQueue[i];
                }
            }
        }
        Debuger.Log("结账队列重置成功！");
    }
    #endregion//调
    /// <summary>
    /// 判断是否是路，只考虑二进制的第9 位，用于计算路径的时候 ///////////////////////////////////////// 已运用
    /// </summary>
    public bool IsCustomerRoad(int InData)
    {
        return IsRoad(InData, HumanType.customer.GetHashCode());
    }
    /// <summary>
    /// 写道路规划界面的时候的算法 /////////////////////////////////////////  开发中
    /// </summary>
    public int ChangeRoadState(int InX, int InY, int InState)
    {
        if (InState == 0)
        {
            return GetOriginalMapData(InY, InX);
        }
        else if (InState == 1)
        {
            return 15;
        }
        return -1;
    }
    /// <summary>
    /// ///////////////////////////////////////// 废弃预留
    /// </summary>
    public Vector3[] TestOutQueue()
    {
        return CashierQueue;
    }
    public Vector3[] TestInQueue()
    {
        return GateQueue;
    }
    public Vector3[] TestInQueueAnchor()
    {
        return GateQueueSide;
    }
    /// <summary>
    /// After OnItemDrawFinished this is the cook Road/Wall grid indexed [x, y], not the raw kitchen
    /// codes.
    /// </summary>
    public int[,] Get_KitchenData()
    {
        return kitchenData;
    }
    /// <summary>
    /// Returns the customer walk grid CSRMapData, indexed [x, y], rather than mapData.
    /// </summary>
    public int[,] Get_MapData()
    {
        return CSRMapData;
    }
    public Dictionary<PointType, MapPoint[]> GetMP()
    {
        return mapPoint;
    }
    /// <summary>
    /// Converts each fixed point to its cell centre. Gives null when the type has no entry.
    /// </summary>
    public List<Vector3> GetMapPointVector3(PointType pType)
    {
        if (GetMapPoint(pType) != null)
        {
            List<Vector3> temp = new List<Vector3>();
            foreach (MapPoint mp in GetMapPoint(pType))
            {
                temp.Add(MapToWorldPositionCenter(mp.point));
            }
            return temp;
        }
        return null;
    }
    /// <summary>
    /// 员工出生位置 /////////////////////////////////////////
    /// </summary>
    public List<Vector3> HumanBirthPostion(HumanType InType, int InCount)
    {
        //在界面中制定人员出生的位置，显示的位置有些随机性
        List<Vector3> lv = new List<Vector3>();
        for (int i = 0; i < InCount; i++)
        {
            lv.Add(MapToWorldPositionCenter(HumanFindPosition(InType)));
        }
        return lv;
    }
    /// <summary>
    /// 闲逛的员工位置
    /// </summary>
    public List<Vector3> HumanSaunter(HumanType InType, Transform InStartTf)
    {
        Point start = WorldPositionToMap(InStartTf.position);
        Point end = HumanFindPosition(InType);
        List<Vector3> lv = PathFinding(InType, start, end);
        return lv;
    }
    private Point HumanFindPosition(HumanType InType)
    {
        Point p = null;
        int i = -1;
        // Cooks draw from KitchenPosition and every other type from ServerPosition. Random.Range
        // with ints excludes the upper bound, so the index stays within the array.
        if (InType == HumanType.cook)
        {
            i = UnityEngine.Random.Range(0, kitchenPositionLength);
            p = KitchenPosition[i];
        }
        else
        {
            i = UnityEngine.Random.Range(0, ServerPositionLength);
            p = ServerPosition[i];
        }
        return p;
    }
    /// <summary>
    /// 影子出生点 /////////////////////////////////////////
    /// </summary>
    public Vector3 BananaBirthPostion(HumanType hType = HumanType.customer)
    {
        int width = RestaurantWidth_X;
        int height = RestaurantHeight_Y;
        int x = -1;
        int y = -1;
        do
        {
            x = UnityEngine.Random.Range(0, width);
            y = UnityEngine.Random.Range(0, height);
        } while (!IsRoad(GetMapData(x, y), hType.GetHashCode()) || x < 2 || y < 2);//isRoad判断地图中是否是路，后面的判断为是否与道路有两格距离
        return MapToWorldPositionCenter(x, y);
    }
    /// <summary>
    /// Path to a random front gate followed by a random street exit. The A* result is a fresh list,
    /// so AddRange leaves RoadToBorn unchanged.
    /// </summary>
    public List<Vector3> HumanGoOut(HumanType InType, Transform InStart)
    {
        Point start = WorldPositionToMap(InStart.position);
        MapPoint[] Gate = GetMapPoint(PointType.frontGate);
        int gateIndex = UnityEngine.Random.Range(0, Gate.Length);
        int last = UnityEngine.Random.Range(0, RoadToBorn.Count);
        List<Vector3> lv = new List<Vector3>();
        lv = PathFinding(InType, start, Gate[gateIndex].point);
        lv.AddRange(RoadToBorn[last]);
        return lv;
    }
    /// <summary>
    /// 随机 从两个门口中的一个进去，随机的路线
    /// </summary>
    public List<Vector3> HumanGoToRestaurant()
    {
        int last = UnityEngine.Random.Range(0, 4);//last 0-3
        List<Vector3> lv = new List<Vector3>();
        lv.AddRange(BornToRoad[last]);
        lv.AddRange(RoadToDoor[last % 2]); //最多有2两个门，所有需要%2处理，默认最终道路点，就是大门点
        return lv;
    }
    /// <summary>
    /// 收银员锚点 /////////////////////////////// 废弃预留
    /// </summary>
    private List<Transform> CashierTf;
    /// <summary>
    /// An index at or beyond the anchor count is logged and gives null.
    /// </summary>
    public Transform CashierTfPosition(int InIndex)
    {
        if (InIndex >= CashierTf.Count)
        {
            Debuger.LogError("收银员位置出错！ " + InIndex);
            return null;
        }
        return CashierTf[InIndex];
    }
    /// <summary>
    /// 迎宾员锚点
    /// </summary>
    private List<Transform> UsherTf;
    public Transform UsherTfPosition(int InIndex)
    {
        if (InIndex >= UsherTf.Count)
        {
            Debuger.LogError("迎宾员位置出错！ " + InIndex);
            return null;
        }
        return UsherTf[InIndex];
    }
    /// <summary>
    /// 灶台位置 /////////////////////////////////////////
    /// </summary>
    public void ReturnZaoTaiPosition(MapPoint InMapPoint)
    {
        if (InMapPoint != null && !ZaoTaiPosIdle.Contains(InMapPoint))
        {
            ZaoTaiPosIdle.Add(InMapPoint);
        }
    }
    /// <summary>
    /// Stove requests claim a random idle stove and walk to it. Pickup requests give back the stove
    /// in InMapPoint and send the cook from it to the next pickup point in turn.
    /// </summary>
    public ReturnData CookCooking(HumanType InHumanType, Transform InStartTf, PointType InPointType, MapPoint InMapPoint = null)
    {
        ReturnData rd = new ReturnData();
        if (InPointType == PointType.zaotai)
        {
            Point start = WorldPositionToMap(InStartTf.position);

            int count = ZaoTaiPosIdle.Count;
            int index = UnityEngine.Random.Range(0, count);
            if (ZaoTaiPosIdle.Count == 0)
            {
                Debuger.LogError("灶台PsoIdle == 0");
            }
            MapPoint mp;
            if (index < ZaoTaiPosIdle.Count)
            {
                mp = ZaoTaiPosIdle[index];
            }
            else
            {
                index = 0;
                mp = ZaoTaiPosIdle[index];
            }
                
            // The stove stays out of the pool until ReturnZaoTaiPosition or a later pickup request
            // returns it.
            ZaoTaiPosIdle.RemoveAt(index);
            rd.mapPoint = mp;
            Point temp = new Point(mp.point.x, mp.point.y);
            // Face 0 looks toward +y, 1 toward -y, 2 toward +x and 3 toward -x; e.g. a stove at
            // (24, 15) with face 2 looks at (25, 15), centre (-25.5, 0, 15.5).
            switch (mp.face)
            {
                case 0:
                    temp.y = temp.y + 1;
                    break;
                case 1:
                    temp.y = temp.y - 1;
                    break;
                case 2:
                    temp.x = temp.x + 1;
                    break;
                case 3:
                    temp.x = temp.x - 1;
                    break;
                default:
                    break;
            }
            rd.lookAtVector3 = MapToWorldPositionCenter(temp);
            // A cook path goes through the kitchen finder, so both cells must fall inside the
            // kitchen area.
            rd.path = PathFinding(InHumanType, start, mp.point);
        }
        else if (InPointType == PointType.qucankouCook)
        {
            //棚内取餐口
            ZaoTaiPosIdle.Add(InMapPoint);
            MapPoint[] mpArray = GetMapPoint(InPointType);
            int length = mpArray.Length;
            // Round robin over pickup points with a counter shared by all instances; with 3
            // points, successive calls use 0, 1, 2, 0.
            int queueIndex = qckIndex++ % length;
            Point PointTo = mpArray[queueIndex].point;
            rd.path = PathFinding(InHumanType, InMapPoint.point, PointTo);
            // The facing target here is the cell's corner position, not its centre.
            rd.lookAtVector3 = MapToWorldPosition(PointTo);
            rd.mapPoint = null;
            rd.positionTf = QckTransform[queueIndex];
            rd.index = queueIndex;
        }
        return rd;
    }
    private static int qckIndex = 0;
    /// <summary>
    /// 员工去向上菜口的路径 /////////////////////////////////////////
    /// </summary>
    public ReturnData TransformToPoint(HumanType hType, Transform start, PointType pType, int[] index = null)
    {
        ReturnData rd = new ReturnData();
        if (pType == PointType.saunter)
        {
            rd.path = HumanSaunter(HumanType.server, start);
        }
        else if (pType == PointType.qucankouServer)
        {
            Point startPoint = WorldPositionToMap(start.position);
            int mapIndex = 0;
            int length = 0;
            if (index != null && index.Length != 0)
            {
                length = index.Length;
                rd.positionArray = new Transform[length];
                for (int i = 0; i < length; i++)
                {
                    mapIndex = mapIndex + index[i];
                    rd.positionArray[i] = QckTransform[index[i]];
                }
                // Integer average of the indexes, e.g. {1, 2} gives 3 / 2 = 1, so a server between
                // two pickups stands at the lower one.
                mapIndex = Convert.ToInt32(mapIndex / length);
                
            }
            else
            {
                // Without indexes there is nothing to average, so the caller gets null instead of
                // a result.
                return null;
            }
            MapPoint[] mpArray = GetMapPoint(pType);
            Point serverPoint = mpArray[mapIndex].point;
            // The server faces the cook-side pickup point with the same averaged index.
            Point lookAtPoint = GetMapPoint(PointType.qucankouCook)[mapIndex].point;
            rd.path = PathFinding(hType, startPoint, serverPoint);
            rd.lookAtVector3 = MapToWorldPositionCenter(lookAtPoint);
        }
        return rd;
    }
    /// <summary>
    /// Sends a server to the service spot of the first listed seat and faces it toward the spot two
    /// seats over.
    /// </summary>
    public ReturnData positionToTable(HumanType hType, Transform start, int tableId, List<int> InSeatId)
    {
        // When the table is not in this restaurant, HostRestaurant is rebound to the restaurant of
        // a player whose role id is a child name under LoadRestaurants that differs from the
        // current one. Child names must parse as integers.
        if (!HostRestaurant.Item.AllDesk.ContainsKey(tableId))
        {
            Transform LoadRestaurants = GameObject.Find("LoadRestaurants").transform;
            for (int i = 0; i < LoadRestaurants.childCount; i++)
            {
                Transform tempTransform = LoadRestaurants.GetChild(i);

                if (tempTransform.name != HostRestaurant.RoleID.ToString())
                {
                    HostRestaurant = raltavioGameGlobal.Singleton.GetPlayerByRoleID(Convert.ToInt32(tempTransform.name)).GetNowRestaurant();
                }
            }
            Debuger.LogError("服务员跑错店了，已经遣返！");
        }
        ReturnData rd = new ReturnData();
        bgoTableData td = HostRestaurant.Item.Furniture.GetTableInfor(tableId);
        if (hType == HumanType.server)
        {
            Point startPoint = WorldPositionToMap(start.position);
            // The path is only computed when the start lies inside the map; otherwise rd.path
            // stays unset.
            if (startPoint.x > -1 && startPoint.x < RestaurantWidth_X && startPoint.y > -1 && startPoint.y < RestaurantHeight_Y)
            {
                //客户端收到这个桌椅号后，所有的都是服务员一个路径，看起来不大合理
                rd.path = PathFinding(hType, startPoint, td.ServerPoint[InSeatId[0]]);
            }
            else
            {
                Debuger.LogError("Path Not Find!!!");
            }
        }
        // Seat 0 faces 2, 1 faces 3, 2 faces 0 and 3 faces 1.
        int seatId = InSeatId[0] < 2 ? InSeatId[0] + 2 : InSeatId[0] - 2;
        rd.lookAtVector3 = MapToWorldPositionCenter(td.ServerPoint[seatId]);
        return rd;
    }
    /// <summary>
    /// Picks street entry paths for a group of 1 to 4. Groups of 2 or more take an even index and
    /// its neighbour and alternate them; e.g. with 8 paths the pair is one of (0,1), (2,3), (4,5),
    /// (6,7).
    /// </summary>
    public CustomerReturn CustomerGoToRestaurant(int InNum)
    {
        int roadnum = BornToRoad.Count;
        CustomerReturn cr;
        if (InNum == 1)
        {
            int index = UnityEngine.Random.Range(0, roadnum);
            cr = new CustomerReturn();
            cr.roadList = new int[InNum];
            cr.roadList[0] = index;
            cr.path = new List<List<Vector3>>();
            // The stored BornToRoad lists are handed out directly, so a caller that edits them
            // changes the shared route.
            cr.path.Add(BornToRoad[index]);
        }
        else if (InNum == 2)
        {
            int index = UnityEngine.Random.Range(0, roadnum / 2);
            index = index * 2;
            cr = new CustomerReturn();
            cr.roadList = new int[InNum];
            cr.roadList[0] = index;
            cr.roadList[1] = index + 1;
            cr.path = new List<List<Vector3>>();
            cr.path.Add(BornToRoad[index]);
            cr.path.Add(BornToRoad[index + 1]);
        }
        else if (InNum == 3)
        {
            int index = UnityEngine.Random.Range(0, roadnum / 2);
            index = index * 2;
            cr = new CustomerReturn();
            cr.roadList = new int[InNum];
            cr.roadList[0] = index;
            cr.roadList[1] = index + 1;
            cr.roadList[2] = index;
            cr.path = new List<List<Vector3>>();
            cr.path.Add(BornToRoad[index]);
            cr.path.Add(BornToRoad[index + 1]);
            cr.path.Add(BornToRoad[index]);
        }
        else if (InNum == 4)
        {
            int index = UnityEngine.Random.Range(0, roadnum / 2);
            index = index * 2;
            cr = new CustomerReturn();
            cr.roadList = new int[InNum];
            cr.roadList[0] = index;
            cr.roadList[1] = index + 1;
            cr.roadList[2] = index;
            cr.roadList[3] = index + 1;
            cr.path = new List<List<Vector3>>();
            cr.path.Add(BornToRoad[index]);
            cr.path.Add(BornToRoad[index + 1]);
            cr.path.Add(BornToRoad[index]);
            cr.path.Add(BornToRoad[index + 1]);
        }
        else
        {
            // Any other group size gets an empty result with unset fields.
            cr = new CustomerReturn();
        }     
        return cr;
    }
    /// <summary>
    /// 路径转换 /////////////////////////////////////////  预留
    /// </summary>
    public List<List<Vector3>> CustomerGoBack(int InNum)
    {
        // An even base index, then paths alternate between it and the next one. Each entry is a
        // copy.
        int index = UnityEngine.Random.Range(0, RoadToBorn.Count / 2) * 2;
        List<List<Vector3>> lspath = new List<List<Vector3>>();
        for (int i = 0; i < InNum; i++)
        {
            List<Vector3> lvao = new List<Vector3>(RoadToBorn[index + (i % 2)]);
            lspath.Add(lvao);
        }
        return lspath;
    }
    /// <summary>
    /// 进店寻桌子 /////////////////////////////////////////
    /// </summary>
    public CustomerReturn CustomerEnterRestaurant(int InNum, int[] InIndex)
    {
        CustomerReturn cr = new CustomerReturn();
        if (HostRestaurant.Item.Furniture.GetCurrentMaxSeatNum() == -1)
        {
            Debuger.Log("当前店铺中没有桌椅，返回桌号为-2");
            cr.tableId = -2;
            return cr;
        }
        // The list holds the table id at [0], followed by one seat id per member.
        List<int> channge = HostRestaurant.Item.Furniture.SeatFinding(InNum);
        if (channge == null)
        {
            Debuger.Log("当前店铺已满，返回桌号为-1，顾客可以直接去排队了！");
            cr.tableId = -1;
            return cr;
        }
        cr.tableId = channge[0];
        cr.seatId = new List<int>();
        cr.dishAnchorTf = new List<Transform>();
        cr.seatTf = new List<Transform>();
        cr.path = new List<List<Vector3>>();
        string change = string.Empty;
        int index = InNum + 1;
        int j = 1;
        int i = 0;
        while (j < index)
        {
            cr.seatId.Add(channge[j]);
            // The table object is found under Items by "<ItemID>_<TempID>" and its seats under
            // Dish and Chair children named by seat id.
            change = HostRestaurant.Item.AllDesk[cr.tableId].ItemID + "_" + HostRestaurant.Item.AllDesk[cr.tableId].TempID;
            if (null == ItemsTransform)
            {
                Debuger.LogError("1");
            }
            if (null == ItemsTransform.Find(change))
            {
                Debuger.LogError(change + "没有找到");
            }
            if (null == ItemsTransform.Find(change).Find("Dish"))
            {
                Debuger.LogError(change + "--> Dish 没有找到");
            }
            if (null == ItemsTransform.Find(change).Find("Dish").Find(channge[j].ToString()))
            {
                Debuger.LogError(change + "--> Dish" + channge[j] + " 没有找到！");
            }
            if (null == ItemsTransform.Find(change).Find("Chair"))
            {
                Debuger.LogError(change + "--> Chair 没有找到");
            }
            if (null == ItemsTransform.Find(change).Find("Chair").Find(channge[j].ToString()))
            {
                Debuger.LogError(change + "--> Chair" + channge[j] + " 没有找到！");
            }
            cr.dishAnchorTf.Add(ItemsTransform.Find(change).Find("Dish").Find(channge[j].ToString()));
            cr.seatTf.Add(ItemsTransform.Find(change).Find("Chair").Find(channge[j].ToString()));
            // The gate comes from the parity of the caller's index, so InIndex must hold at least
            // InNum entries. The seat id indexes the table's path array directly.
            cr.path.Add(HostRestaurant.Item.AllDesk[channge[0]].GateToSeatPath[channge[j], InIndex[i] % 2]);
            j = j + 1;
            i = i + 1;
        }
        return cr;
    }
    private Transform ItemsTransform;
    /// <summary>
    /// 客户离店逻辑 /////////////////////////////////////////
    /// </summary>
    public List<List<Vector3>> CustomerLeaveRestaurant(HumanType hType, int tableId, List<int> seatId, PointType pType)
    {
        List<List<Vector3>> lsv = null;
        int seatLenth = seatId.Count;
        bgoTableData tableData = HostRestaurant.Item.AllDesk[tableId];
        if (pType == PointType.frontGate)
        {
            lsv = new List<List<Vector3>>();
            int length = GetMapPoint(pType).Length;
            int index = 0;
            for (int i = 0; i < seatLenth; i++)
            {
                List<Vector3> path = new List<Vector3>();
                // Each seat draws its gate on its own. The same index then picks the door route
                // and the street exit, so gate 0 always leaves by route 0.
                index = UnityEngine.Random.Range(0, length);
                path.AddRange(tableData.SeatToGatePath[seatId[i], index]);
                path.AddRange(DoorToRoad[index]);
                path.AddRange(RoadToBorn[index]);
                lsv.Add(path);
            }
        }
        else
        {
            lsv = new List<List<Vector3>>();
            for (int i = 0; i < seatLenth; i++)
            {
                // Returns the stored list itself, not a copy.
                lsv.Add(tableData.SeatToCashierPath[seatId[i], 0]);
            }
        }

        if (lsv != null)
        {
            // Seats are released as soon as the paths are handed out, not when the customers
            // actually arrive.
            HostRestaurant.Item.Furniture.ResetSeatNum(tableId, seatId);
            string cs = "_";
            for (int i = 0; i < seatId.Count;i++ )
            {
                cs = cs + seatId[i] + "_";
            }
            Debuger.Log("店里 " + tableId + "桌的" + cs + "号位置上的人" + (pType == PointType.cashierCustomer ? "去结账了" : "直接离开了"));
        }
        return lsv;
    }
    /// <summary>
    /// 同时出队的顾客 /////////////////////////////////////////
    /// </summary>
    public List<List<Vector3>> CustomerQueueOut(int InNum)
    {
        if (InNum <= Global.QueueLength)//同时出队人数应该小于等于队列长度
        {
            List<List<Vector3>> lp = new List<List<Vector3>>();
            List<Vector3> output = null;
            // Even start 0 to 6. Example: 8 exits, index 4, InNum 3 gives door routes 0, 1, 0 and
            // exits 4, 5, 6.
            int index = UnityEngine.Random.Range(0, 4) * 2;
            int num0 = QueueToDoor.Count;
            int num1 = RoadToBorn.Count;
            for (int i = 0; i < InNum; i++)
            {
                output = new List<Vector3>();
                output.AddRange(QueueToDoor[(index + i) % num0]);
                output.AddRange(RoadToBorn[(index + i) % num1]);
                lp.Add(output);
            }
            return lp;
        }
        Debuger.LogError("参数错误，数组越界！！！");
        Debug.Break();
        return null;
    }
    /// <summary>
    /// 入队后才返回的路线 /////////////////////////////////////////
    /// </summary>
    public List<List<Vector3>> CustomerReturnBack(int InNum)
    {
        List<List<Vector3>> lp = null;
        if (InNum > 0)
        {
            lp = new List<List<Vector3>>();
            HumanType hType = HumanType.customer;
            PointType pType = PointType.frontGate;
            MapPoint[] mp = GetMapPoint(pType);
            int gnum = mp.Length;
            int index = UnityEngine.Random.Range(0, 4) * 2;//随机哪个门口，随机哪条道路回返回
            for (int i = 0; i < InNum; i++)
            {
                // Slot i leaves by gate i % 2, so at least two front gates and InNum no larger
                // than the queue length are required.
                lp.Add(PathFinding(hType, CashierQueuePoint[i], mp[i % 2].point));
                lp[i].AddRange(DoorToRoad[i % 2]);//每条路线对应的出站路线进行添加其实这里是门只有两个
                // Each A* result is a new list, so appending the stored door and exit routes
                // leaves them unchanged.
                lp[i].AddRange(RoadToBorn[index + (i % 2)]);
            }
            
        }
        if (lp == null)
        {
            Debuger.LogError("顾客出店：参数值错误！！！");
        }
        return lp;
    }
    /// <summary>
    /// 排队的时候 先移动到道路点 再转进门口， 路径中均处理正确 /////////////////////////////////////////
    /// </summary>
    public List<ReturnData> CustomerQueuing(HumanType hType, PointType pType, int num, int index)
    {
        List<ReturnData> lrd = new List<ReturnData>();
        if (hType == HumanType.customer)
        {
            if (pType == PointType.frontGate)
            {
                if (index + num <= Global.QueueLength)//队列长度是否已满
                {
                    ReturnData rd;
                    // Every customer in one call shares the same random approach route.
                    int rqIndex = UnityEngine.Random.Range(0, RoadToQueue.Count);
                    for (int i = 0; i < num; i++)
                    {
                        rd = new ReturnData();
                        rd.path = new List<Vector3>();
                        rd.path.AddRange(RoadToQueue[rqIndex]);
                        rd.path.Add(GateQueueSide[0]);//先中间点，省着穿墙。位置0，
                        // The side waypoints are walked up to the target slot. E.g. index 2, i 0
                        // gives road, side 0, side 0, side 1, then slot 2.
                        for (int j = 0; j < index + i; j++)
                        {
                            rd.path.Add(GateQueueSide[j]);//走侧面
                        }
                        rd.path.Add(GateQueue[index + i]);
                        rd.lookAtVector3 = GateQueueLookAt[index + i];
                        lrd.Add(rd);
                    }
                }
                else
                {
                    Debuger.LogError("进门队列已满！！！");
                }
            }
            else if (pType == PointType.cashierCustomer)
            {
                int[] temp = new int[index];
                if (index + num <= Global.QueueLength)//队列长度是否已满
                {
                    ReturnData rd;
                    // Starts at the last self-service point when the first one lies in the upper
                    // half of the map, else at the first; e.g. height 20 and y 15 picks the last.
                    int end = GetMapPoint(pType)[0].point.y > RestaurantHeight_Y / 2 ? GetMapPoint(pType).Length - 1 : 0;
                    for (int i = 0; i < num; i++)
                    {
                        rd = new ReturnData();
                        rd.path = new List<Vector3>();
                        rd.path = PathFinding(hType, GetMapPoint(pType)[end].point, CashierQueuePoint[index + i]);
                        rd.lookAtVector3 = CashierQueueLookAt[index + i];
                        lrd.Add(rd);
                    }
                }
                else
                {
                    Debuger.LogError("结账队列已满！！！");
                }
            }
        }

        return lrd;
    }
    /// <summary>
    /// 所有 /////////////////////////////////////////
    /// </summary>
    public ReturnData CustomerMoveInQueue(PointType pType, int start, int end)
    {
        ReturnData rd = new ReturnData();
        if (pType == PointType.frontGate)
        {
            if (start > end)//大于说明向前移动
            {
                rd.path = new List<Vector3>();
                if (end > -1 && start < GateQueue.Length)//有效值，长度为0，则没有路径
                {
                    // Lists every slot from start down to end, inclusive; e.g. 3 to 1 gives slots
                    // 3, 2, 1.
                    for (int i = start; i >= end; i--)
                    {
                        rd.path.Add(GateQueue[i]);
                    }
                }
                rd.lookAtVector3 = GateQueueLookAt[end];
            }
        }
        else
        {
            if (start > end)//大于说明向前移动
            {
                rd.path = new List<Vector3>();
                // The bound uses GateQueue.Length, which is Global.QueueLength, the same as the
                // cashier arrays.
                if (end > -1 && start < GateQueue.Length)//有效值，长度为0，则没有路径
                {
                    rd.path = PathFinding(HumanType.customer, CashierQueuePoint[start], CashierQueuePoint[end]);
                }
                rd.lookAtVector3 = CashierQueueLookAt[end];
            }
        }

        return rd;
    }
    /// <summary>
    /// 得到所有可能排队的路径  调用场景————有人结账的时候 /////////////////////////////////////////
    /// </summary>
    public List<List<Vector3>> QueueToRestaurant(int index, int num)
    {
        List<List<Vector3>> lp = null;
        List<Vector3> output = null;
        lp = new List<List<Vector3>>();
        int num0 = QueueToDoor.Count;
        for (int i = 0; i < num; i++)//i既统计次数，也作为向道路list中添加路径的次数
        {
            output = new List<Vector3>();
            output.Add(GateQueueSide[index + i]);
            output.AddRange(QueueToDoor[i % num0]);
            lp.Add(output);
        }
        return lp;
    }
    /// <summary>
    /// 随机生成顾客出现在道路上 /////////////////////////////////////////
    /// </summary>
    public List<CustomerReturn> InitCustomerPos(int num, CustomerState cs = 0)
    {
        Transform TF = GameObject.Find(HostRestaurant.RestaurantGoName + "/Items").transform;
        int seatnum = 1;
        List<CustomerReturn> lscr = new List<CustomerReturn>();
        CustomerReturn CR = null;
        if (cs == CustomerState.eating)//原始状态
        {
            for (int i = 0; i < num; i++)
            {
                CR = new CustomerReturn();
                // With seatnum 1 the list is the table id at [0] and one seat id at [1].
                List<int> tableId = HostRestaurant.Item.Furniture.RandomSeatFinding(seatnum);
                CR.tableId = tableId[0];
                CR.seatId = new List<int>();
                CR.dishAnchorTf = new List<Transform>();
                CR.seatTf = new List<Transform>();
                Transform tableItem = TF.FindChild(HostRestaurant.Item.AllDesk[CR.tableId].ItemID + "_" + HostRestaurant.Item.AllDesk[CR.tableId].TempID);
                for (int j = 1; j < seatnum + 1; j++)
                {
                    CR.seatId.Add(tableId[j]);
                    CR.dishAnchorTf.Add(tableItem.FindChild("Dish").FindChild(tableId[j].ToString()));
                    CR.seatTf.Add(tableItem.FindChild("Chair").FindChild(tableId[j].ToString()));
                }
                CR.path = null;
                lscr.Add(CR);
            }
            return lscr;
        }
        else
        {
            return RangeCustomerOnRoad(num, cs);
        }
    }
    /// <summary>
    /// Starts each customer at a random point of a random route of the given kind and gives the
    /// rest of that route as a copy. Any other state logs and returns null.
    /// </summary>
    private List<CustomerReturn> RangeCustomerOnRoad(int InCustomerNum, CustomerState cs)
    {
        List<CustomerReturn> lscr = new List<CustomerReturn>();
        CustomerReturn cr;
        if (cs == CustomerState.coming)
        {
            int head = -1;
            int start = -1;
            int length = -1;
            List<Vector3> lvector3;
            for (int i = 0; i < InCustomerNum; i++)
            {
                cr = new CustomerReturn();
                cr.path = new List<List<Vector3>>();
                cr.roadList = new int[1];
                head = UnityEngine.Random.Range(0, BornToRoad.Count);
                length = BornToRoad[head].Count;
                // The start is below the length, so at least one point remains; e.g. 6 points with
                // start 4 gives points 4 and 5.
                start = UnityEngine.Random.Range(0, length);
                lvector3 = new List<Vector3>(BornToRoad[head].GetRange(start, length - start));
                cr.path.Add(lvector3);
                lscr.Add(cr);
            }
        }
        else if (cs == CustomerState.going)
        {
            int head = -1;
            int start = -1;
            int length = -1;
            List<Vector3> lvector3;
            for (int i = 0; i < InCustomerNum; i++)
            {
                cr = new CustomerReturn();
                cr.path = new List<List<Vector3>>();
                cr.roadList = new int[1];
                head = UnityEngine.Random.Range(0, RoadToBorn.Count);
                length = RoadToBorn[head].Count;
                start = UnityEngine.Random.Range(0, length);
                lvector3 = new List<Vector3>(RoadToBorn[head].GetRange(start, length - start));
                cr.path.Add(lvector3);
                lscr.Add(cr);
            }
        }
        else if (cs == CustomerState.passerby)
        {
            int head = -1;
            int start = -1;
            int length = -1;
            List<Vector3> lvector3;
            for (int i = 0; i < InCustomerNum; i++)
            {
                cr = new CustomerReturn();
                cr.path = new List<List<Vector3>>();
                cr.roadList = new int[1];
                head = UnityEngine.Random.Range(0, PassPath.Count);
                length = PassPath[head].Count;
                start = UnityEngine.Random.Range(0, length);
                lvector3 = new List<Vector3>(PassPath[head].GetRange(start, length - start));
                cr.path.Add(lvector3);
                lscr.Add(cr);
            }
        }
        else
        {
            Debuger.LogError("参数错误!");
            return null;
        }
        return lscr;
    }

    /// <summary>
    /// 寻路计算
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    private List<Vector3> PathFinding(HumanType hType ,Point start, Point end)
    {
        return PathFinding(hType ,start.x, start.y, end.x, end.y);
    }

    /// <summary>
    /// 路径计算： 用于 开辟空间，分配空间
    /// </summary>
    private List<Vector3> PathFinding(HumanType hType, int startX, int startY, int endX, int endY)
    {
        //服务员、顾客的寻路正常处理
        List<Vector3> lv = null;
        if (startX == endX && startY == endY)
        {
            lv = new List<Vector3>();
            lv.Add(MapToWorldPositionCenter(startX, startY));
        }
        else
        {
            lv = new List<Vector3>();
            Stack<Point> pointStack = null;
            if (hType == HumanType.cook)
            {
                // The end is saved before the in-place conversion to kitchen coordinates, so the
                // final point can be added in restaurant coordinates.
                int x = endX;
                int y = endY;

                ConvertRestaurantToKitchen(ref startX, ref startY);
                ConvertRestaurantToKitchen(ref endX, ref endY);
                pointStack = m_CookPathFinding.AStarFinding(startX, startY, endX, endY);
                if (pointStack != null)
                {
                    while (pointStack.Count > 0)
                    {
                        // Points are popped in the order AStarFinding pushed them and shifted back
                        // into restaurant coordinates before conversion.
                        lv.Add(MapToWorldPositionCenter(ConvertKitchenToRestaurant(pointStack.Pop())));
                    }
                    lv.Add(MapToWorldPositionCenter(x, y));
                }
            }
            else
            {
                // Servers and customers both search the customer grid, whose cells are indexed [x,
                // y].
                pointStack = m_CSRPathFinding.AStarFinding(startX, startY, endX, endY);
                if (pointStack != null)
                {
                    while (pointStack.Count > 0)
                    {
                        lv.Add(MapToWorldPositionCenter(pointStack.Pop()));
                    }
                    lv.Add(MapToWorldPositionCenter(endX, endY));
                }
            }
        }
        return lv;
    }
    /// <summary>
    /// 读取地图锚点信息
    /// </summary>
    private void ReadAnchor()
    {
        string path = HostRestaurant.RoleID + "/" +
                        HostRestaurant.RestaurantID + "_" + HostRestaurant.LevelNum;
        CashierTf = new List<Transform>();
        Transform TF = GameObject.Find(path + "/Cashier").transform;
        int length = TF.childCount;
        for (int i = 0; i < length; i++)
        {
            CashierTf.Add(TF.GetChild(i));
        }

        UsherTf = new List<Transform>();
        TF = GameObject.Find(path + "/Usher").transform;
        length = TF.childCount;
        for (int i = 0; i < length; i++)
        {
            UsherTf.Add(TF.GetChild(i));
        }
    }
    /////////////////// 读取由程序生成的Excel数据 开放通用方法！！！
    /// <summary>
    /// 读取int类型的json数据
    /// </summary>
    private void ReadJsonIntData(out int[,] InSaveData, out int InXWidth, out int InYHeight, string InJsonPath)
    {
        // Each JSON entry is one row keyed by a 1-based number and holding an array of cells. The
        // result is [row, column], that is [y, x].
        System.Collections.Generic.KeyValuePair<string, object>[] DataArray = Utility.readJson.GetSingleton().ReadJson(InJsonPath);
        InYHeight = DataArray.Length;
        // The width comes from the first entry, so every row is expected to have that length.
        InXWidth = (DataArray[0].Value as JsonArray).Count;
        InSaveData = new int[InYHeight, InXWidth];
        foreach (KeyValuePair<string, object> kp in DataArray)
        {
            JsonArray value = kp.Value as JsonArray;
            // Rows are placed by key, not by read order; e.g. key "1" fills row 0.
            int key = Convert.ToInt32(kp.Key) - 1;//j减一，序号对应数组下标
            for (int i = 0; i < value.Count; i++)
            {
                InSaveData[key, i] = Convert.ToInt32(value[i]);
            }
        }
    }
    /// <summary>
    /// 读取float类型的json数据
    /// </summary>
    private void ReadJsonFloatData(out float[,] InSaveData, string InJsonPath)
    {
        KeyValuePair<string, object>[] DataArray = Utility.readJson.GetSingleton().ReadJson(InJsonPath);
        int h = DataArray.Length;
        int w = (DataArray[0].Value as JsonArray).Count;
        InSaveData = new float[h, w];
        foreach (KeyValuePair<string, object> kp in DataArray)
        {
            JsonArray value = kp.Value as JsonArray;
            int key = Convert.ToInt32(kp.Key) - 1;//j减一，序号对应数组下标
            for (int i = 0; i < value.Count; i++)
            {
                // Each value is turned to text and parsed as a float, so integers and decimals in
                // the JSON both load.
                InSaveData[key, i] = float.Parse(value[i].ToString());
            }
        }
    }
    /// <summary>
    /// First row of each group inside queueData. Each group is x, y, z rows, except CQPoint, which
    /// has only x and y rows, so the next group starts at 17.
    /// </summary>
    private enum JsonToListIndex
    {
        GQIndex = 0,//按照索引 0 - Gate_To_Queue
        GQLookAt = 3,
        GQSide = 6,
        CQIndex = 9,//按照索引 CashierQueueList  
        CQLookAt = 12,
        CQPoint = 15,//CashierQueuePoint
        GQToDoorL = 17,
        GQToDoorR = 20,
        RoadToDoorL = 23,
        RoadToDoorR = 26,
        RoadToQueueL = 29,
        RoadToQueueR = 32,
    }
}
