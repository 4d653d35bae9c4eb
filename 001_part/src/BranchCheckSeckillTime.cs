/*
 * Confirm dialog for paying to end a BranchViewItem's cooldown. SetHandle keeps a non-null item
 * and SetInfo shows its cost and currency icon. Yes calls SeckillTime; No hides the dialog and
 * forgets the item.
 */
using UnityEngine;

public class BranchCheckSeckillTime : INetWork {

	public UISprite GoldSprite;
	public UILabel GoldLabel;

	BranchViewItem Handle = null;

	public void SetInfo()
	{
		if(Handle!=null)
		{
			GoldSprite.spriteName = Handle.cdMoneySum.MoneyType == EMoney.Gold? "gy_00002":"gy_00003";
			GoldLabel.text = Handle.cdMoney.ToString();
		}
	}

	public void SetHandle(BranchViewItem InItem)
	{
		if(InItem!=null)
			Handle = InItem;
	}

	public void OnClickNoSeckillTime()
	{
		gameObject.SetActive(false);
		Handle = null;
	}

	public void OnClickYesSeckillTime()
	{
		if(Handle!=null)
			Handle.SeckillTime();
	}
}
