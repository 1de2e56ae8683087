// Stand-in for UnityEngine's ParticleSystem and Animator (state only: nothing is simulated or animated).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Particle effect: Play/Stop/Pause state (playing from the start, as with play-on-awake).</summary>
	public class ParticleSystem : Component
	{
		bool m_Playing = true, m_Paused;
		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) { p.m_Playing = true; p.m_Paused = false; } }
		public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) p.m_Playing = p.m_Paused = false; }
		public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) p.m_Paused = true; }
		public void Clear(bool withChildren = true) { }
		ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
	}

	/// <summary>Animator: records the states played and triggers set (lastPlayedState, lastTrigger) and keeps parameters.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string lastPlayedState, lastTrigger;
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { lastPlayedState = stateName; }
		public void SetTrigger(string name) { lastTrigger = name; m_Params[name] = true; }
		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) ? (float)v : 0f; }
	}
}
