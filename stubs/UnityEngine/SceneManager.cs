// Stand-in for UnityEngine.SceneManagement: SceneManager, Scene, LoadSceneMode.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

	/// <summary>Handle to a loaded scene.</summary>
	public struct Scene
	{
		readonly string m_Name;
		internal Scene(string name) { m_Name = name; }
		public string name { get { return m_Name; } }
	}

	/// <summary>
	/// Scene switching. A load asked for during a frame happens at the end of that frame; one asked for between
	/// frames (by the host or a test) happens at once. A load destroys every root object not kept by
	/// DontDestroyOnLoad (prefab assets stay), makes the new scene active, runs the builder registered with
	/// Host.RegisterScene (Awake/OnEnable of what it builds run after it returns, as when Unity loads a scene),
	/// then raises sceneLoaded. A name with no builder loads an empty scene.
	/// </summary>
	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		static readonly List<string> s_Pending = new List<string>();

		public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }

		public static void LoadScene(string sceneName)
		{
			if (Engine.InFrame) s_Pending.Add(sceneName);
			else LoadNow(sceneName);
		}

		internal static void RunPending()
		{
			while (s_Pending.Count > 0)
			{
				string name = s_Pending[0];
				s_Pending.RemoveAt(0);
				LoadNow(name);
			}
		}

		static void LoadNow(string name)
		{
			Action build;
			Host.SceneBuilders.TryGetValue(name, out build);
			Engine.LoadScene(name, build);
			try { sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Reset() { s_Pending.Clear(); sceneLoaded = null; }
	}
}
