/*
 * Spawns one car set for the current restaurant level from Resources and replaces it every 35
 * seconds. InitCars picks a prefab letter by level, destroys the previous set and instantiates the
 * new one under this object. It gives each CarAlone a map road, wrapping around when there are
 * more cars than roads. DeleteCars cancels the pending refresh and removes the set.
 */
using UnityEngine;

public class CarsShow : MonoBehaviour 
{	
	private GameObject currentCars;
	private string prefebName;
	
	public static CarsShow singleton;

	void Start()
	{
		singleton = this;
		InitCars(raltavioDrawGameObject.Singleton.CurrentRestaurant.LevelNum);
	}

	public void InitCars(int restLevel)
	{
		switch(restLevel)
		{
			case 1:
				prefebName = "A";
				break;
			case 2:
				prefebName = "B";
				break;
			case 3:
				prefebName = "C";
				break;
			case 4:
				prefebName = "D";
				break;
			case 5:
				prefebName = "E";
				break;
			default:
				break;
		}
		// Random.Range with int arguments excludes its maximum, so variants 1 to 3 are chosen; a
		// level outside 1 to 5 keeps the letter from the previous call.
		string prefabPath = "Cars/"+prefebName+UnityEngine.Random.Range(1,4);
		if(currentCars != null)
		{
			Destroy(currentCars);
		}
		currentCars = Instantiate(Resources.Load(prefabPath),Vector3.zero,Quaternion.identity) as GameObject;
		currentCars.transform.parent = gameObject.transform;	
		// Each car of the set drives one of the restaurant's car roads (map data "Car/<rest>_<level>").
		raltavioGameObjectMap map = raltavioDrawGameObject.Singleton.CurrentRestaurant.Map;
		CarAlone[] cars = currentCars.GetComponentsInChildren<CarAlone>();
		for (int i = 0; map != null && map.CarRoad != null && map.CarRoad.Length > 0 && i < cars.Length; i++)
			cars[i].Init(map.CarRoad[i % map.CarRoad.Length]);
		// Cancelling first leaves a single pending refresh when InitCars is also called directly.
		CancelInvoke("InitCars");
		Invoke("InitCars",35f);
	}

	void InitCars()
	{
		InitCars(raltavioDrawGameObject.Singleton.CurrentRestaurant.LevelNum);
	}

	public void DeleteCars()
	{
		CancelInvoke("InitCars");
		if(currentCars != null)
		{
			Destroy(currentCars);
		}
	}
}
