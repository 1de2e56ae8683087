// Stands in for Ultimate Mobile's local notification scheduler; nothing is shown, the schedule is kept.
using System.Collections.Generic;

/// <summary>
/// One scheduled local notification: its id and text.
/// </summary>
public class UM_LocalNotification
{
	public int Id;
	public string Message;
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
		n.Message = message;
		Scheduled.Add(n);
		return n.Id;
	}

	public void CancelLocalNotification(int id)
	{
		Scheduled.RemoveAll(n => n.Id == id);
	}
}
