/*
 * Keeps a restaurant's placed items in step with three of its properties. When LevelNum,
 * FacilitiesList or MapList changes, the matching handler marks what is stale and calls
 * PopulatingData. PopulatingData clears the affected caches, parses the '@'-separated server
 * strings into item objects, sorts tables by seat count and recomputes the grade, and the handler
 * then asks the draw singleton to redraw. The two dirty flags are the shared state that decides
 * how much gets rebuilt, and they are reset only after every step succeeds. bgoTableData derives
 * seat, service and side cells for each table from the geometry helpers in raltavioCommonFunction,
 * whose static counter also issues furniture ids.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Caches one restaurant's items, split into facility items (otherItem), placed furnishings (tables
/// and adornments) and a combined itemData map, which the grade calculation sums over.
/// </summary>
public class bgoItemNew : raltavioGameObjectBase
{
	#region

	public raltavioGameObjectRestaurant HostRestaurant;

	/// <summary>
	/// The order here matters: furniture and the handlers are set up first, and NewFurnitureObject
	/// must allocate every container before PopulatingData clears and fills them. Both dirty flags
	/// start true, so this first call does a full rebuild.
	/// </summary>
	public bgoItemNew(raltavioGameObjectRestaurant InRestaurant)
	{
		HostRestaurant = InRestaurant;
		//东西摆放处理部分
		furniture = new bgoFurnitureNew(this);

		//注册本身的PropertyChanged处理函数
		//1：注册 家具 观察事件 
		HostRestaurant.RegisterPropertyChanged("LevelNum", _UpdataItemData_WhenLevelNumChanged);
		//2：注册 Facilities 观察事件
		HostRestaurant.RegisterPropertyChanged("FacilitiesList", _UpdataFacilitiesList_WhenItChanged);
		//3：注册 MapList 观察事件
		HostRestaurant.RegisterPropertyChanged("MapList", _UpdateMaplist_WhenItChanged);
        //初始化数据		
        if (NewFurnitureObject())
        {
            PopulatingData();
        }
	}


	bgoFurnitureNew furniture;

	#region 成员缓存数据属性
	public bgoFurnitureNew Furniture
	{
		get { return furniture; }
	}

	Dictionary<int, bgoItemData> itemData;
	public Dictionary<int, bgoItemData> ItemData
	{
		get { return itemData; }
	}

	Dictionary<int, bgoFurnishingsData> furnishingsData;
	public Dictionary<int, bgoFurnishingsData> FurnishingsData
	{
		get { return furnishingsData; }
	}

	Dictionary<int, bgoOtherData> otherItem;
	public Dictionary<int, bgoOtherData> OtherItem
	{
		get { return otherItem; }
	}

	Dictionary<int, bgoTableData> allDesk;
	public Dictionary<int, bgoTableData> AllDesk
	{
		get { return allDesk; }
	}

	List<bgoTableData> singleDesk;
	public List<bgoTableData> SingleDesk
	{
		get { return singleDesk; }
	}

	List<bgoTableData> doubleDesk;
	public List<bgoTableData> DoubleDesk
	{
		get { return doubleDesk; }
	}

	List<bgoTableData> fourDesk;
	public List<bgoTableData> FourDesk
	{
		get { return fourDesk; }
	}

	Dictionary<int, bgoAdornmentData> adornment;
	public Dictionary<int, bgoAdornmentData> Adornment
	{
		get { return adornment; }
	}

	/// <summary>
	/// 最初版的service数据到饭店属性
	/// </summary>
	int[] facilitiesRawData;
	public int[] FacilitiesListRawData
	{
		get { return facilitiesRawData; }
	}

	/// <summary>
	/// 最初版的桌椅布局数据
	/// </summary>
	int[] mapListRawData;
	public int[] MapListRawData
	{
		get { return mapListRawData; }
	}


	/// <summary>
	/// 饭店设施属性为修改钱的数据
	/// </summary>
    int[] facilitiesOldData;
    public int[] FacilitiesOldData
    {
        get { return facilitiesOldData; }
    }

	/// <summary>
	/// 店铺布局在修改前的数据
	/// </summary>
    int[] mapListOldData;
    public int[] MapListOldData
    {
        get { return mapListOldData; }
    }
	int m_Grade;
	public int Grade
	{
		get { return m_Grade; }
	}
    #endregion

	#endregion

    #region 观察者接口
    /// <summary>
    /// Dirty flags read by PopulatingData. A failed rebuild returns early and leaves them set, so
    /// the next property-change call retries the stale parts as well.
    /// </summary>
    bool isFacilitiesListUpdata = true;
    bool isMaplistUpdata = true;

    bool NewFurnitureObject()
    {
        itemData = new Dictionary<int, bgoItemData>();
        furnishingsData = new Dictionary<int, bgoFurnishingsData>();
        adornment = new Dictionary<int, bgoAdornmentData>();
        allDesk = new Dictionary<int, bgoTableData>();
        singleDesk = new List<bgoTableData>();
        doubleDesk = new List<bgoTableData>();
        fourDesk = new List<bgoTableData>();
        otherItem = new Dictionary<int, bgoOtherData>();

        return true;
    }
	/// <summary>
	/// Sets no flag, so after a successful earlier rebuild PopulatingData clears and parses nothing
	/// and only recomputes the grade against the new level's thresholds. Only when that succeeds
	/// are the tables reset and the whole restaurant redrawn.
	/// </summary>
	internal void _UpdataItemData_WhenLevelNumChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
        if (PopulatingData())
        {
            furniture.RestAllTable();
            raltavioDrawGameObject.Singleton.ReDrawWhenLevelUp(this.HostRestaurant);
        }
	}

	/// <summary>
	/// Marks only the facilities string as stale; unless a previous rebuild failed, the map flag
	/// stays false and the furnishing caches are kept as they are.
	/// </summary>
	internal void _UpdataFacilitiesList_WhenItChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
		isFacilitiesListUpdata = true;
        if (PopulatingData())
		{
			raltavioDrawGameObject.Singleton.DrawItem(this, 2);
		}
	}

	/// <summary>
	/// Marks only the map string as stale, so PopulatingData takes the ClearFurnishingsData path
	/// and keeps the facility entries.
	/// </summary>
	internal void _UpdateMaplist_WhenItChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue)
	{
		isMaplistUpdata = true;
		if (PopulatingData())
		{
			raltavioDrawGameObject.Singleton.DrawItem(this, 1);
		}
	}
	#endregion

	#region 数据操作		
	/// <summary>
	/// Rebuilds whatever the flags mark as stale and returns false at the first failing step,
	/// leaving the flags set. Three cases arise: both flags set (full clear, both parses), only the
	/// map flag set (furnishings clear, map parse) and neither set (grade only).
	/// </summary>
	bool PopulatingData()
	{
		if (isFacilitiesListUpdata && isMaplistUpdata)
		{
			// Full rebuild: every cache except otherItem is emptied; facility entries in otherItem
			// are replaced by key when FillDataOnRestaurantForOther refills it.
			if (!ClearRestaurantData())
			{
				Debuger.LogError("重新填充数据前清空数据出错！");
				return false;
			}
		}
		else if (isMaplistUpdata)
		{
			// Map-only rebuild: facility entries in itemData must survive, so only the furnishing
			// keys are removed.
			if (!ClearFurnishingsData())
			{
				Debuger.LogError("重新填充数据前清空数据出错！");
				return false;
			}
		}

		// With only the facilities flag set no clear runs, so this fill depends on its own
		// overwrite-by-key logic to replace the earlier facility entries.
		if (isFacilitiesListUpdata && !FillDataOnRestaurantForOther())
		{
			Debuger.LogError("填充店内厨房，墙壁，地板，等信息出错！");
			return false;
		}

		if (isMaplistUpdata && !ConvertDataFromServerToClient())
		{
			Debuger.LogError("店铺内桌椅数据填充出错！");
			return false;
		}

		// Runs on every path, including a level change, because the thresholds depend on LevelNum
		// as well as on the items.
		if (!CalculateGrade())
		{
			Debuger.LogError("计算装饰品属性加成出错！");
			return false;
		}

		// Reset only here, after all steps succeeded; an earlier return keeps them so the work is
		// retried.
		isFacilitiesListUpdata = false;
		isMaplistUpdata = false;

		Debuger.Log("Item--------------------->店内设施重绘完毕！");
		return true;
	}

	/// <summary>
	/// Always returns true; the bool only matches the check in PopulatingData.
	/// </summary>
	bool ClearRestaurantData()
	{
		itemData.Clear();
		furnishingsData.Clear();
		allDesk.Clear();
		fourDesk.Clear();
		doubleDesk.Clear();
		singleDesk.Clear();
		adornment.Clear();

		return true;
	}

	/// <summary>
	/// Must walk furnishingsData before it is cleared, since its keys are the only record of which
	/// itemData entries are furnishings.
	/// </summary>
	bool ClearFurnishingsData()
	{
		foreach (var item in furnishingsData)
		{
			if (itemData.ContainsKey(item.Key))
			{
				itemData.Remove(item.Key);
			}
		}

		furnishingsData.Clear();
		allDesk.Clear();
		fourDesk.Clear();
		doubleDesk.Clear();
		singleDesk.Clear();
		adornment.Clear();

		return true;
	}

	/// <summary>
	/// Returning false on an empty string aborts PopulatingData, and the flags stay set.
	/// facilitiesRawData keeps every parsed id in order, zeros included.
	/// </summary>
	bool FillDataOnRestaurantForOther()
	{
		string FacilitiesData = HostRestaurant.FacilitiesList;
		if (string.Empty == FacilitiesData)
		{
			string _eString = "服务器返回 FacilitiesList 数据为空！" + "___" + FacilitiesData;
			Debuger.LogError(_eString);
			return false;
		}
		string[] _FacilitiesData = FacilitiesData.Split('@');
		int _FacilitiesCount = _FacilitiesData.Length;
		//-------------->
		facilitiesRawData = new int[_FacilitiesCount];
		//-------------->
		string fs = "<Other>";

		bgoOtherData _otherData;

		int _ttype; int _tempID;
		for (int i = 0; i < _FacilitiesCount; i++)
		{
			// Convert.ToInt32 throws on a piece that is not numeric; that exception is not caught
			// here and leaves the caches partly filled.
			_tempID = Convert.ToInt32(_FacilitiesData[i]);
			//
			facilitiesRawData[i] = _tempID;
			SelfPrefs.SetInt(_FacilitiesData[i], 1);
			// A zero id is still written to the raw array and to SelfPrefs, but it creates no item
			// object.
			if (_tempID == 0)
			{
				continue;
			}
			// The item config gives an AttributeId, and the table config row for that id gives the
			// TypeId. The 4-argument bgoOtherData constructor receives this type as its InItemID
			// argument.
			_ttype = TableDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(_tempID).AttributeId).TypeId;
			//---->填充数据
			_otherData = new bgoOtherData(this, _ttype, _tempID, 0);
			//填充带新类型数据
            if (itemData.ContainsKey(_otherData.ItemID))
            {
                itemData[_otherData.ItemID] = _otherData;
            }
            else
            {
                itemData.Add(_otherData.ItemID, _otherData);
            }



            // Both maps overwrite an existing key instead of calling Add, which would throw; that
            // is also what lets a refresh without clearing replace old entries.
            if (otherItem.ContainsKey(_otherData.ItemID))
			{
				otherItem[_otherData.ItemID] = _otherData;
			}
			else
			{
				otherItem.Add(_otherData.ItemID, _otherData);
			}

			//台面，收银台，地板，墙壁，广告牌，壁画，挂饰
			switch (_ttype)
			{
				// Types 3 to 8 copy the id into a restaurant slot, and a later entry of the same
				// type overwrites an earlier one. Type 9 and any other type are only stored in the
				// maps.
				case 3:
					HostRestaurant.KitchenId = _tempID;
					break;

				case 4:
					HostRestaurant.CashierId = _tempID;
					break;
				case 5:
					HostRestaurant.FloorId = _tempID;
					break;

				case 6:
					HostRestaurant.WallId = _tempID;
					break;

				case 7:
					HostRestaurant.BillboardId = _tempID;
					break;
				case 8:
					HostRestaurant.BiHuaId = _tempID;
					break;
				case 9:
					break;

			}
			//-------->快速调试
			fs += _tempID + "_";
		}

		Debuger.Log("其他物品加载完毕！" + fs);

		return true;

	}

	/// <summary>
	/// An empty MapList logs and still succeeds, leaving the tables empty after the clear;
	/// mapListRawData then keeps its previous contents.
	/// </summary>
	bool ConvertDataFromServerToClient()
	{
		string MapList = HostRestaurant.MapList;
		if (string.Empty != MapList)
		{

			string[] _MapList = MapList.Split('@');

			string[] _ClipList = null;

			int _tempid, _Type, _uniqueID, _x, _y, _direction;

			MyDirection inDirection;

			int _MapListCount = _MapList.Length;
			//-------------->
			mapListRawData = new int[_MapListCount];
			//-------------->
			for (int i = 0; i < _MapListCount; i++)
			{
				// Each entry is "tempId|x|y|direction"; fewer than four fields throws
				// IndexOutOfRangeException, and the direction number is cast straight to
				// MyDirection.
				_ClipList = _MapList[i].Split('|');
				_tempid = Convert.ToInt32(_ClipList[0]);
				SelfPrefs.SetInt(_ClipList[0], 1);
				_x = Convert.ToInt32(_ClipList[1]);
				_y = Convert.ToInt32(_ClipList[2]);
				_direction = Convert.ToInt32(_ClipList[3]);
				inDirection = (MyDirection)Enum.ToObject(typeof(MyDirection), Convert.ToInt32(_ClipList[3]));
				//------>
				mapListRawData[i] = _tempid;
				//------>
				_Type = TableDataManager.GetSinglenton().GetData(ItemDataManager.GetSinglenton().GetData(_tempid).AttributeId).TypeId;
				// Each parse issues fresh ids from the static counter, so reparsing the same map
				// gives every piece a new ItemID.
				_uniqueID = raltavioCommonFunction.Singleton.CalculateItemId(_tempid);
				// Type 1 becomes a table and type 2 an adornment; any other type is logged and
				// skipped, and the parse still reports success.
				if (_Type == 1)
				{
					//填充桌子占用数据到地图
					FillDataToTable(new bgoTableData(this, _uniqueID, _tempid, _x, _y, inDirection));
				}
				else if (_Type == 2)
				{
					FillDataToAdornment(new bgoAdornmentData(this, _uniqueID, _tempid, _x, _y, inDirection));
				}
				else
				{
					Debuger.LogError("服务器数据与配置表数据不符！");
				}
			}

		}
		else
		{
			Debuger.Log("当前桌椅为空！");
		}


		return true;
	}

	/// <summary>
	/// Uses Add, so a duplicate ItemID throws ArgumentException. Ids from CalculateItemId differ as
	/// long as the counter stays below 100.
	/// </summary>
	void FillDataToTable(bgoTableData InTd)
	{

		itemData.Add(InTd.ItemID, InTd);

		furnishingsData.Add(InTd.ItemID, InTd);

		allDesk.Add(InTd.ItemID, InTd);

		// A table whose SeatNum matches none of the three constants stays in allDesk and the other
		// maps but is in no seat-count list.
		if (InTd.SeatNum == TableData.TABLE_SEAT_NUM_FOUR)
		{
			fourDesk.Add(InTd);
		}
		else if (InTd.SeatNum == TableData.TABLE_SEAT_NUM_TWO)
		{
			doubleDesk.Add(InTd);
		}
		else if (InTd.SeatNum == TableData.TABLE_SEAT_NUM_ONE)
		{
			singleDesk.Add(InTd);
		}
	}

	void FillDataToAdornment(bgoAdornmentData InAd)
	{
		itemData.Add(InAd.ItemID, InAd);
		furnishingsData.Add(InAd.ItemID, InAd);
		adornment.Add(InAd.ItemID, InAd);
	}

	/// <summary>
	/// Sums the four bonus fields over itemData, so facility items count as well as furnishings.
	/// Grade is 1 up to Grade[0] inclusive, 2 up to Grade[1] inclusive, and 3 above that.
	/// </summary>
	bool CalculateGrade()
	{
		int _TotalNum = 0;

		TableData _td = null;

		foreach (var item in itemData)
		{
			_td = item.Value.TableDataVar;
			_TotalNum += _td.AddCookbookPrice + _td.AddCustomNum + _td.AddPleased + _td.AddRelish;
		}

		int[] _GradeData = GradeDataManager.GetSingleton().GetData(HostRestaurant.LevelNum).Grade;

		// Example: thresholds {100, 200} and a total of 150 fail the first test and pass the
		// second, giving grade 2; a total of 200 also gives 2, and 201 gives 3.
		if (_TotalNum <= _GradeData[0])
		{
			m_Grade = 1;
		}
		else if (_TotalNum <= _GradeData[1])
		{
			m_Grade = 2;
		}
		else
		{
			m_Grade = 3;
		}

		//调用顾客数量刷新,没加载场景就先别加载用户数据了，
		if (UnityEngine.Application.loadedLevelName == "UI" && HostRestaurant.CusManager != null)
		{
			// Refreshes customer data only when the loaded scene is named "UI" and a customer
			// manager exists, so no customer data loads before the scene does.
			HostRestaurant.CusManager.GetCustomerData();
		}

		return true;
	}
	#endregion

}

#region 数据辅助类
/// <summary>
/// Facility item record (kitchen, cashier, floor, wall and so on) with an extra Position value;
/// PopulatingData always passes 0 for it.
/// </summary>
public class bgoOtherData : bgoItemData
{
	public bgoOtherData() { }

    public bgoOtherData(bgoItemNew InItem, int InItemID, int InTempID, int InPosition)
        : base(InItem, InItemID, InTempID)
    {
        Position = InPosition;
    }

    public bgoOtherData(bgoItemNew InItem, int InTempID, int InPosition)
        : base(InItem, InTempID)
    {
        Position = InPosition;
    }

    public int Position { get; set; }


	/// <summary>
	/// Shallow copy of four properties through the parameterless constructor: the copy shares the
	/// same HostItem reference, and no other base state is copied.
	/// </summary>
	public bgoOtherData Clone()
	{
		bgoOtherData tempOd = new bgoOtherData();
        tempOd.HostItem = this.HostItem;
		tempOd.ItemID = this.ItemID;
		tempOd.TempID = this.TempID;
		tempOd.Position = this.Position;

		return tempOd;
	}
}

/// <summary>
/// Table record holding per-seat availability, geometry and path caches. Seat count is derived from
/// the configured width, not read from the server string.
/// </summary>
public class bgoTableData : bgoFurnishingsData
{
	/// <summary>
	/// One flag per seat, indexed like SeatPoint and SeatDirection; InitData sets all of them to
	/// true.
	/// </summary>
	public bool[] CanSeated;
    //需要动态计算的数据
    public List<Vector3>[,] GateToSeatPath;
    public List<Vector3>[,] SeatToGatePath;
	public List<Vector3>[,] SeatToCashierPath;
	//存储数据
	public bgoTableData(bgoItemNew InItem, int InItemID, int InTempID, int InX, int InY, MyDirection InDirection, bool InIsNew = false)
		: base(InItem, InItemID, InTempID, InX, InY, InDirection, InIsNew)
	{
		// Runs after the base constructor, which it relies on for TableDataVar, Direction, x and
		// y.
		InitData(InItem, InTempID, InX, InY, InDirection, InIsNew);
	}

	public bgoTableData(bgoItemNew InItem, int InTempID, int InX, int InY, MyDirection InDirection, bool InIsNew = false)
		: base(InItem, InTempID, InX, InY, InDirection, InIsNew)
	{
		InitData(InItem, InTempID, InX, InY, InDirection, InIsNew);
	}

	/// <summary>
	/// A width of 1 gives TWO seats and any other width gives FOUR. SeatLeft starts at that count,
	/// and every seat array and list is built with SeatNum entries from the geometry helpers.
	/// </summary>
	void InitData(bgoItemNew InItem, int InTempID, int InX, int InY, MyDirection InDirection, bool InIsNew)
	{
		SeatNum = TableDataVar.Width == 1 ? TableData.TABLE_SEAT_NUM_TWO : TableData.TABLE_SEAT_NUM_FOUR;
		SeatLeft = SeatNum;

		CanSeated = new bool[SeatNum];
		for (int i = 0; i < SeatNum; i++)
		{
			CanSeated[i] = true;
		}

		List<Point> _SeatInfor = new List<Point>(raltavioCommonFunction.Singleton.GetSeatInfor(Direction, TableDataVar.Width, TableDataVar.Length, x, y, SeatNum));
		SeatDirection = new MyDirection[SeatNum];
		for (int i = 0; i < SeatNum; i++)
		{
			// GetSeatInfor packs each seat's index in X and its direction in Y, so only Y is used
			// here.
			SeatDirection[i] = (MyDirection)_SeatInfor[i].y;
		}
		//-------------->
		ServerPoint = new List<Point>(raltavioCommonFunction.Singleton.CalculateServerPostion(x, y, SeatNum, Direction, TableDataVar.Width, TableDataVar.Length));
		SeatPoint = new List<Point>(raltavioCommonFunction.Singleton.GetSeatPos(Direction, x, y, TableDataVar.Width, TableDataVar.Length, SeatNum));
		SeatSidePoint = new List<Point>(raltavioCommonFunction.Singleton.GetTheSideOfSeatPos(Direction, x, y, TableDataVar.Width, TableDataVar.Length, SeatNum));
		IsNew = InIsNew;
	}

	/// <summary>
	/// 每当桌子有自己的位置更新时都调用一下这个函数
	/// </summary>
	void SetPathFindingMap()
	{
		// Marks the table's footprint as BARRIER on the map. Facing right, it covers Width cells
		// in +x and Length cells in +y from (x, y). Facing left, it covers Length cells in +x and
		// Width rows below y. Example: facing left at (5,5) with Length 2 and Width 1 marks (5,4)
		// and (6,4). Other directions mark nothing.
		if (Direction == MyDirection.right)
		{
			for (int i = 0; i < TableDataVar.Length; i++)
			{
				for (int j = 0; j < TableDataVar.Width; j++)
				{
					HostItem.HostRestaurant.Map.SetMapData(x + j, y + i, Global.BARRIER);
				}
			}
		}
		else if (Direction == MyDirection.left)
		{
			for (int i = 0; i < TableDataVar.Length; i++)
			{
				for (int j = 0; j < TableDataVar.Width; j++)
				{
					HostItem.HostRestaurant.Map.SetMapData(x + i, y - j - 1, Global.BARRIER);
				}
			}
		}
	}

	/// <summary>
	/// 座位数
	/// </summary>
	public int SeatNum { get; private set; }

	/// <summary>
	/// Starts equal to SeatNum and has a public setter; InitData is the only code shown that sets
	/// it.
	/// </summary>
	public int SeatLeft { get; set; }

	/// <summary>
	/// 这个位置的朝向
	/// </summary>
	public MyDirection[] SeatDirection { get; private set; }
	/// <summary>
	/// 服务器坐标
	/// </summary>
	public List<Point> ServerPoint { get; private set; }
	/// <summary>
	/// 座子坐标的左上角数据
	/// </summary>
	public List<Point> SeatPoint { get; private set; }
	/// <summary>
	/// 座子两侧的数据
	/// </summary>
	public List<Point> SeatSidePoint { get; private set; }
}

/// <summary>
/// 端点（x,y,i）i指当前点的朝向
/// </summary>
public class MapPoint
{
	public Point point;

	public int face;

	public MapPoint(int iX, int iY, int iFace)
	{
		this.point = new Point(iX, iY);
		this.face = iFace;
	}

	public MapPoint(Point _point, int _face)
	{
		this.point = _point;
		this.face = _face;
	}

	/// <summary>
	/// Formats as the point's text, then " &lt;&gt; ", then the face value.
	/// </summary>
	public override string ToString()
	{
		return this.point.ToString() + " <> " + this.face;
	}
}

#endregion

#region 公共工具类
/// <summary>
/// Stateless table-geometry helpers plus the shared id counter, reached through a lazily created
/// singleton.
/// </summary>
public class raltavioCommonFunction
{
	//这些数据必须定义为静态！
	static int cItemID;
	public raltavioCommonFunction() { }
	#region 单例模式成员变量
	private static raltavioCommonFunction singleton = null;
	public static raltavioCommonFunction Singleton
	{
		get
		{
			if (singleton == null)
			{
				singleton = new raltavioCommonFunction();
			}
			return singleton;
		}
	}
	#endregion

	/// <summary>
	/// The counter is static and pre-incremented, so the first id ever issued is tempId*100+1.
	/// Example: tempId 1203 with the counter at 5 gives 120306. Past 99 the counter carries into
	/// the hundreds digit.
	/// </summary>
	public int CalculateItemId(int tempId)
	{
		return tempId * 100 + ++cItemID;
	}

	/// <summary>
	/// Four-seat tables get fixed offsets around (x, y) for each direction; every other count is
	/// handled by CalculateDTServerPostion.
	/// </summary>
	public List<Point> CalculateServerPostion(int InPosX, int InPosY, int InNum, MyDirection InDirection, int InWidth, int InLength)
	{
		if (InNum == TableData.TABLE_SEAT_NUM_FOUR)
		{
			List<Point> _p = new List<Point>();
			if (InDirection == MyDirection.right)
			{
				for (int i = 0; i < InNum; i++)
				{
					switch (i)
					{
						// A point is added only when the loop index equals one of the four
						// seat-index constants, so the list order follows those constants.
						case TableData.TABLE_SEAT_INDEX_ONE:
							_p.Add(new Point(InPosX - 1, InPosY + 1));
							break;
						case TableData.TABLE_SEAT_INDEX_TWO:
							_p.Add(new Point(InPosX - 1, InPosY + 2));
							break;
						case TableData.TABLE_SEAT_INDEX_THREE:
							_p.Add(new Point(InPosX + 2, InPosY + 1));
							break;
						case TableData.TABLE_SEAT_INDEX_FOUR:
							_p.Add(new Point(InPosX + 2, InPosY + 2));
							break;
					}
				}

			}
			else
			{
				for (int i = 0; i < InNum; i++)
				{
					switch (i)
					{
						case TableData.TABLE_SEAT_INDEX_ONE:
							_p.Add(new Point(InPosX + 1, InPosY));
							break;
						case TableData.TABLE_SEAT_INDEX_TWO:
							_p.Add(new Point(InPosX + 2, InPosY));
							break;
						case TableData.TABLE_SEAT_INDEX_THREE:
							_p.Add(new Point(InPosX + 1, InPosY - 3));
							break;
						case TableData.TABLE_SEAT_INDEX_FOUR:
							_p.Add(new Point(InPosX + 2, InPosY - 3));
							break;
					}
				}
			}

			return _p;

		}

		return CalculateDTServerPostion(InPosX, InPosY, InDirection, InWidth, InLength);
	}

	/// <summary>
	/// Builds two candidate column pairs (facing right) or row pairs (otherwise) and lists first
	/// the pair whose base point is closer to the point (InWidth, InLength) by Manhattan distance;
	/// a tie puts the _x0 pair first.
	/// </summary>
	private List<Point> CalculateDTServerPostion(int InPosX, int InPosY, MyDirection InDirection, int InWidth, int InLength)
	{

		int _x = 0;
		int _y = 0;

		int _x0 = 0;
		int _y0 = 0;

		if (InDirection == MyDirection.right)
		{
			_x = InPosX - 1;
			_y = InPosY + 1;
			_x0 = InPosX + 1;
			_y0 = InPosY + 1;
		}
		else
		{
			_x = InPosX + 1;
			_y = InPosY;
			_x0 = InPosX + 1;
			_y0 = InPosY - 2;
		}

		// Manhattan distances, so the comparison below ignores diagonal moves.
		int _TableToDoorLength = Math.Abs(InWidth - _x) + Math.Abs(InLength - _y);

		int _TableToDoorLength2 = Math.Abs(InWidth - _x0) + Math.Abs(InLength - _y0);


		List<Point> _List = new List<Point>();
		// Example: facing right at (3,4), with (InWidth, InLength) = (1,2): base points (2,5) and
		// (4,5) give distances 1+3=4 and 3+3=6, so the result is (2,5),(2,6),(4,5),(4,6).
		if (_TableToDoorLength < _TableToDoorLength2)
		{

			if (InDirection == MyDirection.right)
			{
				_List.Add(new Point(_x, _y));
				_List.Add(new Point(_x, _y + 1));

				_List.Add(new Point(_x0, _y0));
				_List.Add(new Point(_x0, _y0 + 1));
			}
			else
			{

				_List.Add(new Point(_x, _y));
				_List.Add(new Point(_x + 1, _y));

				_List.Add(new Point(_x0, _y0));
				_List.Add(new Point(_x0 + 1, _y0));
			}
		}
		else
		{

			if (InDirection == MyDirection.right)
			{
				_List.Add(new Point(_x0, _y0));
				_List.Add(new Point(_x0, _y0 + 1));

				_List.Add(new Point(_x, _y));
				_List.Add(new Point(_x, _y + 1));
			}
			else
			{

				_List.Add(new Point(_x0, _y0));
				_List.Add(new Point(_x0 + 1, _y0));

				_List.Add(new Point(_x, _y));
				_List.Add(new Point(_x + 1, _y));
			}
		}
		return _List;
	}

	/// <summary>
	/// Returns (seat index, direction) pairs that bgoTableData unpacks. InWidth, InLength, InX and
	/// InY are not used, and any count other than FOUR yields two entries.
	/// </summary>
	public List<Point> GetSeatInfor(MyDirection InDirection, int InWidth, int InLength, int InX, int InY, int InCount)
	{
		List<Point> _Points = new List<Point>();

		if (InDirection == MyDirection.right)
		{
			_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_ONE, (int)MyDirection.right));
			_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_TWO, (int)MyDirection.left));

			if (InCount == TableData.TABLE_SEAT_NUM_FOUR)
			{
				_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_THREE, (int)MyDirection.right));
				_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_FOUR, (int)MyDirection.left));
			}
		}
		else
		{
			// These directions are raw integers, stored as they stand.
			_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_ONE, 2));
			_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_TWO, 3));

			if (InCount == TableData.TABLE_SEAT_NUM_FOUR)
			{
				_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_THREE, 2));
				_Points.Add(new Point(TableData.TABLE_SEAT_INDEX_FOUR, 3));
			}
		}

		return _Points;
	}

	/// <summary>
	/// 获取桌子门
	/// </summary>
	/// <param name="InDirection"></param>
	/// <param name="InX"></param>
	/// <param name="InY"></param>
	/// <param name="InWidth"></param>
	/// <param name="InLength"></param>
	/// <param name="InCount"></param>
	public List<Point> GetTheSideOfSeatPos(MyDirection InDirection, int InX, int InY, int InWidth, int InLength, int InCount)
	{
		// Side cells next to the seat ends. Facing right they lie in column x-1 and, for four
		// seats, in column x+Width, at rows y and y+Length-1.
		List<Point> _Points = new List<Point>();

		if (InDirection == MyDirection.right)
		{

			_Points.Add(new Point(InX - 1, InY));
			_Points.Add(new Point(InX - 1, InY + InLength - 1));

			if (InCount == TableData.TABLE_SEAT_NUM_FOUR)
			{
				_Points.Add(new Point(InX + InWidth, InY));
				_Points.Add(new Point(InX + InWidth, InY + InLength - 1));
			}
		}
		else
		{
			// Here any count other than TWO yields the four-point set.
			if (InCount == TableData.TABLE_SEAT_NUM_TWO)
			{
				_Points.Add(new Point(InX, InY));
				_Points.Add(new Point(InX + InLength - 1, InY));
			}
			else
			{
				_Points.Add(new Point(InX, InY));
				_Points.Add(new Point(InX + InLength - 1, InY));
				_Points.Add(new Point(InX, InY - InWidth - 1));
				_Points.Add(new Point(InX + InLength - 1, InY - InWidth - 1));
			}
		}

		return _Points;
	}

	/// <summary>
	/// 获取桌子和椅子的交汇数据
	/// </summary>
	/// <param name="InDirection"></param>
	/// <param name="InX"></param>
	/// <param name="InY"></param>
	/// <param name="InWidth"></param>
	/// <param name="InLength"></param>
	/// <param name="InCount"></param>
	/// <returns></returns>
	public List<Point> GetSeatPos(MyDirection InDirection, int InX, int InY, int InWidth, int InLength, int InCount)
	{
		// Seat cells at the table's corners. Example: facing left at (5,5) with Width 1 and Length
		// 2 and two seats gives (5,4) and (6,4), the same cells SetPathFindingMap marks for that
		// table.
		List<Point> _Points = new List<Point>();

		if (InDirection == MyDirection.right)
		{
			_Points.Add(new Point(InX, InY));
			_Points.Add(new Point(InX, InY + InLength - 1));
			if (InCount == TableData.TABLE_SEAT_NUM_FOUR)
			{
				_Points.Add(new Point(InX + InWidth - 1, InY));
				_Points.Add(new Point(InX + InWidth - 1, InY + InLength - 1));
			}
		}
		else
		{
			_Points.Add(new Point(InX, InY - 1));
			_Points.Add(new Point(InX + InLength - 1, InY - 1));
			if (InCount == TableData.TABLE_SEAT_NUM_FOUR)
			{
				_Points.Add(new Point(InX, InY - InWidth));
				_Points.Add(new Point(InX + InLength - 1, InY - InWidth));
			}
		}

		return _Points;
	}
}
#endregion
