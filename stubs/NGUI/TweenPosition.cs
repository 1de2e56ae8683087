// Stands in for NGUI's TweenPosition: tweens the local position.
using UnityEngine;

/// <summary>
/// Moves transform.localPosition from `from` to `to`.
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return cachedTransform.localPosition; }
		set { cachedTransform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}
}
