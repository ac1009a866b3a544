/*
 * Binds a Toggle to a stored boolean preference, optionally inverted, and writes each change back
 * with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class UIPlayerPrefToggle : MonoBehaviour
{
    public PlayerPrefsHelper.PrefType pref;
    public bool toggleOppositeValue = false;

    protected Toggle _toggle;

    protected virtual void Awake()
    {
        // Set in Awake, before OnEnable adds the listener, so loading the stored value neither
        // writes it back nor plays the sound.
        bool value = PlayerPrefsHelper.GetBool(pref);
        _toggle = GetComponent<Toggle>();
        _toggle.isOn = toggleOppositeValue ? !value : value;
    }

    void OnEnable()
    {
        _toggle.onValueChanged.AddListener(OnValueChanged);
    }
    
    void OnDisable()
    {
        _toggle.onValueChanged.RemoveListener(OnValueChanged);
    }

    public virtual void OnValueChanged(bool value)
    {
        // Inverted toggles store the opposite value: with toggleOppositeValue, an on toggle saves
        // false.
        PlayerPrefsHelper.SetBool(pref, toggleOppositeValue ? !value : value);
        PlayerPrefsHelper.UsePrefs();

        AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOk);
    }
}
