using UnityEngine;

/// <summary>
/// A staff grid of the staff screen (the work room or the rest room). It holds at most a few item
/// cells (UIEmployeeItem) and reuses them as the scroll view moves, so data rows 0 to maxIndex are
/// shown with those cells: the cell for row i sits one cell apart per row along the grid's
/// arrangement and shows the row's employee. Work-room row i is work slot i + 1 (UpOrder counts
/// from 1); rest-room row i is the i-th resting employee.
/// </summary>
public class EmployeeGrid : UIBetterGrid
{
	/// <summary>The scroll view the grid moves in (found among the parents when not set).</summary>
	public UIScrollView mScroll;

	/// <summary>The last data row; -1 when there is none.</summary>
	public int maxIndex = -1;

	/// <summary>Data row of the first cell.</summary>
	private int firstIndex;

	/// <summary>Where the scroll view stood when Init ran; scrolling is measured from here.</summary>
	private Vector3 scrollOrigin;

	void Awake()
	{
		if (mScroll == null)
		{
			mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
	}

	/// <summary>
	/// Shows the rows from the first one: every cell goes to its row's place and is filled with its
	/// row's employee (empty past maxIndex or for a free work slot).
	/// </summary>
	public void Init()
	{
		firstIndex = 0;
		scrollOrigin = mScroll != null ? mScroll.transform.localPosition : Vector3.zero;
		Bind();
	}

	/// <summary>
	/// The employee of data row index, or null.
	/// </summary>
	public raltavioGameObjectEmployee GetData(int index)
	{
		UIEmployeeManager manager = UIEmployeeManager.Singleton;
		if (manager == null || index < 0 || index > maxIndex)
		{
			return null;
		}
		return manager.inRestGrid == this ? manager.GetInRestData(index) : manager.GetInWorkData(index + 1);
	}

	void LateUpdate()
	{
		if (mScroll == null || transform.childCount == 0)
		{
			return;
		}
		// Rows scrolled past, less one, so the cell leaving the view is still in place.
		Vector3 moved = mScroll.transform.localPosition - scrollOrigin;
		float rows = arrangement == Arrangement.Horizontal
			? (cellWidth > 0 ? -moved.x / cellWidth : 0f)
			: (cellHeight > 0 ? moved.y / cellHeight : 0f);
		int first = (int)System.Math.Floor(rows) - 1;
		int lastFirst = maxIndex + 1 - transform.childCount;
		if (first > lastFirst)
		{
			first = lastFirst;
		}
		if (first < 0)
		{
			first = 0;
		}
		if (first != firstIndex)
		{
			firstIndex = first;
			Bind();
		}
	}

	private void Bind()
	{
		for (int k = 0; k < transform.childCount; k++)
		{
			Transform cell = transform.GetChild(k);
			int index = firstIndex + k;
			float depth = cell.localPosition.z;
			cell.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * index, 0f, depth)
				: new Vector3(0f, -cellHeight * index, depth);
			UIEmployeeItem item = cell.GetComponent<UIEmployeeItem>();
			if (item != null)
			{
				item.SetInfo(GetData(index), index);
			}
		}
	}
}
