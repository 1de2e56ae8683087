// Stands in for Android Native's AndroidNotificationManager: which notification, if any, opened the app.
using System;

/// <summary>
/// LocadAppLaunchNotificationId answers through OnNotificationIdLoaded with the id of the
/// notification the app was opened from, or -1 when it was not opened from one. The host says
/// which with SetAppLaunchNotificationId.
/// </summary>
public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
	static int sLaunchId = -1;

	public event Action<int> OnNotificationIdLoaded;

	/// <summary>
	/// Host hook: the app was opened from notification id (-1: not from a notification).
	/// </summary>
	public static void SetAppLaunchNotificationId(int id)
	{
		sLaunchId = id;
	}

	/// <summary>A fresh player (Host.Reset): not opened from a notification.</summary>
	internal static void Reset()
	{
		sLaunchId = -1;
	}

	public void LocadAppLaunchNotificationId()
	{
		if (OnNotificationIdLoaded != null) OnNotificationIdLoaded(sLaunchId);
	}
}
