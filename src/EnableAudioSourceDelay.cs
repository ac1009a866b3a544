/*
 * Enables the linked audio source delay seconds of scaled game time after Start.
 */
using System.Collections;
using UnityEngine;

public class EnableAudioSourceDelay : MonoBehaviour
{
    public AudioSource source;
    public float delay = 1f;

    private void Start()
    {
        StartCoroutine(EnableComponent());
    }

    private IEnumerator EnableComponent()
    {
        yield return new WaitForSeconds(delay);

        source.enabled = true;
    }
}
