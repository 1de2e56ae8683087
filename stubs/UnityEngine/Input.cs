// Stand-in for UnityEngine.Input and KeyCode: buttons and keys set by the host (Host.SetButton/SetKey); the mouse stays at zero.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Input state; a press counts as "Down" during one frame (the current one, or the next when set between frames).</summary>
	public static class Input
	{
		sealed class State { public bool held; public int downFrame = -1; }
		static readonly Dictionary<string, State> s_States = new Dictionary<string, State>();

		public static Vector3 mousePosition { get { return Vector3.zero; } }

		internal static void Set(string id, bool down)
		{
			State s;
			if (!s_States.TryGetValue(id, out s)) s_States[id] = s = new State();
			if (s.held == down) return;
			s.held = down;
			int frame = Engine.InFrame ? Time.frameCount : Time.frameCount + 1;
			if (down) s.downFrame = frame;
		}
		static State Get(string id) { State s; return s_States.TryGetValue(id, out s) ? s : new State(); }
		internal static string Key(KeyCode k) { return "key:" + k; }
		internal static void Reset() { s_States.Clear(); }

		public static bool GetButton(string name) { return Get("button:" + name).held; }
		public static bool GetButtonDown(string name) { return Get("button:" + name).downFrame == Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { return Get(Key(key)).downFrame == Time.frameCount; }
	}

	public enum KeyCode
	{
		Escape = 27, X = 120
	}
}
