/*
 * Base for a person's states: subclasses implement the four lifecycle calls and act on the
 * AbstractPerson set at construction or reassigned through SetHost.
 */
using UnityEngine;

public abstract class IStateBase{
	
	protected AbstractPerson host;
	
	public abstract void Update();//核心执行部分
	public abstract void Enter();//刚刚进入状态的时候执行
	public abstract void Leave();//每个状态将要退出的时候执行
	public abstract void Interrupt();//中断状态
	
	public IStateBase(AbstractPerson InHost){
		SetHost(InHost);
	}
	
	public void SetHost(AbstractPerson host){
		this.host = host;
	}
}
