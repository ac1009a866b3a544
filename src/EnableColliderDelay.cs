/*
 * Enables the linked 2D collider delay seconds of scaled game time after Start. It does nothing if
 * no collider is assigned or the collider has been destroyed.
 */
using System.Collections;
using UnityEngine;

public class EnableColliderDelay : MonoBehaviour
{
    public Collider2D colliderToEnable;
    public float delay = 1f;

    private void Start()
    {
        StartCoroutine(EnableCoroutine());
    }

    private IEnumerator EnableCoroutine()
    {
        yield return new WaitForSeconds(delay);

        if (colliderToEnable != null)
        {
            colliderToEnable.enabled = true;
        }
    }
}
