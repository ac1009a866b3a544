/*
 * Schedules local notifications with a delay measured from the local clock and a per-run
 * increasing ID, and cancels them all at once.
 */
using System;
using UnityEngine;

public class NotificationManager
{
	private static int _idCount = 0;

    private static int GetNextID()
    {
        // IDs start at 1 and live in a static field, so they restart from 1 on each run.
        _idCount++;
        return _idCount;
    }

	public static void RegisterForNotifications()
	{
	}

	public static bool IsRegisteredForNotifications()
	{
		return true;
	}

	public static void ScheduleNotification(string message, DateTime date)
	{
		// Measured against DateTime.Now, so the date should be in local time.
		TimeSpan diferece = date.Subtract(DateTime.Now);

        LocalNotification.SendNotification(GetNextID(), 1, diferece, "Ramboat", message);
	}

	public static void CancelAllNotifications()
	{
        LocalNotification.ClearNotifications();
	}
}
