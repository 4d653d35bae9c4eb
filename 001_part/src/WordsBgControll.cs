/*
 * Shows a text bubble that follows a target object: Init sizes the label and its background sprite
 * from the text length, links the target and starts a timer, Update then places the bubble 3.5
 * units above the target by projecting through the main camera into UI camera space, and after 1.5
 * seconds the bubble unregisters itself and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class WordsBgControll : MonoBehaviour
{

	public UILabel label;
	public UISprite sprite;
	public GameObject parentObj;
	private Camera mainCamera;
	private Camera uiCamera;

	private bool isInit = false;

	// Use this for initialization
	void Start()
	{
		mainCamera = Camera.main;
		uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (isInit && parentObj != null)
		{
			Vector3 mainScreenPos = mainCamera.WorldToScreenPoint(parentObj.transform.position + new Vector3(0f, 3.5f, 0f));
			// The main camera's depth is dropped before the point is mapped into the UI camera.
			mainScreenPos.z = 0f;
			Vector3 uiWorldPost = uiCamera.ScreenToWorldPoint(mainScreenPos);
			this.transform.position = uiWorldPost;
		}
	}

	public void Init(string str, GameObject obj, CommunicationManager.ed ed = null)
	{
		var len = GossipManager.UniByteLength(str);
		label.width = 112;
		if (len <= 12)
		{
			// Width grows in steps of 112 / 12 = 9 per length unit, so length 5 gives 45; lengths
			// above 60 keep the label's existing height.
			label.width = label.width / 12 * len;
			label.height = 16;
		}
		else if (12 < len && len <= 24)
		{
			label.height = 32;
		}
		else if (24 < len && len <= 36)
		{
			label.height = 48;
		}
		else if (36 < len && len <= 48)
		{
			label.height = 64;
		}
		else if (48 < len && len <= 60)
		{
			label.height = 80;
		}
		label.text = str;
		sprite.width = label.width + 2;
		sprite.height = label.height + 6;

		parentObj = obj;
		// A friend target's top tip is hidden while the bubble shows and restored when it is
		// removed.
		if (parentObj.name.Contains("FriCustomer"))
		{
			parentObj.GetComponent<FriendCustom>().SetTopTipState(false);
		}
		isInit = true;
		StartCoroutine(DestroyWordsBg(ed));
	}

	IEnumerator DestroyWordsBg(CommunicationManager.ed ed)
	{
		yield return new WaitForSeconds(1.5f);
		if (CommunicationManager.personWords.ContainsKey(gameObject))
		{
			CommunicationManager.personWords.Remove(gameObject);
		}
		if (parentObj != null && parentObj.name.Contains("FriCustomer"))
		{
			parentObj.GetComponent<FriendCustom>().SetTopTipState(true);
		}
		// Destroy takes effect at the end of the frame, so the callback below still runs.
		Destroy(gameObject);
		if (ed != null)
		{
			ed();
		}
	}
}
