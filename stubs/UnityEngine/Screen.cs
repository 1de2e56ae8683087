// Stand-in for UnityEngine.Screen: the display size (Host.SetScreen) and display flags.
namespace UnityEngine
{
	/// <summary>Screen size (default 720x1280 portrait) and the display settings the game sets.</summary>
	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
		public static bool fullScreen = true;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;

		internal static void Reset() { width = 720; height = 1280; fullScreen = autorotateToPortrait = autorotateToPortraitUpsideDown = true; }
	}
}
