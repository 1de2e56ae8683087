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
/// The game subscribes to OnLocalNotificationReceived; no notification arrives here.
/// </summary>
public static class ISN_LocalNotificationsController
{
	public static event Action<ISN_LocalNotification> OnLocalNotificationReceived;
}
