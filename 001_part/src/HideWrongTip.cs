/*
 * Hides its own GameObject two seconds after each enable, by counting frame time from OnEnable.
 */
using UnityEngine;

public class HideWrongTip : MonoBehaviour {

    private float time;

	void OnEnable () 
	{
        time = 0f;
    }

    void Update () 
	{
        time += Time.deltaTime;
        if (time >= 2)
        {
            gameObject.SetActive(false);
        }
    }
}
