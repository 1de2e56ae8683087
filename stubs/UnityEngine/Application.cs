// Stand-in for UnityEngine.Application and its enums (SystemLanguage, RuntimePlatform, NetworkReachability).
namespace UnityEngine
{
	/// <summary>Application state; language, reachability and paths come from the host, OpenURL/Quit go to it.</summary>
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		/// <summary>NotReachable unless the host says otherwise (there is no network here).</summary>
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.NotReachable;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static int targetFrameRate = -1;

		public static void OpenURL(string url) { Host.LastOpenedUrl = url; }
		public static void Quit() { Host.Quit(); }
	}

	public enum SystemLanguage
	{
		Arabic = 1, Chinese = 6, Czech = 7, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22,
		Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Ukrainian = 38, Unknown = 42
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
