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

	/// <summary>Plays nothing; isPlaying from Play until Stop, or until a clip with a length ends (unless loop).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool m_Playing;
		float m_StartTime;

		public bool isPlaying
		{
			get { return m_Playing && (loop || clip == null || clip.length <= 0f || Time.time - m_StartTime < clip.length); }
		}
		public void Play() { m_Playing = true; m_StartTime = Time.time; }
		public void Stop() { m_Playing = false; }
	}

	/// <summary>Global audio switches.</summary>
	public class AudioListener : Behaviour
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
