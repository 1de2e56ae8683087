// Stand-in for UnityEngine.Advertisements (Unity Ads): never ready unless a test calls SetReadyForTest(true).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed = 0, Finished = 2 }

	/// <summary>Options for Show: the result callback.</summary>
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Ad service: Show reports Finished when an ad is ready, Failed otherwise.</summary>
	public static class Advertisement
	{
		static bool s_Ready;
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool debugMode;

		/// <summary>Test hook: whether the service has an ad to show.</summary>
		public static void SetReadyForTest(bool ready) { s_Ready = ready; }
		internal static void Reset() { s_Ready = isInitialized = debugMode = false; }

		public static void Initialize(string appId, bool testMode = false) { isInitialized = true; }
		public static bool IsReady(string placementId = null) { return s_Ready; }
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			options?.resultCallback?.Invoke(s_Ready ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
