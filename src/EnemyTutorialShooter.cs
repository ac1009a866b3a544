using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyTutorialShooter : MonoBehaviour
{
    public Transform tutorialGunPrefab;
    public Transform gunSource;

    private void Awake()
    {
        // The shooter starts at zero scale so it stays invisible until it grows in Start.
        transform.localScale = Vector3.zero;
    }

    private void Start()
    {
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad);
        StartCoroutine(Shoot());
    }

    private IEnumerator Shoot()
    {
        yield return new WaitForSeconds(2.0f);

        // After 2 s the gun source is shown and the tutorial gun spawns at it, unparented, so it
        // outlives this object. After 2 more seconds the shooter shrinks and destroys itself.
        gunSource.gameObject.SetActive(true);
        var tutorialGun = Instantiate(tutorialGunPrefab);
        tutorialGun.position = gunSource.position;

        yield return new WaitForSeconds(2.0f);

        transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InQuad).OnComplete(OnFinishScale);
        yield return null;
    }

    private void OnFinishScale()
    {
        Destroy(gameObject);
    }
}
