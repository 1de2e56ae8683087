// Stands in for NGUI's UIWidget: a sized, coloured UI element that can anchor its edges to other transforms.
using System;
using UnityEngine;

/// <summary>
/// A centred box of width x height with a colour. Each edge may follow a target's edge (anchors);
/// anchored edges are applied every frame and by ResetAndUpdateAnchors.
/// </summary>
public class UIWidget : UIRect
{
	/// <summary>
	/// An edge's anchor: relative (0 left/bottom .. 1 right/top) along the target's edges; a target
	/// without a UIRect is a point.
	/// </summary>
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;

		public AnchorPoint(float relative) { this.relative = relative; }

		internal float Edge(Transform relativeTo, bool horizontal)
		{
			UIRect rect = target.GetComponent<UIRect>();
			float lo, hi;
			if (rect != null)
			{
				Vector3[] s = rect.GetSides(relativeTo);
				lo = horizontal ? s[0].x : s[3].y;
				hi = horizontal ? s[2].x : s[1].y;
			}
			else
			{
				Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(target.position) : target.position;
				lo = hi = horizontal ? p.x : p.y;
			}
			return lo + (hi - lo) * relative;
		}
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public override Vector3[] GetSides(Transform relativeTo)
	{
		return SidesOf(width, height, relativeTo);
	}

	/// <summary>
	/// Moves and resizes the widget so that each anchored edge sits where its anchor says.
	/// </summary>
	public void ResetAndUpdateAnchors()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		float left = pos.x - width * 0.5f, right = pos.x + width * 0.5f;
		float bottom = pos.y - height * 0.5f, top = pos.y + height * 0.5f;
		if (leftAnchor.target != null) left = leftAnchor.Edge(parent, true);
		if (rightAnchor.target != null) right = rightAnchor.Edge(parent, true);
		if (bottomAnchor.target != null) bottom = bottomAnchor.Edge(parent, false);
		if (topAnchor.target != null) top = topAnchor.Edge(parent, false);
		width = Mathf.RoundToInt(right - left);
		height = Mathf.RoundToInt(top - bottom);
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
	}

	void Update()
	{
		if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
		{
			ResetAndUpdateAnchors();
		}
	}
}
