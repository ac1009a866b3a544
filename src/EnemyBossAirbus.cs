/*
 * Adds two loops to a boss enemy, both started after the base setup in Start. One spawns waves of
 * pistol soldiers, jetpack soldiers and pro pistol soldiers, and the waves grow as health falls.
 * The other repeats a ramp cycle: open the ramp, throw three barrels, then close it, with the
 * machine gun paused while the ramp is open. When the boss is shot down, OnDestroyByHits stops
 * both loops and any ramp step that is running, using the kept handles.
 */
using UnityEngine;
using System.Collections;

public class EnemyBossAirbus : Enemy
{
    [Header("Boss Airbus")]
    public Transform ramp;
    public EnemyWeaponSource weaponBarrel;
    public EnemyWeaponSource weaponMachineGun;

    private Coroutine spawnRoutine;
    private Coroutine rampRoutine;
    /// <summary>
    /// Holds the ramp step that is running now. A coroutine started from another coroutine runs on
    /// its own, so stopping rampRoutine alone would leave this step going.
    /// </summary>
    private Coroutine rampStepRoutine;

    protected override void Start()
    {
        base.Start();

        rampRoutine = StartCoroutine(RampCoroutine());
        spawnRoutine = StartCoroutine(SpawnEnemiesCoroutine());
    }

    protected override void OnDestroyByHits()
    {
        base.OnDestroyByHits();

        // These stop the routines through the handles kept when they were started.
        if (spawnRoutine != null) StopCoroutine(spawnRoutine);
        if (rampRoutine != null) StopCoroutine(rampRoutine);
        if (rampStepRoutine != null) StopCoroutine(rampStepRoutine);
    }

    IEnumerator SpawnEnemiesCoroutine()
    {
        yield return new WaitForSeconds(8);

        while (true)
        {
            float waitTime = Random.Range(6f, 13f);
            yield return new WaitForSeconds(waitTime);

            // Checked after each wait so that no new wave starts once the boss is dead.
            if (healthBar.health <= 0) break;

            // The wave holds 3 soldiers at full health and 6 at none. A health value of 0.5 makes
            // Lerp return 4.5, which RoundToInt rounds to the even number 4.
            int numSoldiers = Mathf.RoundToInt(Mathf.Lerp(3, 6, 1f - healthBar.GetHealthPercentage()));
            for (int i = 0; i < numSoldiers; i++)
            {
                // Of the values 0 to 9, 6 to 9 give a pistol soldier, 2 to 5 a jetpack and 0 to 1
                // a pro, which is 40, 40 and 20 percent.
                int rand = Random.Range(0, 10);
                if (rand >= 6)
                {
                    EnemyManager.instance.InstantiateEnemy(Enemy.Type.SoldierPistol, null);
                }
                else if (rand >= 2)
                {
                    EnemyManager.instance.InstantiateEnemy(Enemy.Type.JetpackBasic, null);
                }
                else
                {
                    EnemyManager.instance.InstantiateEnemy(Enemy.Type.SoldierPistolPro, null);
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator RampCoroutine()
    {
        yield return new WaitForSeconds(3);

        while (healthBar.health > 0)
        {
            rampStepRoutine = StartCoroutine(OpenRampCoroutine());
            yield return rampStepRoutine;
            rampStepRoutine = StartCoroutine(ThrowBarrelCoroutine());
            yield return rampStepRoutine;
            rampStepRoutine = StartCoroutine(CloseRampCoroutine());
            yield return rampStepRoutine;
        }
    }

    IEnumerator OpenRampCoroutine()
    {
        yield return new WaitForSeconds(Random.Range(5f, 8f));

        float rampRotation = ramp.rotation.eulerAngles.z;
        // Opens to 60 degrees at 30 degrees a second, so about 2 s from closed.
        while (rampRotation < 60f)
        {
            rampRotation = Mathf.MoveTowardsAngle(rampRotation, 60f, Time.deltaTime * 30f);
            ramp.rotation = Quaternion.Euler(0f, 0f, rampRotation);
            yield return null;
        }

        // The machine gun stays silent while the ramp is open; CloseRampCoroutine turns it back
        // on.
        weaponMachineGun.canAutoFire = false;
        yield return null;
    }

    IEnumerator ThrowBarrelCoroutine()
    {
        yield return new WaitForSeconds(Random.Range(1f, 2f));

        for (int i = 0; i < 3; i++)
        {
            weaponBarrel.FireOneBurst(false);
            yield return new WaitForSeconds(Random.Range(1f, 2f));
        }
    }

    IEnumerator CloseRampCoroutine()
    {
        float rampRotation = ramp.rotation.eulerAngles.z;
        while (rampRotation > 0f)
        {
            rampRotation = Mathf.MoveTowardsAngle(rampRotation, 0f, Time.deltaTime * 30f);
            ramp.rotation = Quaternion.Euler(0f, 0f, rampRotation);
            yield return null;
        }

        weaponMachineGun.canAutoFire = true;
        yield return null;
    }
}
