// Stand-in for the host side of the Unity player: the player loop, the OS and the device (no such class exists in Unity).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The host's part: what Unity's player loop and the device/OS would do. Tests and the example call it to run
	/// frames (Step: Start, FixedUpdate at Time.fixedDeltaTime steps, Update, coroutines, Invoke, LateUpdate,
	/// end-of-frame Destroy, then a scene load asked for during the frame), press buttons and keys, size the
	/// screen, pause or quit the app, deliver Android audio-focus changes, and register what the editor would have
	/// made: scenes (builders run by SceneManager.LoadScene), prefabs and Resources objects. While paused or after
	/// Quit, Step runs no frame.
	/// </summary>
	public static class Host
	{
		/// <summary>Debug output, last MaxLogs lines (warnings/errors prefixed "Warning: "/"Error: ").</summary>
		public static readonly List<string> Logs = new List<string>();
		/// <summary>Exceptions thrown by scripts during lifecycle calls, coroutines and Invoke (logged, frame goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		const int MaxLogs = 2000;
		public static bool EchoLogs = true;
		public static string LastOpenedUrl;
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "GamePersistentData");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool IsPaused { get; private set; }
		public static bool HasQuit { get; private set; }
		internal static AndroidJavaProxy AudioFocusListener;
		internal static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		static float s_FixedAccum;

		public static void Step(float dt = 1f / 60f)
		{
			if (IsPaused || HasQuit) return;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			Engine.InFrame = true;
			try
			{
				Engine.RunStarts();
				for (s_FixedAccum += dt; Time.fixedDeltaTime > 0 && s_FixedAccum >= Time.fixedDeltaTime - 1e-6f; s_FixedAccum -= Time.fixedDeltaTime)
				{
					Time.deltaTime = Time.fixedDeltaTime;
					Engine.RunAll("FixedUpdate");
				}
				Time.deltaTime = dt;
				Engine.RunAll("Update");
				Engine.RunCoroutines();
				Engine.RunInvokes();
				Engine.RunAll("LateUpdate");
				Engine.RunPendingDestroys();
			}
			finally { Engine.InFrame = false; }
			SceneManagement.SceneManager.RunPending();
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Step(dt);
		}

		public static void SetButton(string name, bool down) { Input.Set("button:" + name, down); }
		public static void SetKey(KeyCode key, bool down) { Input.Set(Input.Key(key), down); }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetSystemLanguage(SystemLanguage language) { Application.systemLanguage = language; }
		public static void SetInternetReachability(NetworkReachability reachability) { Application.internetReachability = reachability; }

		/// <summary>The OS pauses/resumes the app: OnApplicationPause(paused), then OnApplicationFocus(!paused), on active scripts.</summary>
		public static void Pause(bool paused)
		{
			if (IsPaused == paused) return;
			IsPaused = paused;
			Engine.Broadcast("OnApplicationPause", paused);
			Engine.Broadcast("OnApplicationFocus", !paused);
		}

		/// <summary>The app quits: OnApplicationQuit on active scripts; no more frames run.</summary>
		public static void Quit()
		{
			if (HasQuit) return;
			Engine.Broadcast("OnApplicationQuit", null);
			HasQuit = true;
		}

		/// <summary>Android reports an audio-focus change (positive = gain, negative = loss) to the last listener registered with requestAudioFocus.</summary>
		public static void DeliverAudioFocusChange(int focus) { AudioFocusListener?.Invoke("onAudioFocusChange", new object[] { focus }); }

		/// <summary>Registers a scene for SceneManager.LoadScene.</summary>
		public static void RegisterScene(string name, Action build)
		{
			SceneBuilders[name] = build;
		}

		/// <summary>Runs build (new GameObject, AddComponent, wiring fields) and only then calls Awake/OnEnable of the
		/// scripts it added, as Unity does for objects loaded with a scene; the active scene stays.</summary>
		public static void Build(Action build) { Engine.Build(build); }

		/// <summary>Makes Resources.Load(path) return this object (e.g. a prefab made with CreatePrefab).</summary>
		public static void AddResource(string path, object asset) { Resources.Registered[path] = asset; }

		/// <summary>A prefab asset root: in no scene, so scripts under it get no Awake/Update and Find skips them; Instantiate gives live copies.</summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_IsAsset = true;
			return go;
		}

		/// <summary>A blank placeholder sprite with the given name.</summary>
		public static Sprite CreateSprite(string name) { return Sprite.CreatePlaceholder(name); }

		internal static void AddLog(string line)
		{
			Logs.Add(line);
			if (Logs.Count > MaxLogs) Logs.RemoveRange(0, Logs.Count - MaxLogs);
		}

		/// <summary>A fresh player: every object destroyed, an empty "Main" scene; PlayerPrefs, time, input, screen,
		/// logs, resources, ads, the launch notification, sign-in listeners and registered scenes cleared.</summary>
		public static void Reset()
		{
			Engine.Reset();
			SceneManagement.SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.DeleteAll();
			Resources.Reset();
			Advertisements.Advertisement.Reset();
			GoogleMobileAd.Reset();
			Localization.Reset();
			UM_GameServiceManager.Reset();
			AndroidNotificationManager.Reset();
			Application.systemLanguage = SystemLanguage.English;
			Application.internetReachability = NetworkReachability.NotReachable;
			AudioListener.pause = false;
			AudioFocusListener = null;
			IsPaused = HasQuit = false;
			LastOpenedUrl = null;
			s_FixedAccum = 0f;
			Logs.Clear();
			Exceptions.Clear();
			SceneBuilders.Clear();
		}
	}
}
