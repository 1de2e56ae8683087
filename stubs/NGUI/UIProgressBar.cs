// Stands in for NGUI's UIProgressBar and UISlider: a bar with a value between 0 and 1.
using UnityEngine;

/// <summary>
/// A bar whose value is kept between 0 and 1 (scroll bars and sliders are bars too).
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public Transform cachedTransform { get { return transform; } }

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// A progress bar the player can drag.
/// </summary>
public class UISlider : UIProgressBar
{
}
