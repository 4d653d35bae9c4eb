/*
 * Shows a floating amount over the gold, diamond or fund display when it changes. Other classes
 * reach it through the static singleton, which points to the last instance to run Awake.
 */
using UnityEngine;

public class UIGoldAddNumControll : MonoBehaviour {
	public GameObject MainUI;

	public static UIGoldAddNumControll singleton;
	public GameObject addGoldLabel;
	public GameObject addDiamondLabel;
	public GameObject addFundLabel;
	public bool isSalingState= false;
	
	void Awake() {
		singleton = this;
	}

	/// <summary>
	/// Does nothing while MainUI is inactive or num is 0. Positive values get a "+" prefix: 50
	/// shows "+50" and -20 shows "-20". Type 1 is gold, which is skipped while isSalingState is
	/// set. Type 2 is diamond, type 3 is fund, and other types show nothing.
	/// </summary>
	public void InitPayGold(int num,int type){
		if (!MainUI.activeInHierarchy || num==0 ) {
			return;
		}
		string str;
		if (num > 0) {
			str = "+"+num;
		} else {
			str = num+"";
		}
		if (type == 1 ) {
			if(isSalingState){
				return;
			}
			UILabel uiLabel = this.addGoldLabel.GetComponent<UILabel>();
			uiLabel.text = str;
			this.addGoldLabel.SetActive(true);
			this.addGoldLabel.GetComponent<UIPlayTween>().Play(true);
		} else if(type == 2 ) {
			UILabel uiLabel = this.addDiamondLabel.GetComponent<UILabel>();
			uiLabel.text = str;
			this.addDiamondLabel.SetActive(true);
			this.addDiamondLabel.GetComponent<UIPlayTween>().Play(true);
		} else if(type == 3 ) {
			UILabel uiLabel = this.addFundLabel.GetComponent<UILabel>();
			uiLabel.text = str;
			this.addFundLabel.SetActive(true);
			this.addFundLabel.GetComponent<UIPlayTween>().Play(true);
		}
	}

	//当角色在货物盘旁边正在交易的时候，屏蔽冒金光效果
	public void ChangeSaleState(){
		if (isSalingState) {
			isSalingState = false;
		} else {
			isSalingState = true;
		}
	}
}
