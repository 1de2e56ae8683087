using UnityEngine;
using System;

/// <summary>
/// The Board scene's GUI root: the full-screen fade, input blocking and the level-up window.
/// </summary>
public class MainGUI : MonoBehaviourSingleton<MainGUI>
{
	public ScreenFade Fade = new ScreenFade();
	public LevelupContainer levelupContainer;

	void Update()
	{
		Fade.Step(Time.deltaTime);
	}

	/// <summary>
	/// Blocking turns the board's InputController off; unblocking turns it back on.
	/// </summary>
	public void BlockInput(bool block)
	{
		MonoBehaviourSingleton<InputController>.Instance.enabled = !block;
	}

	/// <summary>
	/// A full-screen colour over the board. FadeOut covers the screen (alpha to 1), FadeIn uncovers it (alpha
	/// to 0); speed is alpha per second, and onEnd is called once the fade is complete.
	/// </summary>
	[Serializable]
	public class ScreenFade
	{
		public Color color = new Color(0f, 0f, 0f, 0f);
		float target;
		float speed;
		bool fading;
		Action onEnd;

		public void FadeOut(Action onEnd, Color c, float speed)
		{
			start(1f, onEnd, c, speed);
		}

		public void FadeIn(Action onEnd, Color c, float speed)
		{
			start(0f, onEnd, c, speed);
		}

		void start(float to, Action onEnd, Color c, float speed)
		{
			color = new Color(c.r, c.g, c.b, color.a);
			target = to;
			this.speed = speed;
			this.onEnd = onEnd;
			fading = true;
		}

		public void Step(float dt)
		{
			if (!fading)
				return;

			color.a = Mathf.MoveTowards(color.a, target, speed * dt);
			if (color.a == target) {
				fading = false;
				// The callback may start the next fade at once.
				Action end = onEnd;
				onEnd = null;
				if (end != null)
					end();
			}
		}
	}
}
