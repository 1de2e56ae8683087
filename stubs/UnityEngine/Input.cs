// Stand-in for UnityEngine.Input and KeyCode: buttons, keys and mouse set by the host (Host.SetButton/SetKey/SetMouse).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Input state; a press or release counts as "Down"/"Up" during one frame (the current one, or the next when set between frames).</summary>
	public static class Input
	{
		sealed class State { public bool held; public int downFrame = -1, upFrame = -1; }
		static readonly Dictionary<string, State> s_States = new Dictionary<string, State>();

		public static Vector3 mousePosition { get; internal set; }

		internal static void Set(string id, bool down)
		{
			State s;
			if (!s_States.TryGetValue(id, out s)) s_States[id] = s = new State();
			if (s.held == down) return;
			s.held = down;
			int frame = Engine.InFrame ? Time.frameCount : Time.frameCount + 1;
			if (down) s.downFrame = frame; else s.upFrame = frame;
		}
		static State Get(string id) { State s; return s_States.TryGetValue(id, out s) ? s : new State(); }
		internal static string Key(KeyCode k) { return "key:" + k; }
		internal static void Reset() { s_States.Clear(); mousePosition = Vector3.zero; }

		public static bool GetButton(string name) { return Get("button:" + name).held; }
		public static bool GetButtonDown(string name) { return Get("button:" + name).downFrame == Time.frameCount; }
		public static bool GetButtonUp(string name) { return Get("button:" + name).upFrame == Time.frameCount; }
		public static bool GetKey(KeyCode key) { return Get(Key(key)).held; }
		public static bool GetKeyDown(KeyCode key) { return Get(Key(key)).downFrame == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { return Get(Key(key)).upFrame == Time.frameCount; }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
