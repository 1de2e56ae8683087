// Stand-in for UnityEngine's audio: AudioSource, AudioClip, AudioListener (state only, no sound).
namespace UnityEngine
{
	/// <summary>Sound clip: name and length in samples.</summary>
	public class AudioClip : Object
	{
		public int samples, frequency = 44100;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { m_Name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	/// <summary>Plays nothing; isPlaying from Play until Stop/Pause, or until a clip with a length ends (unless loop).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake = true;
		/// <summary>The last clip given to PlayOneShot.</summary>
		public AudioClip lastOneShot;
		bool m_Playing, m_Paused;
		float m_StartTime, m_PausedAt;

		public bool isPlaying
		{
			get { return m_Playing && !m_Paused && (loop || clip == null || clip.length <= 0f || Time.time - m_StartTime < clip.length); }
		}
		public void Play() { m_Playing = true; m_Paused = false; m_StartTime = Time.time; }
		public void Stop() { m_Playing = m_Paused = false; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time - m_StartTime; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_StartTime = Time.time - m_PausedAt; } }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { lastOneShot = c; }
	}

	/// <summary>Global audio switches.</summary>
	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
