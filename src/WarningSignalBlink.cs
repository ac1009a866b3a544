/*
 * A warning sign that hides itself on Awake. Each time it is enabled it plays a warning sound and
 * toggles its sprite every 0.2 seconds, staying unrotated at its original offset from the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarningSignalBlink : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public AudioClip warningAudioClip;

    private Vector3 _fixedLocalPosition;

    private void Awake()
    {
        _fixedLocalPosition = transform.localPosition;
        gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        transform.rotation = Quaternion.identity; // No rotation
        // The position is the parent's world position plus the local offset stored on Awake,
        // ignoring parent rotation and scale, so the sign stays upright beside a tilting parent.
        transform.position = transform.parent.position + _fixedLocalPosition;
        spriteRenderer.color = new Color(1f, 1f, 1f, spriteRenderer.color.a);
    }

    private void OnEnable()
    {
        spriteRenderer.enabled = false;
        StartCoroutine("Blink");
        
        if (warningAudioClip != null)
        {
            AudioManager.instance.gameSource.PlayOneShot(warningAudioClip);
        }
    }

    IEnumerator Blink()
    {
        while (true)
        {
            spriteRenderer.enabled = !(spriteRenderer.enabled);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
