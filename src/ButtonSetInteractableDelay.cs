/*
 * Each time the object is enabled, its Button is made non-interactable and is turned back on after
 * delay seconds of scaled time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSetInteractableDelay : MonoBehaviour
{
    private Button _button;
    public float delay = .6f;

    void OnEnable()
    {
        _button = GetComponent<Button>();
        if (_button != null)
        {
            _button.interactable = false;
            StartCoroutine(EnableButton());
        }
    }

    /// <summary>
    /// The coroutine stops if the object is disabled first, which leaves the button off until the
    /// next enable restarts it.
    /// </summary>
    IEnumerator EnableButton()
    {
        yield return new WaitForSeconds(delay);
        if (_button != null)
        {
            _button.interactable = true;
        }
    }
}
