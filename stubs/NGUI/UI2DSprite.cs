// Stands in for NGUI's UI2DSprite: a widget that shows a Unity sprite, optionally partly filled.
using UnityEngine;

/// <summary>
/// A widget showing sprite2D; fillAmount (0..1) is how much of it is filled, as health bars use.
/// </summary>
public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
