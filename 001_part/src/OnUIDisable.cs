/*
 * Resets a reward effect under a currency display. When enabled, it plays its UIPlayTween in
 * reverse. On enable and on disable, it destroys the cloned gold, diamond or fund effect child
 * that matches the parent's name.
 */
using System;
using UnityEngine;

public class OnUIDisable : MonoBehaviour {
	public GameObject parent;
	void Awake() {
		// The parent's name ("Gold", "Diamond" or "Fund") is cached once and decides which clone
		// name is removed. Any other parent name removes nothing.
		this.parent = this.transform.parent.gameObject;
	}
	void OnEnable() {
		this.gameObject.GetComponent<UIPlayTween> ().Play (false);
		if (this.parent.name.Equals ("Gold")) {
			if (this.transform.Find("Jinbi(Clone)")!=null) {
				Destroy(this.transform.Find("Jinbi(Clone)").gameObject);
			}
		}
		else if (this.parent.name.Equals ("Diamond")) {
			if (this.transform.Find("Diamond(Clone)")!=null) {
				Destroy(this.transform.Find("Diamond(Clone)").gameObject);
			}
		}
		else if (this.parent.name.Equals ("Fund")) {
			if (this.transform.Find("Fund(Clone)")!=null) {
				Destroy(this.transform.Find("Fund(Clone)").gameObject);
			}
		}
	}
	void OnDisable () {
		if (this.parent.name.Equals ("Gold")) {
			if (this.transform.Find("Jinbi(Clone)")!=null) {
				Destroy(this.transform.Find("Jinbi(Clone)").gameObject);
			}
		}
		else if (this.parent.name.Equals ("Diamond")) {
			if (this.transform.Find("Diamond(Clone)")!=null) {
				Destroy(this.transform.Find("Diamond(Clone)").gameObject);
			}
		}
		else if (this.parent.name.Equals ("Fund")) {
			if (this.transform.Find("Fund(Clone)")!=null) {
				Destroy(this.transform.Find("Fund(Clone)").gameObject);
			}
		}
	}
}
