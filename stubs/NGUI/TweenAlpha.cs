// Stands in for NGUI's TweenAlpha: tweens the alpha of a widget, panel or sprite renderer.
using UnityEngine;

/// <summary>
/// Fades from `from` to `to` the alpha of the UIWidget or UIPanel on this object, or else the colour
/// of its SpriteRenderer. Forward goes from opaque (1) to clear (0) unless the scene sets other ends.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 0f;

	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) return rect.alpha;
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			return sr != null ? sr.color.a : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
				return;
			}
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				Color c = sr.color;
				c.a = value;
				sr.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
