// Stand-in for the device's local notifications: keeps and logs what would be scheduled; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Device notifications scheduled by NotificationManager.
/// </summary>
public static class LocalNotification
{
	private static readonly List<string> _scheduled = new List<string>();

	public static void SendNotification(int id, int channel, TimeSpan delay, string title, string message)
	{
		string notification = string.Format("#{0} (channel {1}) at {2:u}: {3} - {4}", id, channel, DateTime.Now.Add(delay), title, message);
		_scheduled.Add(notification);
		Debug.Log("[LocalNotification] Scheduled " + notification);
	}

	public static void ClearNotifications()
	{
		Debug.Log("[LocalNotification] Cleared " + _scheduled.Count + " scheduled notifications");
		_scheduled.Clear();
	}
}
