using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 员工管理,特别注意需要更改指向标的位置
/// </summary>
public class UIEmployeeManager : MonoBehaviour
{
	public static UIEmployeeManager Singleton;
	public EmployeeGrid 		inWorkGrid;					//员工在职
	public EmployeeGrid 		inRestGrid;					//员工休息室

	public UIToggle 			defaultTab;					//默认标签页
	public UIEmployeeInformation EmployeeInformation;		//员工信息
	
	private raltavioGameObjectEmployee[] inWorkArray 			= new raltavioGameObjectEmployee[50];			//和员工在职的数据数组
	private List<raltavioGameObjectEmployee> inRestList 			= new List<raltavioGameObjectEmployee>();		//和员工休息室的数据表
	private List<raltavioGameObjectEmployee> allEmployees 		= new List<raltavioGameObjectEmployee>();    //和员工所有数据表
	private int maxItem 									= 5;										//每页最多能显示item
	
	private List<raltavioGameObjectEmployee> tempInRest 			= new List<raltavioGameObjectEmployee>();		//暂时存储休息员工的表
	public int state 										= 2; 				//为1表示厨师，为2表示服务员，3出纳，4迎宾员,默认为服务员

	public int restaurantId;
	public EEmployeeProfession  currentState;
	
	void Awake()
	{
		Singleton 						= this;
	}
	
	void OnEnable()
	{
		defaultTab.value 				= true;
		currentState 					= EEmployeeProfession.Waiter; 
		EmployeeInformation.gameObject.SetActive(false);
		restaurantId 					= raltavioDrawGameObject.Singleton.CurrentRestaurant.RestaurantID;
		
		allEmployees 					= raltavioGameGlobal.Singleton.Player.GetAllEmployee();

		// 制作根据拖动归位,归位的是Clone数据,这里将它进行初始化
		foreach (raltavioGameObjectEmployee o in allEmployees) {
			o.UpOrderClone = o.UpOrder;
			o.StateClone   = o.State;
			o.RestaurantIDClone = o.RestaurantID;
		}
		
		int count 						= InitInWorkData(EEmployeeProfession.Waiter); //默认为服务员
		InitInRestData(state);
		
		InitGridView(inWorkGrid, count);
		InitGridView(inRestGrid, inRestList.Count);

		inWorkGrid.Init();
		inRestGrid.Init();
		CheckTutorial();
	}

	void OnDisable()
	{
		if (EmployeeInformation!=null)
		{
			EmployeeInformation.gameObject.SetActive(false);	
		}

		for (int i = 0, iMax = allEmployees.Count; i < iMax; ++i) {
			allEmployees[i].IsNew = false;
		}
	}

	/// <summary>
	/// 初始化工作间数据
	/// </summary>
	/// <param name="InProfession"></param>
	int InitInWorkData(EEmployeeProfession InProfession)
	{
		int count 					 = 0;
		if (allEmployees == null)
		{
			Debuger.LogError("数据为空");
			return count;
		}
		
		//先清空数组
		for (int i = 0; i < inWorkArray.Length; ++i)
		{
			inWorkArray[i] 			 = null;	
		}
		
		for (int i = 0; i < allEmployees.Count; i++)
		{
			//属于当前餐厅并且状态是当前的才装进员工库
			if (allEmployees[i].RestaurantIDClone == restaurantId && allEmployees[i].StateClone== (int)InProfession)
			{
				int index 			 = allEmployees[i].UpOrderClone;

				if (inWorkArray.Length <= index)
				{
					Debuger.LogError("越界了");
					break;
				}
				
				inWorkArray[index] 	 = allEmployees[i];
			}
		}

		// count = 当前最大员工数 + VIP赠送
        count = raltavioGameGlobal.Singleton.Player.GetRestaurantById(restaurantId).GetMaxEmployeeByProfession(InProfession);
		
		int tempType = 0;
		if(InProfession == EEmployeeProfession.Kitchener)
		{
			tempType = raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 : VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).Cooker;
		}
		
		if(InProfession == EEmployeeProfession.Waiter )
		{
			tempType = raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 : VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).Waiter;
			
		}
		
		if(InProfession == EEmployeeProfession.Cashier )
		{
			tempType = raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 : VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).Collector;
			
		}
		
		if(InProfession == EEmployeeProfession.Greeter)
		{
			tempType = raltavioGameGlobal.Singleton.Player.VipLevel == 0 ? 0 : VipLevelDataManager.GetSinglenton().GetData(raltavioGameGlobal.Singleton.Player.VipLevel).Usher;
			
		}
		
	
				
        count += tempType;
		
		currentState = InProfession;
		return count;
	}
	
	/// <summary>
	/// 初始化休息室数据
	/// </summary>
	void InitInRestData(int state = 2)
	{
		if (allEmployees == null)
		{
			Debuger.LogError("数据为空");
			return;
		}
		
		inRestList.Clear();
		
		// 新获得的的休息员工
		tempInRest 					= allEmployees.Where (a =>
		                                                  SelfPrefs.GetInt (a.EmployeeID.ToString ()) > 0 
		                              && a.RestaurantIDClone == 0 
		                              && a.StateClone == 0)
		                              .ToList ();
		for (int i=0; i<tempInRest.Count; i++)
		{
			inRestList.Add(tempInRest[i]);
		}

		// 获得的的之前的最高的休息员工
		tempInRest 					= allEmployees.Where (a => 
		                                                  SelfPrefs.GetInt (a.EmployeeID.ToString()) == 0 
		                              && a.StateClone == 0 
		                              && a.RestaurantIDClone == 0 
		                              && a.Data.Hope == state)
		                              .OrderByDescending (b => b.Data.Star)
		                              .ToList ();
		for (int i =0; i<tempInRest.Count; i++)
		{
			inRestList.Add(tempInRest[i]);
		}

		// 获得其他的之前的最高的休息员工
		tempInRest					= allEmployees.Where (a => 
		                                                  SelfPrefs.GetInt (a.EmployeeID.ToString()) == 0 
		                              && a.StateClone == 0 
		                              && a.RestaurantIDClone == 0 
		                              && !(a.Data.Hope == state))
		                              .OrderByDescending (b => b.Data.Star)
		                              .ToList ();;
		for (int i=0; i<tempInRest.Count; i++)
		{
			inRestList.Add(tempInRest[i]);
		}
	}
	
	void InitGridView(EmployeeGrid InGrid, int InCount)
	{
		if (InGrid == null)
		{
			Debuger.LogError("参数InGrid出错");
			return ;
		}

		#if UNITY_EDITOR
		if (this==null)
		{
			Debuger.LogError("this==null");
			return;
		}
		#endif

		// 实例化的数量要与需求一样
		int childrenCount 	= InGrid.transform.childCount;
		if (childrenCount < InCount && childrenCount < maxItem)
		{
			int addCount	= InCount < maxItem ? InCount - childrenCount : maxItem - childrenCount;
			for (int i=0; i<addCount; i++)
			{
				GameObject obj 	= Instantiate(Resources.Load("UI/Employee/EItem")) as GameObject;
				obj.transform.parent 		= InGrid.transform;
				obj.transform.localScale 	= Vector3.one;
				obj.name 					= "0";
			}
		}
		if (childrenCount > InCount)
		{
			for (int i=0, iMax=childrenCount - InCount; i<iMax; i++)
			{
				DestroyImmediate(InGrid.transform.GetChild(childrenCount - i - 1).gameObject);
			}
		}

		InGrid.SortBasedOnScrollMovement();
		InGrid.maxIndex 		= InCount - 1;
		InGrid.mScroll.ResetPosition();
	}
	
	public raltavioGameObjectEmployee GetInWorkData(int index)
	{
		if (index < inWorkArray.Length)
		{
			return inWorkArray[index];
		}
		
		return null;
	}
	
	public raltavioGameObjectEmployee GetInRestData(int index)
	{
		if (index < inRestList.Count)
		{
			return inRestList[index];
		}
		
		return null;
	}

	//找到列表中第一个空的位置用于放置拖动的员工
	public int GetNullPosition()
	{
		int maxCount = inWorkGrid.maxIndex + 1; // the work slots shown, VIP slots included
		for (int i=1; i<=maxCount && i<inWorkArray.Length; i++)
		{
			if (inWorkArray[i] == null)
			{
				return i;
			}
		}
		
		return 0;
	}

	public bool CheckCanDragDown()
	{
        int count = inWorkGrid.transform.childCount;

        //如果员工个数为0，无法下班，并作出提示
        if (count == 0)
        {
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "至少有一个在职员工");
            return false;
        }
        else
        {
            //not null 员工数进行计数
            int count1 = 0;
            for (int i = 0; i < inWorkArray.Length; i++)
            {
                if (inWorkArray[i] != null)
                {
                    count1++;
                }
            }

            //如果餐厅不止一个员工，允许下班
            if (count1 > 1)//备注is in the rest 为什么是count1>1,因为外面没有清空工作间的数据
            {
                return true;
            }

            if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2009, 0))
            {
                return false;
            }

            //如果员工员工为0,则弹出提示框
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "至少有一个在职员工");

            return false;
        }
	}


    public bool CheckCanDragDown2(raltavioGameObjectEmployee raltavioGameObj)
    {
        int tempCount = 0;
        foreach (Transform t in inWorkGrid.transform)
        {
            if (!t.name.Equals("0"))
                tempCount++;
        }
         

        if (raltavioGameObj.RestaurantIDClone!=0 && tempCount == 1)
            MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "至少有一个在职员工");
        else
            return true;
        return false;
    }
	
	public void RefreshView()
	{
		if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2009, 0) 
		    && TutorialManager.singleton.lastHand != null)
		{
				if (TutorialManager.singleton.lastHand.activeInHierarchy)
				{
					GUIManager.singleton.UISkip(TutorialManager.singleton.lastHand, true,true,true );
				}
				Destroy(TutorialManager.singleton.lastHand);
				TutorialManager.singleton.lastHand = null;
		}

		if (TutorialManager.isInTutorialMode && TutorialManager.singleton.isTheTask(2012, 0) 
		    && TutorialManager.singleton.lastHand != null)
		{
				if (TutorialManager.singleton.lastHand.activeInHierarchy)
				{
					GUIManager.singleton.UISkip(TutorialManager.singleton.lastHand, true,true,true );
				}
				Destroy(TutorialManager.singleton.lastHand);
				TutorialManager.singleton.lastHand = null;
		}

		allEmployees 			 				   = raltavioGameGlobal.Singleton.Player.GetAllEmployee();
		int count                                  = InitInWorkData(currentState);

		InitGridView(inWorkGrid, count);
		inWorkGrid.Init();
		
		InitInRestData(state);
		InitGridView(inRestGrid, inRestList.Count);
		
		inRestGrid.Init();
	}
	
	//点击标签页
	public void OnClickTab(UIToggle InToggle)
	{
	    int count = 0;
		if (InToggle.name.Equals("Tab 1"))
		{
			state 			= 2;
			count 			= InitInWorkData(EEmployeeProfession.Waiter);
		}
		if (InToggle.name.Equals("Tab 2"))
		{
			state 			= 1;
			count 			= InitInWorkData(EEmployeeProfession.Kitchener);
		}
		if (InToggle.name.Equals("Tab 3"))
		{
			state 			= 3;
			count 			= InitInWorkData(EEmployeeProfession.Cashier);
		}	
		if (InToggle.name.Equals("Tab 4"))
		{
			state 			= 4;
			count 			= InitInWorkData(EEmployeeProfession.Greeter);
		}

		allEmployees 			= raltavioGameGlobal.Singleton.Player.GetAllEmployee();

		InitInRestData(state);
		InitGridView(inRestGrid, inRestList.Count);
		inRestGrid.Init();

		InitGridView(inWorkGrid, count);
		inWorkGrid.Init();
	}

	// for Tutorial begin
	private void CheckTutorial()
	{
		if (TutorialManager.isInTutorialMode)
		{
			if (TutorialManager.GetSingleton() == null)
			{
				Debuger.LogError("新手教程单例还没初始化");
				return;
			}
			if (TutorialManager.GetSingleton().isTheTask(2009, 0))
			{
				//第6节
				GameObject hand= null;
				if (TutorialManager.singleton)
				{
					if (TutorialManager.singleton.lastHand==null)
					{
						//长按小员工
						hand = Instantiate(Resources.Load("TaskGuid/"
						                                        +TutorialManager.GetSingleton().GetCurrentHandId())) as GameObject;
						if (hand == null)
						{
							Debuger.LogError("新手教程手指没有初始化成功,请用力打王小明");
							return;
						}
						hand.transform.name = "HandHelp";
						
						RandomEmployeeGobj(hand.transform);

					}
				}
			}
			
			if (TutorialManager.GetSingleton().isTheTask(2010, 0))
			{
				//第9节
				if (CheckHaveRestEmployee())
				{
					//有在休息室的小员工
					GameObject hand= null;
					if (TutorialManager.singleton)
					{
						if (TutorialManager.singleton.lastHand==null)
						{
							hand = Instantiate(Resources.Load("TaskGuid/"
							                                        +TutorialManager.GetSingleton().GetCurrentHandId())) as GameObject;
							if (hand == null)
							{
								Debuger.LogError("新手教程手指没有初始化成功,请用力打王小明");
								return;
							}
							hand.transform.name = "HandHelp";
							
							hand.transform.parent = transform;
							hand.transform.localPosition = Vector3.zero;
							hand.transform.localScale = Vector3.one;
							
							UIPanel panel = null;
							panel = hand.transform.GetComponent<UIPanel>();
							if (panel == null)
							{
								panel = hand.AddComponent<UIPanel>();
							}
							if (panel != null)
							{
								panel.depth = 0;
							}
							else
							{
								Debuger.LogError("panel==null");
								Destroy(hand);
								return;
							}
							
							GUIManager.singleton.UISkip(hand.gameObject,false,false,false);
							TutorialManager.GetSingleton().lastHand = hand.gameObject;
						}
					}
				}
				else
				{
					MessageBox.singleton.Show(EMessageBox.DialogBox,0,"请先把员工放置到员工休息室!");
				}
			}

			if (TutorialManager.GetSingleton().isTheTask(2012, 0))
			{
				//第14节
				//拖动的目标是小员工
				GameObject hand= null;
				if (TutorialManager.singleton)
				{

					if (TutorialManager.singleton.lastHand!=null)
					{
						if (TutorialManager.singleton.lastHand.activeInHierarchy)
						{
							GUIManager.singleton.UISkip(TutorialManager.singleton.lastHand,true,true,true );
							
							Destroy(TutorialManager.singleton.lastHand,2.0f);
						}

					}
					
					//长按小员工
					hand = Instantiate(Resources.Load("TaskGuid/"
					                                        +TutorialManager.GetSingleton().GetCurrentHandId())) as GameObject;
					if (hand == null)
					{
						Debuger.LogError("新手教程手指没有初始化成功,请用力打王小明");
						return;
					}
					hand.transform.name = "HandHelp";
					
					RandomEmployeeGobj(hand.transform);
					
				}
			}

			if (TutorialManager.GetSingleton().isTheTask(2013, 0))
			{
				//第15节
				//拖动的终点是小员工
				GameObject hand= null;
				if (TutorialManager.singleton)
				{
					if (TutorialManager.singleton.lastHand==null)
					{
						//长按小员工
						hand = Instantiate(Resources.Load("TaskGuid/"
						                                        +TutorialManager.GetSingleton().GetCurrentHandId())) as GameObject;
						if (hand == null)
						{
							Debuger.LogError("新手教程手指没有初始化成功,请用力打王小明");
							return;
						}
						hand.transform.name = "HandHelp";
						
						RandomEmployeeGobj(hand.transform);
					}
				}
			}
		}
	}
	
	private void RandomEmployeeGobj(Transform InHand)
	{
		bool hasSpecialType = false;
		if (inRestGrid.transform.childCount>0)
		{
			Transform parentTrans = inRestGrid.transform.GetChild(0);
			
			InHand.parent = parentTrans;
			InHand.localPosition = Vector3.zero;
			InHand.localScale = Vector3.one;
			
			UIPanel panel = InHand.gameObject.AddComponent<UIPanel>();
			panel.depth = 0;
			
			
			GUIManager.singleton.UISkip(InHand.gameObject,false,false,false);
			TutorialManager.GetSingleton().lastHand = InHand.gameObject;
			
			hasSpecialType = true;
		}
		
		if (!hasSpecialType)
		{
			foreach (Transform t in inWorkGrid.transform)
			{
				if (!t.name.Equals("0"))
				{
					InHand.parent = t;
					InHand.localPosition = Vector3.zero;
					InHand.localScale = Vector3.one;
					
					UIPanel panel = InHand.gameObject.AddComponent<UIPanel>();
					panel.depth = 0;
					
					
					GUIManager.singleton.UISkip(InHand.gameObject,false,false,false);
					TutorialManager.GetSingleton().lastHand = InHand.gameObject;
					
					break;
				}
			}
		}
	}
	
	private bool CheckHaveRestEmployee()
	{
		if (inRestList.Count > 0)
		{
			return true;
		}
		
		return false;
	}
	// for Tutorial end
}
