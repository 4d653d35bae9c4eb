/*
 * While the pointer is over this object, shows a shared tip panel, found once and cached. The tip
 * is filled with the instruction of the task whose id is the parent's name and moved onto this
 * object.
 */
using UnityEngine;

public class AwardOnHover : MonoBehaviour 
{
	GameObject obj;
	int id;

	void Start () 
	{

	}

	void OnHover(bool isover)
	{
		if (null == obj)
		{
			obj = GameObject.Find("ActivityAward/Down").transform.FindChild("HoverWords").gameObject;
		}

		if (isover)
		{
			obj.SetActive(true);
			id = System.Convert.ToInt32 (transform.parent.name);
			obj.transform.FindChild("Label").GetComponent<UILabel>().text = BriskTaskDataManager.GetSinglenton().GetData(id).Instruction;
			obj.transform.position = transform.position;
		}
		else
		{
			obj.SetActive(false);
		}
	}
}
