// Stands in for NGUI's UIGrid: lays its active children out in cells.
using UnityEngine;

/// <summary>
/// Places the active children, in child order, in one row of cells cellWidth apart, starting at the
/// origin and going right. Setting repositionNow lays them out in the next Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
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
		int cell = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * cell++, 0f, t.localPosition.z);
		}
	}
}
