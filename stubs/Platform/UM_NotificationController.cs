// Stands in for Ultimate Mobile's local notification scheduler; nothing is shown, the schedule is kept.
using System;
using System.Collections.Generic;

/// <summary>
/// One scheduled local notification.
/// </summary>
public class UM_LocalNotification
{
	public int Id;
	public string Title;
	public string Message;
	public string Sound;
	public DateTime FireTime;
}

/// <summary>
/// Schedules local notifications by delay, each under a new id, and cancels them by id.
/// </summary>
public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
	static int sLastId;

	public readonly List<UM_LocalNotification> Scheduled = new List<UM_LocalNotification>();

	public int ScheduleLocalNotification(string title, string message, int seconds, string sound)
	{
		UM_LocalNotification n = new UM_LocalNotification();
		n.Id = ++sLastId;
		n.Title = title;
		n.Message = message;
		n.Sound = sound;
		n.FireTime = DateTime.Now.AddSeconds(seconds);
		Scheduled.Add(n);
		return n.Id;
	}

	public void CancelLocalNotification(int id)
	{
		Scheduled.RemoveAll(n => n.Id == id);
	}
}
