/*
 * Preference toggle for local notifications that stays on only once the app is registered for
 * them; turning it on without registration requests it and waits.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class UIPlayerPrefToggleLocalNotification : UIPlayerPrefToggle
{
    private bool _checkPermissions = false;

    protected override void Awake()
    {
        base.Awake();

        // Forced off when not registered. This runs before the listener exists, so the stored
        // preference is not changed.
        if (!NotificationManager.IsRegisteredForNotifications() && _toggle.isOn)
        {
            _toggle.isOn = false;
        }
    }

    public override void OnValueChanged(bool value)
    {
        if (value && !NotificationManager.IsRegisteredForNotifications())
        {
            _checkPermissions = true;
            NotificationManager.RegisterForNotifications();
        }
        else
        {
            // Turning the toggle off also cancels a pending wait for registration.
            _checkPermissions = false;
            base.OnValueChanged(value);
        }
    }

    /// <summary>
    /// Polls until registration succeeds, then sets the toggle on and stores true through
    /// OnValueChanged, which now takes the base path and clears the flag.
    /// </summary>
    void Update()
    {
        if (_checkPermissions && NotificationManager.IsRegisteredForNotifications())
        {
            _toggle.isOn = true;
            OnValueChanged(true);
        }
    }
}
