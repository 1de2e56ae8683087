// Stand-in for UnityEngine.Application and its enums (SystemLanguage, NetworkReachability).
namespace UnityEngine
{
	/// <summary>Application state; language, reachability and paths come from the host, OpenURL goes to it.</summary>
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		/// <summary>NotReachable unless the host says otherwise (there is no network here).</summary>
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.NotReachable;
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }

		public static void OpenURL(string url) { Host.LastOpenedUrl = url; }
	}

	public enum SystemLanguage
	{
		English = 10, French = 14, German = 15, Italian = 21, Polish = 27, Russian = 30, Spanish = 34
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
}
