using UnityEngine;

/// <summary>
/// Drags a staff card (UIEmployeeItem) on the staff screen. Dropped on the other room's grid, the
/// employee moves there: into the rest room (never the last one at work), or to work in the tab's
/// profession on the free slot dropped on, else the first free one. Dropped on another work slot,
/// the two swap slots. Only the employee's Clone values change; the screen is redrawn from them
/// and UIEmployeeDragUpload sends the changes when the screen closes.
/// </summary>
public class CustomUIDragDropItem : UIDragDropItem
{
	protected override void OnDragDropRelease(GameObject surface)
	{
		// The card goes back into its own grid; the redraw below puts it in place.
		base.OnDragDropRelease(null);

		UIEmployeeManager manager = UIEmployeeManager.Singleton;
		UIEmployeeItem item = GetComponent<UIEmployeeItem>();
		if (manager == null || item == null || item.EmployeeRaltavioData == null || surface == null)
		{
			return;
		}
		EmployeeGrid from = NGUITools.FindInParents<EmployeeGrid>(gameObject);
		EmployeeGrid to = NGUITools.FindInParents<EmployeeGrid>(surface);
		if (from == null || to == null)
		{
			return;
		}
		UIEmployeeItem target = NGUITools.FindInParents<UIEmployeeItem>(surface);
		raltavioGameObjectEmployee employee = item.EmployeeRaltavioData;
		bool moved = false;

		if (from == manager.inWorkGrid && to == manager.inRestGrid)
		{
			if (manager.CheckCanDragDown())
			{
				employee.RestaurantIDClone = 0;
				employee.StateClone = 0;
				employee.UpOrderClone = 0;
				moved = true;
			}
		}
		else if (from == manager.inRestGrid && to == manager.inWorkGrid)
		{
			int slot = (target != null && target.EmployeeRaltavioData == null) ? target.mTranIndex + 1 : manager.GetNullPosition();
			if (slot == 0)
			{
				MessageBox.singleton.Show(EMessageBox.DialogBox, 0, "岗位已满，请先让员工下班");
			}
			else
			{
				employee.RestaurantIDClone = manager.restaurantId;
				employee.StateClone = (int)manager.currentState;
				employee.UpOrderClone = slot;
				moved = true;
			}
		}
		else if (from == manager.inWorkGrid && to == manager.inWorkGrid && target != null && target != item)
		{
			int slot = target.mTranIndex + 1;
			if (target.EmployeeRaltavioData != null)
			{
				target.EmployeeRaltavioData.UpOrderClone = employee.UpOrderClone;
			}
			employee.UpOrderClone = slot;
			moved = true;
		}

		manager.RefreshView();
		if (moved && TutorialManager.isInTutorialMode)
		{
			TutorialManager singleton = TutorialManager.GetSingleton();
			if (singleton != null && (singleton.isTheTask(2009, 0) || singleton.isTheTask(2010, 0) || singleton.isTheTask(2012, 0) || singleton.isTheTask(2013, 0)))
			{
				singleton.NextTutorialStep();
			}
		}
	}
}
