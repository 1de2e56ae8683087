// Stand-in for UnityEngine's ParticleSystem and Animator (state only: nothing is simulated or animated).
namespace UnityEngine
{
	/// <summary>Particle effect: Play/Stop state (playing from the start, as with play-on-awake).</summary>
	public class ParticleSystem : Component
	{
		bool m_Playing = true;
		public bool isPlaying { get { return m_Playing; } }
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) p.m_Playing = true; }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) p.m_Playing = false; }
		ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
	}

	/// <summary>Animator: records the states played (lastPlayedState).</summary>
	public class Animator : Behaviour
	{
		public string lastPlayedState;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { lastPlayedState = stateName; }
	}
}
