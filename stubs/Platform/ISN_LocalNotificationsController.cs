// Stands in for iOS Native's local notifications: a notification received while the app runs.
using System;

/// <summary>
/// A local notification; Data is the payload the game put in it.
/// </summary>
public class ISN_LocalNotification
{
	public string Data;
}

/// <summary>
/// Raises OnLocalNotificationReceived when the host delivers a notification (Receive).
/// </summary>
public static class ISN_LocalNotificationsController
{
	public static event Action<ISN_LocalNotification> OnLocalNotificationReceived;

	/// <summary>
	/// Host hook: a local notification arrives while the app runs.
	/// </summary>
	public static void Receive(ISN_LocalNotification notification)
	{
		if (OnLocalNotificationReceived != null) OnLocalNotificationReceived(notification);
	}
}
