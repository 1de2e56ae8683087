// Stands in for NGUI's UITweener: the base of tweens that move a value from `from` to `to` over time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While enabled, the factor (0 = from, 1 = to) moves by Time.deltaTime / duration each Update,
/// forward or in reverse. When it reaches the end of the play the tween disables itself and runs
/// onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	public Transform cachedTransform { get { return transform; } }

	/// <summary>
	/// Position of the play between 0 and 1; setting it does not apply the value.
	/// </summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>
	/// Puts the factor at the start of the current direction and applies it.
	/// </summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + mDirection * Time.deltaTime / duration) : (mDirection > 0f ? 1f : 0f);
		bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		OnUpdate(mFactor, finished);

		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	/// <summary>
	/// Applies the tweened value for a factor.
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}
