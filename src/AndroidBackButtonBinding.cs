/*
 * Lets the Android back button press this object's Button. While enabled, the component is
 * registered with EventManager, which can call OnAndroidBackButtonClicked to play the click sound
 * and invoke the button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Button))]
public class AndroidBackButtonBinding : MonoBehaviour
{
    private Button _button;
    private UISoundClick _sound;

    void Start()
    {
        _button = GetComponent<Button>();
        _sound = GetComponent<UISoundClick>();
    }

    void OnEnable()
    {
        EventManager.instance.AddAndroidBackButtonBinding(this);
    }

    void OnDisable()
    {
        EventManager.instance.RemoveAndroidBackButtonBinding(this);
    }

    /// <summary>
    /// Returns true only when the press was handled. It returns false if _button is still unset
    /// (before Start runs) or the button is hidden, disabled or not interactable.
    /// </summary>
    public bool OnAndroidBackButtonClicked()
    {
        if (_button != null && _button.gameObject.activeInHierarchy && _button.enabled && _button.IsInteractable())
        {
            if (_sound != null)
            {
                _sound.PlaySound();
            }
            _button.onClick.Invoke();

            return true;
        }
        return false;
    }

}
