// Stand-in for UnityEngine's audio: AudioSource, AudioListener (state only, no sound).
namespace UnityEngine
{
	/// <summary>Plays nothing; isPlaying from Play until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	/// <summary>Global audio switch.</summary>
	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
