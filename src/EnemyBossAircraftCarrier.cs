/*
 * After the base setup in Start, reactivates aircraftSpawner every 8 to 13 seconds for as long as
 * this component's coroutine runs; activating an object that is already active has no effect.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossAircraftCarrier : Enemy
{
    [Header("Boss Aircraft Carrier")]
    public Transform aircraftSpawner;

    protected override void Start()
    {
        base.Start();

        StartCoroutine(AircraftSpawnerCoroutine());
    }

    IEnumerator AircraftSpawnerCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(8f, 13f));
            aircraftSpawner.gameObject.SetActive(true);
        }
    }
}
