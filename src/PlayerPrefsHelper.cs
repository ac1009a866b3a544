using UnityEngine;

/// <summary>
/// Typed access to the game's own PlayerPrefs keys, each stored under its PrefType name.
/// </summary>
public static class PlayerPrefsHelper
{
	public enum PrefType
	{
		CountryCode,
		Notifications,
		SaveCloudBefore,
		Vibration
	}

	public static bool ExistsKey(PrefType pref)
	{
		return PlayerPrefs.HasKey(pref.ToString());
	}

	/// <summary>
	/// An unset pref reads as its default: on for notifications and vibration, off otherwise.
	/// </summary>
	public static bool GetBool(PrefType pref)
	{
		bool defaultValue = pref == PrefType.Notifications || pref == PrefType.Vibration;
		return PlayerPrefs.GetInt(pref.ToString(), defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(PrefType pref, bool value)
	{
		PlayerPrefs.SetInt(pref.ToString(), value ? 1 : 0);
	}

	public static string GetString(PrefType pref)
	{
		return PlayerPrefs.GetString(pref.ToString(), string.Empty);
	}

	/// <summary>
	/// Applies the stored prefs: with notifications turned off, none stays scheduled.
	/// </summary>
	public static void UsePrefs()
	{
		if (!GetBool(PrefType.Notifications))
		{
			NotificationManager.CancelAllNotifications();
		}
	}

	public static bool IsDevelopmentBuild()
	{
		return Debug.isDebugBuild;
	}
}
