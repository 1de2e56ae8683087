// Stand-in for UnityEngine.SceneManagement: SceneManager, Scene, LoadSceneMode.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	/// <summary>Handle to a loaded scene.</summary>
	public struct Scene
	{
		internal Engine.SceneData m_Data;
		internal Scene(Engine.SceneData data) { m_Data = data; }
		public string name { get { return m_Data?.name; } }
	}

	/// <summary>
	/// Scene switching. A load asked for during a frame happens at the end of that frame; one asked for between
	/// frames (by the host or a test) happens at once. Single mode destroys every root object not kept by
	/// DontDestroyOnLoad (prefab assets stay), makes the new scene active, runs the builder registered with
	/// Host.RegisterScene (Awake/OnEnable of what it builds run after it returns, as when Unity loads a scene),
	/// then raises sceneLoaded. A name with no builder loads an empty scene.
	/// </summary>
	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();

		public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (Engine.InFrame) s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
			else LoadNow(sceneName, mode);
		}

		internal static void RunPending()
		{
			while (s_Pending.Count > 0)
			{
				var p = s_Pending[0];
				s_Pending.RemoveAt(0);
				LoadNow(p.Key, p.Value);
			}
		}

		static void LoadNow(string name, LoadSceneMode mode)
		{
			Action build;
			Host.SceneBuilders.TryGetValue(name, out build);
			Engine.LoadScene(name, mode == LoadSceneMode.Additive, build);
			try { sceneLoaded?.Invoke(new Scene(Engine.LoadedScenes[Engine.LoadedScenes.Count - 1]), mode); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Reset() { s_Pending.Clear(); sceneLoaded = null; }
	}
}
