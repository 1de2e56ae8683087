// Stand-in for UnityEngine.Time: frame clock advanced by Host.Step.
namespace UnityEngine
{
	/// <summary>Frame times; the host sets them each frame (Host.Step).</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			deltaTime = time = 0f;
			frameCount = 0; fixedDeltaTime = 0.02f;
		}
	}
}
