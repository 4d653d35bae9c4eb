/*
 * Draws scene-view gizmos for the current restaurant map when one is loaded. These are a line
 * grid, red spheres on hall cells marked Wall, blue spheres on kitchen cells marked Road, and
 * markers for map points and queue positions. Each desk also gets grey serving-point spheres and
 * blue free-seat spheres, and digit icons run along both axes. Grid x runs along negative world X
 * and grid y along positive world Z.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowMap : MonoBehaviour {
	public ShowMap() {}

	Vector3 v;
	Vector3 vi = new Vector3(-1, 0, 0);
	Vector3 vj = new Vector3(0, 0, 1);
	/// <summary>
	/// These fields persist between draws. Once a map has been seen, its size is reused when no map
	/// is present; before that the grid is 100 by 100.
	/// </summary>
	int Xwidth = 100;
	int Yheight = 100;

	void OnDrawGizmos() {
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map != null) {
			Xwidth = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.RestaurantWidth_X;
			Yheight = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.RestaurantHeight_Y;
		}

		// Lines start at -50, so the grid reaches fifty cells past the origin. With Yheight 100, i
		// runs from -50 to 100 and draws 151 lines from (0,0,i) to (-Xwidth,0,i).
		for (int i = -50; i < Yheight + 1; i++) {
			Gizmos.DrawLine(i * vj, Xwidth * vi + i * vj);
		}
		for (int i = -50; i < Xwidth + 1; i++) {
			Gizmos.DrawLine(i * vi, Yheight * vj + i * vi);
		}

		//显示餐厅大厅障碍物
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map != null) {
			raltavioGameObjectMap map = raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map;
			int x = 0, y = 0;
			// x and y are declared outside the try. The catch can then log the cell where indexing
			// failed next to the array sizes and the declared map size.
			try {
				//餐厅大厅障碍物
				for (x = 0; x < map.RestaurantWidth_X; x++) {
					for (y = 0; y < map.RestaurantHeight_Y; y++) {
						if(map.Get_MapData()[x,y] == Global.Wall){
							Gizmos.color = Color.red;
							Gizmos.DrawSphere(map.MapToWorldPositionCenter(x, y) + new Vector3(0,0.5f,0), 0.1f);
						}
					}
				}
			} catch {
				Debuger.LogError(x + " __ " + y + " == " +
					map.Get_MapData().GetLength(0) + " ___ " + 
					map.Get_MapData().GetLength(1) + " == " +
					map.RestaurantWidth_X + " __ " + 
					map.RestaurantHeight_Y);
			}

			try {
				//餐厅厨房障碍物
				for (x = 0; x < map.KitchenWidth_X; x++) {
					for (y = 0; y < map.KitchenHeight_Y; y++) {
						if(map.Get_KitchenData()[x,y] == Global.Road){
							Gizmos.color = Color.blue;
							// Kitchen cells are converted to restaurant coordinates before world
							// placement. They are raised one unit, above the hall markers at half
							// a unit.
							Gizmos.DrawSphere(map.MapToWorldPositionCenter(map.ConvertKitchenToRestaurant(x, y)) + new Vector3(0,1,0), 0.1f);
						}
					}
				}
			} catch {
				Debuger.LogError(x + " __ " + y + " == " +
					map.Get_KitchenData().GetLength(0) + " ___ " + 
					map.Get_KitchenData().GetLength(1) + " == " +
					map.KitchenWidth_X + " __ " + 
					map.KitchenHeight_Y);
			}

		}

		Gizmos.color = Color.red;
		//中间桌子
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map != null) {
			foreach (KeyValuePair<PointType, MapPoint[]> kvp in raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.GetMP()) {
				foreach (MapPoint mp in kvp.Value) {
					// Map points are placed by hand: x is negated and shifted by 0.6, and y is
					// shifted by 0.5, matching the grid's negative-X direction.
					Gizmos.DrawCube(new Vector3(-mp.point.x - 0.6f, 0.5f, mp.point.y + 0.5f), new Vector3(0.1f, 0.5f, 0.1f));
				}
			}
		}

		//出去队列
		Gizmos.color = Color.blue;
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map != null) {
			foreach (Vector3 v in raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.TestOutQueue()) {
				Gizmos.DrawCube(v, new Vector3(0.1f, 0.5f, 0.1f));
			}
		}
		//进去队列
		Gizmos.color = Color.blue;
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map != null) {
			foreach (Vector3 v in raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.TestInQueue()) {
				Gizmos.DrawCube(v, new Vector3(0.1f, 0.5f, 0.1f));
			}
		}
		//进去队列
		Gizmos.color = Color.green;
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map != null) {
			foreach (Vector3 v in raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.TestInQueueAnchor()) {
				Gizmos.DrawCube(v, new Vector3(0.1f, 0.5f, 0.1f));
			}
		}
		//显示 桌子所有点
		if (raltavioGameGlobal.Singleton != null && raltavioGameGlobal.Singleton.Player != null 
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant() != null
			&& raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Item != null) {
			foreach (KeyValuePair<int, bgoTableData> kvp in raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Item.AllDesk) {
				Gizmos.color = Color.gray;
				for(int i = 0; i < kvp.Value.ServerPoint.Count; i++){
					Gizmos.DrawSphere(raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.MapToWorldPositionCenter(kvp.Value.ServerPoint[i]) + new Vector3(0,0.8f,0), 0.2f);
				}

				Gizmos.color = Color.blue;
				for(int i = 0; i < kvp.Value.SeatNum; i++){
					// Only seats with CanSeated set get a sphere.
					if(kvp.Value.CanSeated[i]){
						Gizmos.DrawSphere(raltavioGameGlobal.Singleton.Player.GetNowRestaurant().Map.MapToWorldPositionCenter(kvp.Value.SeatPoint[i]) + new Vector3(0,0.8f,0), 0.2f);
					}
				}
			}
		}

		// Indices above 9 get a separate tens icon. For i = 23, "2" sits at x -0.3 and "3" at x 0,
		// both at z 23.
		for (int i = 0; i < Yheight; i++) {
			if(i > 9){
				Gizmos.DrawIcon(new Vector3(-0.3f, 0.5f, i), (i / 10).ToString());
			}
			Gizmos.DrawIcon(new Vector3(0, 0.5f, i), (i % 10).ToString());
		}
		for (int i = 0; i < Xwidth; i++) {
			if(i > 9){
				// X labels are wrapped in parentheses. The tens digit sits 0.4 further along
				// negative X than the units digit.
				Gizmos.DrawIcon(new Vector3(-0.2f - i, 0.5f, 0), "(" + i / 10 + ")");
			}
			Gizmos.DrawIcon(new Vector3(0.2f - i, 0.5f, 0), "(" + i % 10 + ")");
		}
	}
}
