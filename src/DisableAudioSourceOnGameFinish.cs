/*
 * Turns off the linked audio source when the game ends in victory or failure. The listeners are
 * added on enable and removed on disable, so a disabled object reacts to neither event.
 */
using UnityEngine;

public class DisableAudioSourceOnGameFinish : MonoBehaviour
{
    public AudioSource audioSource;

    private void OnEnable()
    {
        EventManager.instance.onGameVictory.AddListener(OnGameVictory);
        EventManager.instance.onGameFail.AddListener(OnGameFail);
    }

    private void OnDisable()
    {
        EventManager.instance.onGameVictory.RemoveListener(OnGameVictory);
        EventManager.instance.onGameFail.RemoveListener(OnGameFail);
    }

    private void OnGameVictory()
    {
        audioSource.enabled = false;
    }

    private void OnGameFail()
    {
        audioSource.enabled = false;
    }
}
