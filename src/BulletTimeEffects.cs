/*
 * Swaps a base quad for an overlay quad while bullet time lasts. The bullet-time event shows the
 * overlay and a flash. Update restores the base quad, with another flash, once GameManager reports
 * bullet time is off.
 */
using UnityEngine;

public class BulletTimeEffects : MonoBehaviour
{
    public Transform quad;
    public Transform overlayQuad;
    public Transform flash;

    private void Start()
    {
        quad.gameObject.SetActive(true);
        overlayQuad.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        EventManager.instance.onBulletTimeEffects.AddListener(OnBulletTimeEffects);
    }

    private void OnDisable()
    {
        EventManager.instance.onBulletTimeEffects.RemoveListener(OnBulletTimeEffects);
    }

    private void OnBulletTimeEffects()
    {
        quad.gameObject.SetActive(false);
        overlayQuad.gameObject.SetActive(true);
        flash.gameObject.SetActive(true);
    }

    void Update()
    {
        // The check runs only while the overlay is shown, so the restore happens once per
        // bullet-time period.
        if (overlayQuad.gameObject.activeSelf)
        {
            if (GameManager.instance.IsBulletTimeEnabled() == false)
            {
                quad.gameObject.SetActive(true);
                overlayQuad.gameObject.SetActive(false);
                flash.gameObject.SetActive(true);
            }
        }
    }
}
