/*
 * Turns a single touch into messages broadcast to the 3D object under it, and ignores presses that
 * land on NGUI widgets. On press, the highest hit object becomes the target and gets OnPressed.
 * While held, once the pointer has moved more than 2 pixels from the start, the gesture becomes a
 * drag that sends OnDragByRay each frame. On release it sends OnLongPressed or OnClick if total
 * movement stayed under 3 pixels, then always OnRelease. Target, timing and distances are reset on
 * each press.
 */
using UnityEngine;

public class ProcessInput3D : MonoBehaviour {

	// Use this for initialization

	public float mouseDownTime;//记录按下会车是的时间
	private float mouseHoverTime;//记录持续按下的时间
	private Vector3 lastMousePosition;
	public GameObject target;
	private InputInfo inputInfo;
	private float maxDeltaDistance;
	private float totalDistance;
	/// <summary>
	/// Only 0 (no drag yet) and 3 (drag) are assigned here. Once holdEvent is 3 it stays 3 for the
	/// rest of the gesture.
	/// </summary>
	private int holdEvent;//0：单击，1：双击，2：长按，3：拖拽

    private GameObject nullGameobject;

    private int touchCount;
    
    void Start()
    {
        inputInfo = new InputInfo();
        target = gameObject;
    }
	// Update is called once per frame
	void Update () {
        // Every branch requires exactly one touch, so with two or more fingers no press, hold or
        // release is handled.
        touchCount = Input.touchCount;

        if (touchCount == 1 && Input.GetMouseButtonDown(0))
        {
            if (UICamera.Raycast(Input.mousePosition))
            {
                return;
            }

            // A fresh empty object at y -1000 is the starting target, so any hit whose transform
            // sits higher replaces it. The previous gesture's placeholder is destroyed first.
            Destroy(nullGameobject);
            target = new GameObject();
            nullGameobject = target;
            target.transform.position = new Vector3(0, -1000, 0);

            mouseHoverTime = 0;
            mouseDownTime = Time.time;
            maxDeltaDistance = 0;
            totalDistance = 0;
            holdEvent = 0;

            inputInfo.mouseDownPosition = Input.mousePosition;
            lastMousePosition = inputInfo.mouseDownPosition;

            Ray ray = Camera.main.ScreenPointToRay(inputInfo.mouseDownPosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            for (int i = 0; i < hits.Length; i++)
            {
                // Hits named UI Root, Floor and Plane are skipped. Among the rest, the hit with
                // the highest transform y wins and its RaycastHit is stored.
                if (hits[i].transform.name != "UI Root" && hits[i].transform.name != "Floor" && hits[i].transform.name != "Plane")
                {
                    if (hits[i].transform.position.y > target.transform.position.y)
                    {
                        inputInfo.rayCastHit = hits[i];
                        target = hits[i].transform.gameObject;
                    }
                }
            }
            // With no hits the target is cleared. If all hits were skipped, the placeholder stays
            // the target and receives the messages.
            if (hits.Length == 0)
            {
                target = null;
            }

            if (target)
            {
                target.BroadcastMessage("OnPressed", inputInfo, SendMessageOptions.DontRequireReceiver);
            }

        }

        if (touchCount == 1 && Input.GetMouseButton(0))
        {
            inputInfo.mouseDeltaDistance = Input.mousePosition - lastMousePosition;
            lastMousePosition = Input.mousePosition;

            mouseHoverTime += Time.deltaTime;
            float mouseDeltaDistanceThisStep = inputInfo.mouseDeltaDistance.magnitude;
            totalDistance += mouseDeltaDistanceThisStep;
            
            float mouseDeltaDistanceFromStart = (Input.mousePosition - inputInfo.mouseDownPosition).magnitude;
            if (mouseDeltaDistanceFromStart > maxDeltaDistance)
            {
                maxDeltaDistance = mouseDeltaDistanceFromStart;
            }

            // A drag is decided by the farthest distance reached from the press point, in pixels,
            // not by the current distance.
            if (maxDeltaDistance > 2)
            {
                holdEvent = 3;
            }

            switch (holdEvent)
            {
                case 0:
                    {
                        break;
                    }
                case 3:
                    {
                        if (target)
                        {
                            target.BroadcastMessage("OnDragByRay", inputInfo, SendMessageOptions.DontRequireReceiver);
                        }
                        break;
                    }
            }
        }

        if (touchCount == 1 && Input.GetMouseButtonUp(0) && target)
        {
            inputInfo.mouseUpPosition = Input.mousePosition;

            // Example: held 0.3 s with 1 pixel of total movement gives OnClick; held 0.8 s gives
            // OnLongPressed; 3 pixels or more of movement gives neither, only OnRelease.
            if (mouseHoverTime > 0.5f && totalDistance < 3)
            {
                target.BroadcastMessage("OnLongPressed", inputInfo, SendMessageOptions.DontRequireReceiver);
            }

            if (mouseHoverTime <= 0.5f && totalDistance < 3)
            {
                target.BroadcastMessage("OnClick", inputInfo, SendMessageOptions.DontRequireReceiver);
            }

            target.BroadcastMessage("OnRelease", inputInfo, SendMessageOptions.DontRequireReceiver);
            target = null;
        }


	}
}
