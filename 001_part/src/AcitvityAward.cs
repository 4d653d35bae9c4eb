/*
 * Builds an activity-reward panel. On start it binds each reward button to a prize level from the
 * prize table and spawns one task row per task under this grid. Finishing a task from its row adds
 * that task's points to currentProgress, relabels the reward buttons whose level is now reached
 * and redraws the progress bar from the buttons' x positions. Buttons are matched to prizes by
 * enumeration order, so index k in btns, isAward and activeValue refers to the same prize.
 */
using UnityEngine;
using System.Collections.Generic;

public class AcitvityAward : MonoBehaviour {
	public static AcitvityAward instance;                                      // 单例
	public int currentProgress;                                                // 目前进度。
	public int allProgress;
	public UISlider progressBar;
	public GameObject[] btns;                                                  // 奖励按钮
	public Transform Achor;                                                   
	public Transform ActivityAward;                                 
	int btnId;                                                                 // 即将领取对应奖励
	Dictionary<int, BriskTaskData> briskTaskData = new Dictionary<int, BriskTaskData>();                // 任务
	public Dictionary<int, BriskPrizeData> briskPrizeData = new Dictionary<int, BriskPrizeData>();      // 奖励
	/// <summary>
	/// Claim flag per reward button, in btns order; Start resets every entry to false.
	/// </summary>
	List<bool> isAward = new List<bool>();
	/// <summary>
	/// Prize level per button in the same order; ShowProgressBar walks it from the end and treats
	/// later entries as higher thresholds.
	/// </summary>
	List<int> activeValue = new List<int>();
	float width;          // 进度条长度
	
	void Awake()
	{
		if (null == instance)
		{
			instance = this;
		}
	}
	
	void Start () 
	{
		isAward.Clear();
		activeValue.Clear();
		currentProgress = 0;                                                              // 默认为0
		
		briskTaskData = BriskTaskDataManager.GetSinglenton().GetAllData();
		briskPrizeData = BriskPrizeDataManager.GetSinglenton().GetAllData();
		
		int i = 0;
		progressBar.value = 0f;
		// Pixel width of the bar background; ShowProgressBar divides x distances by it to turn
		// them into slider fractions.
		width = progressBar.transform.FindChild("Background").GetComponent<UISprite>().width;
		// btns must hold at least as many buttons as there are prizes. Each button reuses the
		// first onClick delegate already set on it, with the button itself as that delegate's
		// argument.
		foreach(KeyValuePair<int, BriskPrizeData> item in briskPrizeData)                             // 遍历{奖励等级， 奖励对象}
		{
			EventDelegate ed = btns[i].GetComponent<UIButton>().onClick[0];                      
			ed.parameters[0] = new EventDelegate.Parameter(btns[i]); // 为EventDelegate的参数赋值
			btns[i].transform.FindChild("Label").GetComponent<UILabel>().text = item.Value.ID.ToString(); // 给奖励领取点按钮的Label赋值
			
			btns[i].transform.parent.FindChild("prize").GetComponent<UILabel>().text = item.Value.ItemList[1] + "" + ItemDataManager.GetSinglenton().GetData(item.Value.ItemList[0]).Name;
			btns[i].name = item.Value.ID.ToString();  // 奖励的等级赋值给button名字
			isAward.Add(false);
			activeValue.Add(item.Value.ID);                // 每个领取点的奖励等级
			i++;
			// The last prize enumerated sets allProgress, so levels 20, 50 and 100 give 100.
			if (i == briskPrizeData.Count)
			{
				allProgress = item.Value.ID;               // 最后一个奖励等级赋值给全局变量
			}
		}
		
		// 生成各个任务
		foreach(KeyValuePair<int, BriskTaskData> item in briskTaskData)
		{
			CreateItem(item.Value);
		}
		
		// 对子UI对象重新排序
		transform.GetComponent<UIGrid>().repositionNow = true;
	}
	
	public void InintData()
	{
		foreach(Transform trans in transform)                                        // 子类中的每个对象
		{
			Destroy(trans.gameObject);
		}
		
		// Start clears both lists and sets progress back to 0 before reloading, so earlier claim
		// marks and progress are dropped. Unity's Destroy takes effect at the end of the frame, so
		// the old rows still exist while the new ones are created.
		this.Start();
	}
	
	// 参数是 ok, BriskTaskData   来源CreateItem
	void OnClickQuikComplete(GameObject para, BriskTaskData data)
	{
		int k = 0;
		// A task with BriskNum 5 and MaxNum 3 adds 15 at once.
		currentProgress += data.BriskNum * data.MaxNum;                                // 目前进度加上两个数相乘(后者为任务最大次数)
		foreach(KeyValuePair<int, BriskPrizeData> item in briskPrizeData)
		{
			// Only unclaimed buttons whose level is now met are relabelled; claimed ones keep
			// their label.
			if (currentProgress >= item.Value.ID && !isAward[k])
			{
				btns[k].transform.FindChild("Label").GetComponent<UILabel>().text = "领取";    // 达到奖励等级一个一个达到
				
			}
			k++;
		}
		
		ShowProgressBar(currentProgress);
		// Removes the finished task row; the grid re-layout then closes the gap.
		Destroy(para);
		transform.GetComponent<UIGrid>().repositionNow = true;                                        // UIGrid控制对子UI对象排序
	}
	
	public void OnClickAward(GameObject para)
	{
		// The clicked button's parent name must parse as an integer that is a valid index into
		// isAward and btns.
		btnId = System.Convert.ToInt32 ( para.transform.parent.name );
		if (!isAward[btnId])                                             // isAward默认false
		{
			// btns[btnId].name holds the prize level written in Start and is used as the key into
			// briskPrizeData. The claim is marked only when progress has reached that prize's ID;
			// otherwise nothing happens.
			if (currentProgress >= briskPrizeData[  System.Convert.ToInt32 ( btns[btnId].name ) ].ID)
			{
				para.transform.FindChild("Label").GetComponent<UILabel>().text = "已领取";
				isAward[btnId] = true;
			}
		}
		else
		{
			MessageBox.singleton.Show(EMessageBox.DialogBox,0,"已经领取了，别领了",null,null);
		}
	}
	
	// 创建任务条目
	void CreateItem(BriskTaskData data)
	{
		GameObject item = Resources.Load("UI/ActivityAward/item") as GameObject;
		item = Instantiate(item) as GameObject;
		
		// The row is named by task Id, and AwardOnHover reads a parent's name back as a task id.
		item.name = data.Id.ToString();
		Transform trans = item.transform;
		
		trans.parent = transform;
		// Reset after reparenting so the row is not scaled by the grid's transform.
		trans.localScale= Vector3.one;
		
		trans.FindChild("name").GetComponent<UILabel>().text = data.Name;                         // 任务名称
		trans.FindChild("blv").GetComponent<UILabel>().text = "0/" + data.MaxNum;                 // 任务最大次数
		// Shows points per completion over points for all completions, e.g. 5/15 for BriskNum 5
		// and MaxNum 3. OnClickQuikComplete adds the same product.
		trans.FindChild("active").GetComponent<UILabel>().text = data.BriskNum + "/" + data.BriskNum * data.MaxNum;
		trans.FindChild("ok/Label").GetComponent<UILabel>().text = data.FastMoney.ToString();     // 任务钱数
		
		// The delegate hands this row and its task data to OnClickQuikComplete when the row's ok
		// button is clicked.
		EventDelegate ed = new EventDelegate(this, "OnClickQuikComplete");  // 设置事件触发函数是OnClickQuikComplete
		ed.parameters[0] = new EventDelegate.Parameter(trans.gameObject);   // 触发函数的第一个参数是条目对象
		ed.parameters[1] = new EventDelegate.Parameter(data);               // 触发函数的第二个参数是data
		trans.FindChild("ok").GetComponent<UIButton>().onClick.Add(ed);
	}
	
	void ShowProgressBar(int value)
	{
		// 根据当前能够领取的奖励，确定进度条的(百分比)
		float chuanqiPos = 0;          // 当前达到的奖励按钮的坐标。
		float querenPos = 0;           // 最后一个奖励按钮的坐标。
		// Walks from the highest level down and stops at the first level reached, so i is the last
		// threshold the value has passed.
		for (int i = activeValue.Count -1; i >= 0; i--)
		{
			if (value >= activeValue[i])
			{
				// activeValue[i] 是奖励等级中的数字。

				chuanqiPos = btns[i].transform.parent.transform.localPosition.x;
				querenPos = btns[activeValue.Count -1].transform.parent.transform.localPosition.x;

				if (i == activeValue.Count - 1)//如果数量等于奖励配置的最后一个，则显示满的进度条
				{
					progressBar.value = 1;
					break;
				}
				// Worked case: levels 20, 50, 100 and value 35 give i = 0 and pos =
				// (35-20)/(50-20) = 0.5. The bar then gets half the pixel gap from button 0 to
				// button 1 over the width, plus button 0's offset from Achor as a share of the
				// last button's offset.
				float pos = (value - activeValue[i]) * 1.0f / (activeValue[i +1] - activeValue[i]);
				Debuger.Log(pos);
				Debuger.Log( (btns[i +1 ].transform.parent.transform.localPosition.x - Achor.localPosition.x) / width );
				progressBar.value = pos * ( (btns[i + 1].transform.parent.transform.localPosition.x - btns[i].transform.parent.transform.localPosition.x) / width)
					+ ( chuanqiPos - Achor.localPosition.x) / (querenPos - Achor.localPosition.x);
				break;
			}
		}
		// Below the first level the loop matches nothing, so the bar fills toward button 0. Value
		// 10 with a first level of 20 gives half of button 0's offset from Achor over the width.
		// This branch needs at least one entry in activeValue.
		if (value < activeValue[0])                                               // 最小奖励等级
		{
			float pos = value * 1.0f / (activeValue[0] );
			Debuger.Log(pos);
			progressBar.value = pos * ( (btns[0].transform.parent.transform.localPosition.x - Achor.transform.localPosition.x) / width);
		}
		
	}
	
	public void UIToggleObj()
	{
		GUIManager.singleton.UISkip(ActivityAward.gameObject, true, true, true, null, null);
	}
}
