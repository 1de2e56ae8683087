// Stands in for NGUI's UIGrid: lays its active children out in cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the active children, in child order, on a grid of cellWidth x cellHeight starting at the
/// origin and going right (x) and down (y). With maxPerLine above zero a new line starts after that
/// many; Vertical arrangement fills columns instead of rows. Setting repositionNow lays them out in
/// the next Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) children.Add(t);
		}

		for (int i = 0; i < children.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			int x = arrangement == Arrangement.Horizontal ? along : line;
			int y = arrangement == Arrangement.Horizontal ? line : along;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
		}
	}
}
