// Stands in for NGUI's UIScrollView: a scrollable area with an optional vertical scroll bar.
using UnityEngine;

/// <summary>
/// The content moves with this transform; ResetPosition brings it back to where it started and puts
/// the scroll bar at its top.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
	Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		transform.localPosition = mStartPosition;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}
}
