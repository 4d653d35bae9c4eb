// Stand-in for NGUI 3 (renderer, not rebuilt): UIGrid and UITable. They order their children (by name or position
// when sorting is set, else in child order; inactive ones left out when hideInactive) and lay them out by setting
// localPosition: the grid in cells of cellWidth x cellHeight, the table in rows and columns sized by the children's
// widgets. Reposition() lays out at once (or at Start, when called before it); repositionNow = true in the next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays out its children in cells.</summary>
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, CellSnap }

	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	/// <summary>Cells per line (0: a single line).</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	[NonSerialized] protected bool mReposition = false;
	[NonSerialized] protected bool mInitDone = false;

	/// <summary>Lays the children out in the next Update.</summary>
	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	/// <summary>The children to lay out, in layout order.</summary>
	public virtual List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t && NGUITools.GetActive(t.gameObject))) list.Add(t);
		}
		if (sorting != Sorting.None && arrangement != Arrangement.CellSnap)
		{
			if (sorting == Sorting.Alphabetic) SortStable(list, SortByName);
			else if (sorting == Sorting.Horizontal) SortStable(list, SortHorizontal);
			else if (sorting == Sorting.Vertical) SortStable(list, SortVertical);
			else Sort(list);
		}
		return list;
	}

	static void SortStable(List<Transform> list, Comparison<Transform> cmp)
	{
		List<Transform> copy = new List<Transform>(list);
		list.Sort((a, b) =>
		{
			int c = cmp(a, b);
			return c != 0 ? c : copy.IndexOf(a).CompareTo(copy.IndexOf(b));
		});
	}

	/// <summary>The index-th child in layout order (null when out of range).</summary>
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	/// <summary>Takes the child out of the layout and lays out the rest; false when it was not laid out here.</summary>
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (list.Remove(t))
		{
			ResetPosition(list);
			return true;
		}
		return false;
	}

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name, StringComparison.Ordinal); }

	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }

	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

	/// <summary>Custom order (Sorting.Custom): the child order unless a subclass sorts.</summary>
	protected virtual void Sort(List<Transform> list) { }

	protected virtual void Start()
	{
		mInitDone = true;
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>Lays the children out now (at Start when the grid is enabled and active but has not started yet).</summary>
	public virtual void Reposition()
	{
		if (!mInitDone && enabled && gameObject.activeInHierarchy)
		{
			mReposition = true;
			return;
		}
		ResetPosition(GetChildList());
	}

	protected void ResetPosition(List<Transform> list)
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			float depth = pos.z;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else pos = new Vector3(cellWidth * x, -cellHeight * y, depth);
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>Lays out its children in rows and columns sized by their widgets.</summary>
public class UITable : UIWidgetContainer
{
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	/// <summary>Columns per row (0: a single row).</summary>
	public int columns = 0;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;

	[NonSerialized] protected bool mReposition = false;
	[NonSerialized] protected bool mInitDone = false;

	/// <summary>Lays the children out in the next Update.</summary>
	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	/// <summary>The children to lay out, in layout order.</summary>
	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || (t && NGUITools.GetActive(t.gameObject))) list.Add(t);
		}
		Comparison<Transform> cmp = null;
		if (sorting == Sorting.Alphabetic) cmp = UIGrid.SortByName;
		else if (sorting == Sorting.Horizontal) cmp = UIGrid.SortHorizontal;
		else if (sorting == Sorting.Vertical) cmp = UIGrid.SortVertical;
		if (cmp != null)
		{
			List<Transform> copy = new List<Transform>(list);
			list.Sort((a, b) =>
			{
				int c = cmp(a, b);
				return c != 0 ? c : copy.IndexOf(a).CompareTo(copy.IndexOf(b));
			});
		}
		return list;
	}

	protected virtual void Start()
	{
		mInitDone = true;
		Reposition();
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	/// <summary>Lays the children out now (at Start when the table is enabled and active but has not started yet).</summary>
	public virtual void Reposition()
	{
		if (!mInitDone && enabled && gameObject.activeInHierarchy)
		{
			mReposition = true;
			return;
		}
		mReposition = false;
		List<Transform> list = GetChildList();
		int cols = columns > 0 ? columns : Math.Max(list.Count, 1);
		int rows = (list.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Math.Max(rows, 1)];
		for (int i = 0; i < list.Count; ++i)
		{
			UIWidget w = list[i].GetComponent<UIWidget>();
			float wd = w != null ? w.width : 0f, ht = w != null ? w.height : 0f;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], wd);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], ht);
		}
		for (int i = 0; i < list.Count; ++i)
		{
			int col = i % cols, row = i / cols;
			float x = padding.x, y = padding.y;
			for (int c = 0; c < col; ++c) x += colWidth[c] + padding.x * 2f;
			for (int r = 0; r < row; ++r) y += rowHeight[r] + padding.y * 2f;
			Vector3 pos = list[i].localPosition;
			pos.x = x;
			pos.y = -y;
			list[i].localPosition = pos;
		}
	}
}
