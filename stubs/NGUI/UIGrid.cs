// Stands in for NGUI's UIGrid: lays its active children out in cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the active children, in child order, on a grid of cellWidth x cellHeight starting at the
/// origin and going right (x) and down (y). With maxPerLine above zero a new line starts after that
/// many. Setting repositionNow lays them out in the next Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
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
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
		}
	}
}
