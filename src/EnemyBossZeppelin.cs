using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnemyBossZeppelin : Enemy
{
    [Space]
    [Header("Zeppelin")]
    public float maxSpeed = 3.0f;
    public float acceleration = 1.0f;
    public float marginX = 2.0f;
    public EnemyWeaponSource machineGunLeft;
    public EnemyWeaponSource machineGunRight;

    private Coroutine _firingMachineGunCoroutine;

    private float _velocityX;
    private bool _right = true;
    private Coroutine _spawnSubmarinesCoroutine;

    protected override void Start()
    {
        base.Start();

        #region ENTRY
        // The boss starts at height 16 and eases down over 3 s to 6.5 above the terrain's maximum
        // height. Patrol and firing only start once this tween completes.
        float entryDuration = 3.0f;
        float entryPositionY = 16.0f;
        float idlePositionY = Terrain2D.GetTerrain2D().terrainMaxHeight + 6.5f;
        float cameraMarginX = CameraExtension.GetOrtographicSizeWidth(Camera.main) * 0.8f;
        #endregion ENTRY

        // x is 0.8 of the camera width figure, so the boss enters near the right side.
        transform.position = new Vector3(cameraMarginX, entryPositionY, 0.0f);
        DOTween.Sequence()
            .Append(transform.DOMoveY(idlePositionY, entryDuration).SetEase(Ease.OutCubic))
            .AppendCallback(StartMovement)
            .AppendCallback(StartFiring);
    }

    protected override void OnDestroyByHits()
    {
        base.OnDestroyByHits();

        // The gun and reinforcement loops are stopped here so nothing fires or spawns after death.
        if (_firingMachineGunCoroutine != null)
        {
            StopCoroutine(_firingMachineGunCoroutine);
        }
        _firingMachineGunCoroutine = null;

        if (_spawnSubmarinesCoroutine != null)
        {
            StopCoroutine(_spawnSubmarinesCoroutine);
        }
        _spawnSubmarinesCoroutine = null;
    }

    private void StartFiring()
    {
        // Both loops start together when the entry tween finishes. The first submarine wave
        // therefore comes 9 to 14 s later (3 s plus 6 to 11 s).
        _firingMachineGunCoroutine = StartCoroutine(FiringMachineGunCoroutine());
        _spawnSubmarinesCoroutine = StartCoroutine(SpawnSubmarinesCoroutine());
        return;
    }

    private IEnumerator FiringMachineGunCoroutine()
    {
        float machineGunElapsed = 0.0f;
        while (true)
        {
            // The burst rate is read every frame, so changes to the weapon data take effect on the
            // next burst.
            float burstRate = machineGunLeft.weaponData.GetBurstRate();
            machineGunElapsed += Time.deltaTime;

            if (machineGunElapsed >= burstRate)
            {
                // This is the full distance between the two guns. When the player is within it,
                // both guns can fire.
                var halfDist = machineGunRight.transform.position.x - machineGunLeft.transform.position.x;
                var playerPosX = _player.transform.position.x;

                machineGunElapsed = 0.0f;

                //left machine gun
                if (playerPosX <= machineGunLeft.transform.position.x ||
                    Mathf.Abs(playerPosX - machineGunLeft.transform.position.x) <= halfDist)
                {
                    // The timer is set to minus the value FireOneBurst returns. The next burst
                    // then waits that long plus burstRate.
                    machineGunElapsed = -machineGunLeft.FireOneBurst(true);
                }

                //right machine gun
                if (playerPosX >= machineGunRight.transform.position.x ||
                    Mathf.Abs(playerPosX - machineGunRight.transform.position.x) <= halfDist)
                {
                    machineGunElapsed = -machineGunRight.FireOneBurst(true);
                }
            }

            yield return null;
        }
    }

    private IEnumerator SpawnSubmarinesCoroutine()
    {
        yield return new WaitForSeconds(3.0f);

        while(true)
        {
            // Each wave waits 6 to 11 s. Health is checked after the wait, so no wave spawns once
            // the boss is dead.
            var waitTime = Random.Range(6.0f, 11.0f);
            yield return new WaitForSeconds(waitTime);

            if(healthBar.health <= 0)
            {
                break;
            }

            // Waves grow as health drops: 2 submarines at full health, 3 at half, 4 near zero.
            int numSubmarines = Mathf.RoundToInt(Mathf.Lerp(2.0f, 4.0f, 1.0f - healthBar.GetHealthPercentage()));

            for (int i = 0; i < numSubmarines; i++)
            {
                EnemyManager.instance.InstantiateEnemy(Enemy.Type.SubmarineRocket, null);
                // Submarines in a wave spawn 0.25 s apart.
                yield return new WaitForSeconds(0.25f);
            }
        }
        yield break;
    }

    private void StartMovement()
    {
        StartCoroutine(Movement());
        return;
    }

    private IEnumerator Movement()
    {
        // These loop forever: 0.25 units up over 2 s, then back to the arrival height over 2 s.
        var moveUp = transform.DOMoveY(transform.position.y + 0.25f, 2.0f);
        var moveDown = transform.DOMoveY(transform.position.y, 2.0f);

        DOTween.Sequence()
            .Append(moveUp)
            .Append(moveDown)
            .SetLoops(-1);

        while(true)
        {
            yield return null;

            // The patrol bounds run from marginX to cameraWidth minus marginX, measured from world
            // x 0, not from the camera's position.
            float cameraWidth = Camera.main.orthographicSize * 2.0f * Camera.main.aspect;

            if (_right)
            {
                if (transform.position.x > cameraWidth - marginX)
                {
                    // Past an edge the boss loses 10% of its speed per frame. Once speed is below
                    // 0.1 it turns, and acceleration builds speed the other way.
                    if (_velocityX > 0.1f)
                    {
                        _velocityX *= 0.9f;
                    }
                    else
                    {
                        _right = false;
                    }
                }
                else
                {
                    _velocityX = Mathf.Min(_velocityX + Time.deltaTime * acceleration, maxSpeed);
                }
            }
            else
            {
                if (transform.position.x < marginX)
                {
                    if (_velocityX < -0.1f)
                    {
                        _velocityX *= 0.9f;
                    }
                    else
                    {
                        _right = true;
                    }
                }
                else
                {
                    _velocityX = Mathf.Max(_velocityX - Time.deltaTime * acceleration, -maxSpeed);
                }
            }

            transform.position += Vector3.right * _velocityX * Time.deltaTime;
        }
    }
}
