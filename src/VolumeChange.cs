using UnityEngine;

/// <summary>
/// Fades the AudioSource on this object in (to full volume) or out (to silence) over a time, then
/// removes itself.
/// </summary>
public class VolumeChange : MonoBehaviour {
	AudioSource source;
	float target;
	float speed;

	public void Lunch(bool fadeIn, float duration) {
		source = GetComponent<AudioSource>();
		target = fadeIn ? 1f : 0f;
		speed = 1f / duration;
	}

	void Update() {
		if (source == null) {
			return;
		}
		float step = speed * Time.deltaTime;
		if (Mathf.Abs(target - source.volume) <= step) {
			source.volume = target;
			Destroy(this);
		} else {
			source.volume += target > source.volume ? step : -step;
		}
	}
}
