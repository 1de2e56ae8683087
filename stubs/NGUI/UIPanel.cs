// Stands in for NGUI's UIPanel: a UI root or clip area with its own alpha.
using UnityEngine;

/// <summary>
/// A panel covers the screen (Screen.width x Screen.height units around its origin); its alpha
/// multiplies the widgets under it.
/// </summary>
public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public override Vector3[] GetSides(Transform relativeTo)
	{
		return SidesOf(Screen.width, Screen.height, relativeTo);
	}
}
