/*
 * Schedules and cancels local notifications for game events, each identified by a short tag, and
 * keeps a persisted list of PushNotificationEntry records linking each tag to the platform
 * notification id. Scheduling a tag first cancels every entry with that tag, so one entry per tag
 * remains afterwards. On Init, entries whose tag is not a known tag are cancelled, and the launch
 * notification id is requested; a matching entry is removed and, for the free-chest tag, the chest
 * coroutine starts. Each public Schedule method returns early unless tutorial 2 is done and
 * PushQuestion equals 1.
 */
using UnityEngine;
using System;
using SA.IOSNative.Core;
using SA.Common.Pattern;
using SA.Common.Models;

using SA.IOSNative.UserNotifications;
using SA.IOSNative.UserNotifications.Internal;


public class LocalPushNotify : ASingleton<LocalPushNotify> {

	string title 			= "Darkest Hunters";
	string tagChest 		= "C";
	string tagMagic 		= "M";
	string tagBaker			= "B";
	string tagBlacksmith	= "BS";
	string tagFight			= "F";
	string tagFreeChest		= "FC";


	

	protected override void Awake()
	{		
		base.Awake();
		
		// Init runs only on the object ASingleton reports as Instance, so another copy does not
		// subscribe the handlers or cancel entries a second time.
		if(ASingleton<LocalPushNotify>.Instance == this)
		{			
			Init();		
		}
	}

	public void Init()
	{
		// The iOS handler forwards to parseLocalPushIOS, while the Android launch id comes back
		// through the OnNotificationIdLoaded event after LocadAppLaunchNotificationId is called.
		ISN_LocalNotificationsController.OnLocalNotificationReceived += HandleOnLocalNotificationReceived;

		cancelAllNotificationByNoTag();

		

		
		AndroidNotificationManager.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		AndroidNotificationManager.Instance.LocadAppLaunchNotificationId();
	}


	private void OnNotificationIdLoaded(int notificationid)
	{
		
		Debug.Log("OnNotificationIdLoaded");


		// Ids below zero are ignored; otherwise the persisted entry with that PushID is looked up,
		// and FindIndex gives -1 when none matches, which skips all tag checks.
		if(notificationid > -1) {
			Debug.Log("OnNotificationIdLoaded notificationid > -1  :" + MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.Count);
			for(int i = 0; i < MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.Count; i++) {
				Debug.Log("item" + i + " :" + MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ToString());
			}
			int notifId = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.FindIndex(p => p.PushID == notificationid);

			
			bool needSave = false;

			// The tags are distinct, so at most one branch removes the entry; an entry with an
			// unknown tag stays in the list and nothing is saved.
			if(notifId >= 0) {
				string tag = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[notifId].ID;
				Debug.Log("OnNotificationIdLoaded" + tag);
				if(tag.Equals(tagChest)) {
					needSave = true;
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(notifId);
					
				}

				if(tag.Equals(tagMagic)) {
					needSave = true;
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(notifId);
					
				}

				if(tag.Equals(tagBaker)) {
					needSave = true;
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(notifId);
					
				}

				if(tag.Equals(tagBlacksmith)) {
					needSave = true;
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(notifId);
					
				}

				if(tag.Equals(tagFight)) {
					needSave = true;
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(notifId);
					
				}

				if(tag.Equals(tagFreeChest)) {
					needSave = true;
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(notifId);
					OnReceiveNotifyFreeChest();
				}
			}

		


			// Saving only when an entry was removed writes the shortened list back to persistent
			// storage.
			if(needSave) {
				needSave = false;
				MonoBehaviourSingleton<PersistenceData>.Instance.Save();
			}
					
		}
	

	}


	




	private	void ScheduleAndroid(string title, string message, int seconds, string tag)
	{
		// FireTime comes from the local clock at scheduling time, while PushID is the value
		// returned by the notification controller, which the cancel methods pass back to cancel
		// it.
		PushNotificationEntry item = new PushNotificationEntry();
		item.FireTime = DateTime.Now.AddSeconds(seconds);
		item.ID = tag;

		item.PushID = UM_NotificationController.Instance.ScheduleLocalNotification(title, message, seconds, "");
		
		MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.Add(item);
		Debug.LogError("ScheduleAndroid " + item.ToString());
		MonoBehaviourSingleton<PersistenceData>.Instance.Save();
	}



	private void cancelNotificationByTagAndroid(string tag)
	{
		// Walks the list backwards so RemoveAt does not shift entries not yet visited; every entry
		// with the tag is cancelled, and the list is saved even when none matched.
		for(int i = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.Count - 1; i >= 0; i--) {
			if(MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tag)) {
				UM_NotificationController.Instance.CancelLocalNotification(MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].PushID);
				MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt(i);
			}
		}
		MonoBehaviourSingleton<PersistenceData>.Instance.Save();
	}





	void parseLocalPushIOS(ISN_LocalNotification notification, bool fromLunch)
	{

		string msg = "\n\nLOCAL: " +  notification.Data + "\n\n";
		Debug.Log (msg);
		// The notification's Data string is treated as the tag; of the tag checks here, only the
		// free-chest one triggers an action.
		string tag = notification.Data;
		if (tag.Equals(tagChest)) {

		}

		if (tag.Equals(tagMagic)) {

		}

		if (tag.Equals(tagBaker)) {

		}

		if (tag.Equals(tagBlacksmith)) {

		}

		if (tag.Equals(tagFight)) {

		}

		if (tag.Equals(tagFreeChest)) {
			OnReceiveNotifyFreeChest();
		}
	}
		


	void HandleOnLocalNotificationReceived (ISN_LocalNotification notification) {
		parseLocalPushIOS(notification, false);
	}





	void OnReceiveNotifyFreeChest()
	{
		ASingleton<GameManager>.Instance.StartChestCorutine();
	}
	public void ScheduleChestReadyToOpen(int seconds)
	{
		// Skipped unless tutorial 2 is complete and PushQuestion is exactly 1; the other Schedule
		// methods use the same check.
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}

		ScheduleNotification(title, Localization.Get("notification1"), seconds, tagChest);

	
	}

	public void CancelChestReadyToOpen()
	{				
		CancelNotificationWithTag(tagChest);
	}



	public void ScheduleMagicSpellReady(int seconds)
	{
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}
		ScheduleNotification(title, Localization.Get("notification2"), seconds, tagMagic);

	
		
	}

	public void CancelMagicSpellReady()
	{
		CancelNotificationWithTag(tagMagic);
	}







	public void ScheduleBlacksmith()
	{
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}
		// 259200 seconds is three days; ScheduleFight uses 432000 (five days) and
		// ScheduleFreeChest 86400 (one day).
		int seconds = 259200;

		ScheduleNotification (title, Localization.Get("notification4"), seconds, tagBlacksmith);
	}
	public void CancelBlacksmith()
	{
		CancelNotificationWithTag(tagBlacksmith);
	}


	public void ScheduleFight()
	{
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}
		int seconds = 432000;

		ScheduleNotification(title, Localization.Get("notification5"), seconds, tagFight);

	}
	public void CancelFight()
	{
		CancelNotificationWithTag (tagFight);
	}

	public void ScheduleFreeChest()
	{
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}
		int seconds = 86400;

		ScheduleNotification(title,  Localization.Get("notification6"), seconds, tagFreeChest);
	}

	public void CancelFreeChest()
	{
		CancelNotificationWithTag(tagFreeChest);
	}


	public void ScheduleBakerMax(int seconds)
	{
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}
		ScheduleNotification(title, Localization.Get("notification3"), seconds, tagBaker);
	}

	public void CancelBakerMax()
	{
		CancelNotificationWithTag (tagBaker);
	}



	void ScheduleNotification(string title, string message, int seconds, string tag)
	{

		Helpers.Log("Schedule Notification: " + tag +" sec" + seconds, Color.magenta);


			
		// Cancelling first replaces any pending notification with the same tag instead of adding a
		// second one.
		cancelNotificationByTagAndroid(tag);
		ScheduleAndroid(title, message, seconds, tag);
		
	}

	void CancelNotificationWithTag(string tag)
	{
		Helpers.Log("Cancel Push " + tag, Color.magenta);


		cancelNotificationByTagAndroid(tag);

	}


	void cancelAllNotificationByNoTag()
	{
		for(int i = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.Count - 1; i >= 0; i--) {
			// Keeps entries with any of the six known tags and cancels the rest; for example an
			// entry tagged TT from TestAndroid is cancelled and removed on the next Init.
			if(
				!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tagChest) &&
				!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tagBaker) &&
				!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tagBlacksmith) &&
				!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tagFight) &&
				!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tagFreeChest) &&
				!MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ID.Equals(tagMagic)
			) 
			{
				
					Debug.Log("RemovePush:" + MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].ToString());
					UM_NotificationController.Instance.CancelLocalNotification (MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes[i].PushID);
					MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.RegisteredPushes.RemoveAt (i);
				
			}
		}
		MonoBehaviourSingleton<PersistenceData>.Instance.Save();
	}





 	/// <summary>
 	/// Runs on both pause and resume: the three day-based notifications are cancelled and
 	/// rescheduled through ScheduleDays, so their countdowns restart from this moment, and if the
 	/// ScheduleDays check fails they stay cancelled. On resume the launch notification id is also
 	/// requested again.
 	/// </summary>
 	void OnApplicationPause(bool pause) 
	{
		if (!pause) {		
			AndroidNotificationManager.Instance.LocadAppLaunchNotificationId();
		}

		CancelNotificationWithTag(tagBlacksmith);
		CancelNotificationWithTag(tagFight);
		CancelNotificationWithTag(tagFreeChest);
		ScheduleDays();

	}
		
	public void ScheduleDays()
	{
		if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(2) || MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.PushQuestion != 1) {
			return;
		}

		ASingleton<LocalPushNotify>.Instance.ScheduleBlacksmith();
		ASingleton<LocalPushNotify>.Instance.ScheduleFight();
		ASingleton<LocalPushNotify>.Instance.ScheduleFreeChest();

	}



	public void TestAndroid()
	{
		ScheduleAndroid("Test", "Message", 10, "TT");
		Debug.LogError("TestAndroid");
	}


}



/// <summary>
/// Persisted record tying a tag (ID) to the platform notification id (PushID) and the local time it
/// was scheduled to fire.
/// </summary>
[Serializable]
public class PushNotificationEntry
{

	public int PushID;
	public DateTime FireTime;
	public string ID;



	public override string ToString()
	{
		// The text starts with the same fixed prefix whichever caller logs it, including
		// ScheduleAndroid and cancelAllNotificationByNoTag.
		return "OnNotificationIdLoaded [PushNotificationData] " + PushID + " : " + FireTime +  " : " + ID;
	}

}
