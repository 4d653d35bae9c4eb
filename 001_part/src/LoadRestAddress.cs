/*
 * At start, builds one address button for each restaurant record. Each button is loaded from
 * Resources, parented here at unit scale and named after the record's ID, and its UIButtonMessage
 * targets the object named "Panel".
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadRestAddress : MonoBehaviour {

    private Dictionary<int, RestaurantData> m_restAddress;

	void Start ()
	{
	    m_restAddress = new Dictionary<int, RestaurantData>();
        m_restAddress = RestDataManage.GetSinglenton().GetAllData();
	    CreatRest();
	}

    void CreatRest()
    {
        GameObject choiceAddress = GameObject.Find("Panel");
        foreach (var _kv in m_restAddress)
        {
            GameObject address = Instantiate(Resources.Load("CreatRole/Address")) as GameObject;
            address.transform.parent = transform;
            address.transform.localScale = Vector3.one;
            address.name = _kv.Value.ID.ToString();
            address.GetComponent<UIButtonMessage>().target = choiceAddress;
        }
    }
}
