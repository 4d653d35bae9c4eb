/*
 * Routes employee pushes from the server to other components without building EmployeeNetData
 * objects here. The full list is only cached raw in GameManager. Single rows and batches go one by
 * one to the player object's SC_SyncEmployees, together with the employee id read from the
 * EmployeeID index.
 */
using UnityEngine;
using SimpleJson;

public class EmployeeDAO : SuperDAO
{
	/// <summary>
	/// Request states 请求状态
	/// </summary>
	RequestState states;

	public EmployeeDAO()
	{
	}
	
	public RequestState state {
		get {
			return states;
		}
		set {
			states = value;
		}
	}
	
	public void On ()
	{
		if (ServerConfig.pclient != null) {
			ServerConfig.pclient.on ("onEmployeeList", (
				data => {
					Debuger.Log ("onEmployeeList->" + data);
					UpdateAll (data);
				}
			));
			
			ServerConfig.pclient.on ("onEmployeeOne", (
				data => {
					UpdateOne (data);
				}
			));

			ServerConfig.pclient.on ("onEmployeeBatch", (
				data => {
					UpdateOneBatch (data);
				}
			));
		}
		
	}
	
	public void UpdateAll (JsonObject data)
	{
		object employeeList = null;
		if (data.TryGetValue ("employeeList", out employeeList)) {
			JsonArray employList = (JsonArray)employeeList;
			// Only the raw array is cached under the onEmployeeList order code; no row is parsed
			// at this point.
			GameManager.singleton.AddCache (EJsonOrder.onEmployeeList.GetHashCode (), employList);
		}

		Debuger.Log ("EmployeeList->UpdateAll Success!!!" + data);
	}
	
	public void UpdateOne (JsonObject data)
	{
		object individualEmployee = null;
		if (data.TryGetValue ("info", out individualEmployee)) {
			JsonArray individualEmployeeId = (JsonArray)individualEmployee;
			Debuger.Log ("EmployeeList->UpdateOne Success!!!" + data);
			// The id is converted with ToInt32 from the EmployeeID position, and the whole row is
			// passed on unchanged.
			raltavioGameGlobal.Singleton.Player.SC_SyncEmployees (System.Convert.ToInt32 (individualEmployeeId [EEmployee.EmployeeID.GetHashCode ()]), individualEmployeeId);
		} else {
			Debuger.Log ("EmployeeList->UpdateOne Wrong!!!" + data);
		}
	}
	
	public void UpdateOneBatch (JsonObject data)
	{
		object individualEmployee = null;
		if (data.TryGetValue ("info", out individualEmployee)) {
		    JsonArray batchList = (JsonArray)individualEmployee;
			// Batch rows are synced in the order received; a missing "info" key logs the same
			// message as UpdateOne.
			for(int i=0;i<batchList.Count;i++){
				JsonArray jsonList = (JsonArray)(batchList[i]);
				raltavioGameGlobal.Singleton.Player.SC_SyncEmployees (System.Convert.ToInt32 (jsonList [EEmployee.EmployeeID.GetHashCode ()]), jsonList);
			}
		}else {
			Debuger.Log ("EmployeeList->UpdateOne Wrong!!!" + data);
		}
	}
	
	public int Upload (int id)
	{
		return 0;
	}
	
	public void Upload (JsonObject message)
	{
	}
	
	public void Upload ()
	{
	}
}
