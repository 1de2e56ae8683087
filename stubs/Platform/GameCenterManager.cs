// Stands in for iOS Native's GameCenterManager: only resetting the achievements.
using SA.Common.Pattern;

/// <summary>
/// Game Center calls; the achievements live in the game service stand-in.
/// </summary>
public static class GameCenterManager
{
	/// <summary>
	/// Forgets every unlocked achievement.
	/// </summary>
	public static void ResetAchievements()
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockedAchievements.Clear();
	}
}
