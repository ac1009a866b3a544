using UnityEngine;

/// <summary>
/// Form that asks the player to allow notifications. Allowing registers for them and turns the
/// Notifications pref on; closing without allowing leaves both as they are.
/// </summary>
public class UIAllowNotifications : UIForm
{
	public void OnAllowButtonClick()
	{
		NotificationManager.RegisterForNotifications();
		PlayerPrefsHelper.SetBool(PlayerPrefsHelper.PrefType.Notifications, true);

		PopForm();
	}
}
