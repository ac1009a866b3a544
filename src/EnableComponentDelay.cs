/*
 * Enables any linked behaviour delay seconds of scaled game time after Start, the general form of
 * the audio and collider variants.
 */
using System.Collections;
using UnityEngine;

public class EnableComponentDelay : MonoBehaviour
{
    public MonoBehaviour component;
    public float delay = 1f;

    private void Start()
    {
        StartCoroutine(EnableComponent());
    }

    private IEnumerator EnableComponent()
    {
        yield return new WaitForSeconds(delay);

        component.enabled = true;
    }
}
