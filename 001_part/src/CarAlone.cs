/*
 * Drives a car along a list of points using the inherited Person movement, and restarts from the
 * first point each time the path finishes. Entering any trigger stops the wheel animators, and for
 * a CustomerAlone it also stops the car. Three seconds later the wheels resume and speed becomes
 * 10, up from the starting 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarAlone : Person 
{
	private List<Vector3> path;

	private bool begin;

	Animator[] wheelsAnimator;

	// Use this for initialization
	void Start () 
	{
		speed = 5f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(begin)
		{
			Move(path);
		}
		if(finished)
		{
			transform.position = path[0];
			InitMove();
		}
	}

	public void Init(List<Vector3> road)
	{
		path = road;
		transform.position = path[0];
		wheelsAnimator = transform.Find("Body/Wheel").GetComponentsInChildren<Animator>();
		begin = true;
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.GetComponent<CustomerAlone>() != null)
		{
			speed = 0;
		}
		for(int i=0; i<wheelsAnimator.Length; i++)
		{
			wheelsAnimator[i].enabled = false;
		}
		StopCoroutine(SetCarSpeed());
		StartCoroutine(SetCarSpeed());
	}

	IEnumerator SetCarSpeed()
	{
		yield return new WaitForSeconds(3f);
		for(int i=0; i<wheelsAnimator.Length; i++)
		{
			wheelsAnimator[i].enabled = true;
		}
		speed = 10f;
	}
}
