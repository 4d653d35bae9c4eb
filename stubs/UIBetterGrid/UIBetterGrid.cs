// Stand-in for UIBetterGrid (a third-party NGUI add-on, not rebuilt): a grid for scroll views. SortBasedOnScrollMovement
// orders the active children along the scroll direction (their position on that axis, then child order) and lays
// them out one cell apart (cellWidth x cellHeight, maxPerLine cells per line; 0: a single line).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIBetterGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Vertical;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void SortBasedOnScrollMovement()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t && t.gameObject.activeInHierarchy) children.Add(t);
		}
		// Stable order: along x for a horizontal grid, down y for a vertical one; ties keep the child order.
		List<Transform> ordered = arrangement == Arrangement.Horizontal
			? children.OrderBy(t => t.localPosition.x).ToList()
			: children.OrderByDescending(t => t.localPosition.y).ToList();

		int x = 0, y = 0;
		foreach (Transform t in ordered)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
