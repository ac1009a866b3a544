/*
 * Lock overlay that stays visible while the player's level is below unlockLevel and shows the
 * required level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILockedByLevel : MonoBehaviour 
{
    public Text unlockText;

    /// <summary>
    /// Keeps OnEnable from refreshing before Start has run the first update.
    /// </summary>
    private bool _initialized = false;
    private int _unlockLevel = 1;

    public int unlockLevel 
    {
        get { return _unlockLevel; }
        set { _unlockLevel = value; UpdateInfo(); }
    }

    void Start()
    {
        _initialized = true;
        UpdateInfo();
    }

    void OnEnable()
    {
        if (_initialized)
        {
            UpdateInfo();
        }
    }

    public void UpdateInfo()
    {
        // Hides its own GameObject once the player's level reaches unlockLevel; setting
        // unlockLevel later reruns this and can show it again.
        gameObject.SetActive(PlayerStats.instance.level < unlockLevel);
        unlockText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("RangeLevel") + " " + unlockLevel.ToString();
    }
}
