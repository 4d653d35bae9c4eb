/*
 * Moves one NPC through three stages: walking in along the entrance road, wandering inside, and
 * walking out, after which it destroys itself. Update follows Road through the inherited Move
 * until the inherited finished flag is set, then acts on the current state. Arriving at the door
 * enables clicks and notifies EventDebuffThree, each finished wander picks a new wander route, and
 * a finished exit destroys the object. Init starts the NPC outside and BirthInDoor starts it
 * already inside, while Leave switches either state to the exit road.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 陈愁的控制脚本
/// </summary>
public class ChenSKController : Person 
{
	//状态机
	private enum TalentPersonState
	{
		ComingRoad,			//	进门的路
		InDoor,				//	在门内走动
		OffRoad,			//	出门的路
	}
	//动画控制器
	private Animator animator;
	//当前加载的地图
	private raltavioGameObjectMap currentMap;
	//目标路径（ 世界坐标系下 ）
	private List<Vector3> Road;
	//碰撞器
	private CapsuleCollider collider;
	//当前状态机状态
	private TalentPersonState curPerState;
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Each stage change sets a new Road and calls InitMove, so the following frames walk the
		// new path.
		if(finished == true)
		{
			switch(curPerState)
			{
				case TalentPersonState.ComingRoad:
				{
					OnDoor();
					break;
				}
				case TalentPersonState.InDoor:
				{
					Saunter();
					break;
				}
				case TalentPersonState.OffRoad:
				{
					Destroy(this.gameObject);
					break;
				}
				default:
					break;
			}
		}
		else
		{
			Move(Road, animator);
		}
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		finished = false;
		animator = gameObject.GetComponent<Animator>();
		currentMap = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Map;
		collider = gameObject.GetComponent<CapsuleCollider>();
		// The collider stays off while walking in, so clicks cannot reach this object before the
		// door. OnDoor turns it on.
		collider.enabled = false;
		Road = currentMap.HumanGoToRestaurant();
		transform.localPosition = Road[0];
		animator.Play("zou");
		speed = 2f;
		curPerState = TalentPersonState.ComingRoad;
		InitMove();
	}

	/// <summary>
	/// Births the in door.
	/// </summary>
	public void BirthInDoor()
	{
		finished = false;
		animator = gameObject.GetComponent<Animator>();
		currentMap = raltavioGameGlobal.Singleton.Player.GetRestaurantById(raltavioGameGlobal.Singleton.Player.NowReataurantID).Map;
		collider = gameObject.GetComponent<CapsuleCollider>();
		collider.enabled = true;
		// Starts at a customer birth point inside with the collider already on, which skips the
		// door step and its EveEightInDoor call.
		Road = currentMap.HumanBirthPostion(HumanType.customer, 1);
		transform.localPosition = Road[0];
		animator.Play("zou");
		speed = 2f;
		curPerState = TalentPersonState.InDoor;
		Saunter();
	}

	/// <summary>
	/// Ons the door.
	/// </summary>
	private void OnDoor()
	{
		if(collider != null)
		{
			collider.enabled = true;
		}
		else
		{
			Debuger.LogError("碰撞器是空的，没有赋值！");
		}
		//告诉服务器已经出现
		EventDebuffThree.singleton.EveEightInDoor();
		//临时气泡
		EventTipsControll.singleton.InitTip(gameObject, EventTipsControll.EventTipType.yanqing);
		curPerState = TalentPersonState.InDoor;
		Saunter();
	}
	
	/// <summary>
	/// Saunter this instance.
	/// </summary>
	private void Saunter()
	{
		Road = currentMap.HumanSaunter(HumanType.customer,transform);
		InitMove();
	}

	/// <summary>
	/// Ons the click.
	/// </summary>
	private void OnClick()
	{
		// Reached by a click on this object, and passes it to EventDebuffThree to move its
		// dialogue on.
		EventDebuffThree.singleton.OnChenSKClick();
	}

	/// <summary>
	/// Leave this instance.
	/// </summary>
	public void Leave()
	{
		EventTipsControll.singleton.UnLoadTip(EventTipsControll.EventTipType.yanqing);
		if(collider != null)
		{
			collider.enabled = false;
		}
		else
		{
			Debuger.LogError("碰撞器是空的，没有赋值！");
		}
		// The state is set to OffRoad before the exit road, so Update destroys the object once
		// that route is finished.
		curPerState = TalentPersonState.OffRoad;
		Road = currentMap.HumanGoOut(HumanType.customer,transform);
		InitMove();
	}
}
