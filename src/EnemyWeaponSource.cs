using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires the bursts its EnemyWeaponData describes: each shot is an enemy gun sent from the weapon
/// toward its target, with the burst's flash, shells and sound. The target follows the player
/// between bursts and holds still during one. With autoFire in the data and canAutoFire set, the
/// weapon fires by itself every burst rate while the player can be shot and is in range; otherwise
/// the enemy's own code calls FireOneBurst.
/// </summary>
public class EnemyWeaponSource : MonoBehaviour
{
    public EnemyWeaponData weaponData;

    /// <summary>
    /// Lets the weapon auto fire when its data allows it; clearing it holds the auto fire back.
    /// </summary>
    public bool canAutoFire = true;

    /// <summary>
    /// For global-burst data, the weapon that fired last: the others wait for its next burst.
    /// </summary>
    private static Dictionary<EnemyWeaponData, EnemyWeaponSource> _lastGlobalBurstSources = new Dictionary<EnemyWeaponData, EnemyWeaponSource>();

    private Mambo _player;
    private Vector2 _weaponTargetPosition;
    private float _remainingTimeForNextBurst;
    private bool _isFiringBurst;
    private bool _isAimingAtPlayer;
    private Coroutine _burstCoroutine;
    private Transform _loopBurstSfx;
    private AudioSource _audioSource;

    public bool isFiringBurst
    {
        get { return _isFiringBurst; }
    }

    /// <summary>
    /// Seconds between auto fired bursts at the game's difficulty.
    /// </summary>
    public float burstRate
    {
        get { return weaponData.GetBurstRate(); }
    }

    public Vector2 weaponTargetPosition
    {
        get { return _weaponTargetPosition; }
    }

    protected Mambo player
    {
        get
        {
            if (_player == null)
            {
                _player = Mambo.GetPlayer();
            }
            return _player;
        }
    }

    /// <summary>
    /// True while the current burst aims at the player whatever the weapon's own target.
    /// </summary>
    protected bool isAimingAtPlayer
    {
        get { return _isAimingAtPlayer; }
    }

    protected virtual void Start()
    {
        _weaponTargetPosition = GetAutoTargetPosition();
        _remainingTimeForNextBurst = weaponData.GetFirstRandomBurstRate();
    }

    protected virtual void Update()
    {
        if (!_isFiringBurst)
        {
            _weaponTargetPosition = GetAutoTargetPosition();
        }

        if (weaponData.autoFire && canAutoFire)
        {
            _remainingTimeForNextBurst = Mathf.Max(0f, _remainingTimeForNextBurst - Time.deltaTime);

            if (!_isFiringBurst && GetRemainingTimeForNextBurst() <= 0f && CanAutoFire())
            {
                // The next burst rate counts from the end of this burst.
                _remainingTimeForNextBurst = FireOneBurst() + weaponData.GetBurstRate();

                if (weaponData.isGlobalBurst)
                {
                    _lastGlobalBurstSources[weaponData] = this;
                }
            }
        }
    }

    private void OnDisable()
    {
        // A disabled weapon does not fire, so a burst in progress stops with it.
        StopBurst();
    }

    public bool IsFiringBurst()
    {
        return _isFiringBurst;
    }

    /// <summary>
    /// Seconds until the next auto fired burst; 0 while one is due.
    /// </summary>
    public float GetRemainingTimeForNextBurst()
    {
        float remaining = _remainingTimeForNextBurst;

        EnemyWeaponSource last;
        if (weaponData.isGlobalBurst && _lastGlobalBurstSources.TryGetValue(weaponData, out last) && last != null && last != this)
        {
            remaining = Mathf.Max(remaining, last._remainingTimeForNextBurst);
        }
        return remaining;
    }

    public void setWeaponTargetPosition(Vector2 position)
    {
        _weaponTargetPosition = position;
    }

    /// <summary>
    /// Fires one burst now, at the weapon's own target, or at the player with aimAtPlayer. A burst
    /// in progress is cut short. Returns the burst's duration in seconds.
    /// </summary>
    public float FireOneBurst(bool aimAtPlayer = false)
    {
        StopBurst();

        // An inactive object runs no coroutine, so it fires nothing.
        if (!gameObject.activeInHierarchy)
        {
            return 0f;
        }

        _isAimingAtPlayer = aimAtPlayer;
        if (aimAtPlayer)
        {
            _weaponTargetPosition = player.GetPositionToTargetByEnemy();
        }

        int shots = weaponData.GetShotsPerBurst();

        _isFiringBurst = true;
        _burstCoroutine = StartCoroutine(BurstCoroutine(shots));

        return shots * weaponData.fireRate;
    }

    private IEnumerator BurstCoroutine(int shots)
    {
        Vector2 position = GetShotPosition(0);

        if (weaponData.burstSfx != null && weaponData.loopBurstSfx)
        {
            _loopBurstSfx = Instantiate(weaponData.burstSfx, position, GetRotation(GetShotTarget(position) - position));
            if (weaponData.linkBurstSfx)
            {
                _loopBurstSfx.SetParent(transform, true);
            }
        }

        if (weaponData.loopAudio && weaponData.audioClips.Count > 0)
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
                if (_audioSource == null)
                {
                    _audioSource = gameObject.AddComponent<AudioSource>();
                }
            }
            _audioSource.clip = weaponData.audioClips[Random.Range(0, weaponData.audioClips.Count)];
            _audioSource.loop = true;
            _audioSource.Play();
        }
        else if (weaponData.oncePerBurst)
        {
            AudioManager.PlayOneShotRandom(weaponData.audioClips);
        }

        for (int i = 0; i < shots; i++)
        {
            FireShot(i);
            yield return new WaitForSeconds(weaponData.fireRate);
        }

        _burstCoroutine = null;
        EndBurst();
    }

    /// <summary>
    /// Sends one enemy gun from the shot position toward the target, turned by up to half the
    /// angle dispersion either way.
    /// </summary>
    private void FireShot(int shotIndex)
    {
        Vector2 position = GetShotPosition(shotIndex);
        Vector2 toTarget = GetShotTarget(position) - position;

        float distance = toTarget.magnitude;
        if (distance <= 0f)
        {
            toTarget = Vector2.left;
            distance = weaponData.fireRange.max;
        }

        float angle = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg;
        angle += Random.Range(-weaponData.angleDispersion, weaponData.angleDispersion) * 0.5f;
        Vector2 direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        Quaternion rotation = Quaternion.Euler(0f, 0f, angle);

        if (weaponData.gun != null)
        {
            Gun gun = Instantiate(weaponData.gun, position, rotation).GetComponent<Gun>();
            if (gun != null)
            {
                gun.enemyGun = true;
                gun.firePower = weaponData.firePower;
                gun.targetPosition = position + direction * distance;
            }
        }

        if (weaponData.burstSfx != null && !weaponData.loopBurstSfx)
        {
            Transform sfx = Instantiate(weaponData.burstSfx, position, rotation);
            if (weaponData.linkBurstSfx)
            {
                sfx.SetParent(transform, true);
            }
        }

        if (weaponData.ammunition != null)
        {
            Instantiate(weaponData.ammunition, position, rotation);
        }

        if (!weaponData.loopAudio && !weaponData.oncePerBurst)
        {
            AudioManager.PlayOneShotRandom(weaponData.audioClips);
        }
    }

    private void StopBurst()
    {
        if (_burstCoroutine != null)
        {
            StopCoroutine(_burstCoroutine);
            _burstCoroutine = null;
        }
        if (_isFiringBurst)
        {
            EndBurst();
        }
    }

    private void EndBurst()
    {
        _isFiringBurst = false;
        _isAimingAtPlayer = false;

        if (_loopBurstSfx != null)
        {
            Destroy(_loopBurstSfx.gameObject);
            _loopBurstSfx = null;
        }
        if (_audioSource != null && weaponData.loopAudio)
        {
            _audioSource.Stop();
        }
    }

    /// <summary>
    /// Auto fire waits while the player can't be shot, is out of fire range, is at the weapon's
    /// back when the data forbids that, or while the weapon is off screen when the data forbids
    /// that.
    /// </summary>
    private bool CanAutoFire()
    {
        if (!player.canBeShot)
        {
            return false;
        }

        Vector2 playerPosition = player.GetPositionToTargetByEnemy();
        float distance = Vector2.Distance(playerPosition, transform.position);
        if (distance < weaponData.fireRange.min || distance > weaponData.fireRange.max)
        {
            return false;
        }

        // The player runs to the right, so a weapon left of it would shoot it in the back.
        if (!weaponData.canShootToPlayersBack && transform.position.x < playerPosition.x)
        {
            return false;
        }

        if (!weaponData.canShootOutsideScreenBounds)
        {
            Camera camera = Camera.main;
            Vector3 center = camera.transform.position;
            Vector2 position = GetShotPosition(0);
            if (Mathf.Abs(position.x - center.x) > camera.orthographicSize * camera.aspect || Mathf.Abs(position.y - center.y) > camera.orthographicSize)
            {
                return false;
            }
        }

        return true;
    }

    private static Quaternion GetRotation(Vector2 direction)
    {
        return Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Where the weapon aims between bursts: the player.
    /// </summary>
    protected virtual Vector2 GetAutoTargetPosition()
    {
        return player.GetPositionToTargetByEnemy();
    }

    /// <summary>
    /// Where a shot of the burst starts: the weapon's position.
    /// </summary>
    protected virtual Vector2 GetShotPosition(int shotIndex)
    {
        return transform.position;
    }

    /// <summary>
    /// Where a shot leaving from position goes before dispersion: the weapon's target.
    /// </summary>
    protected virtual Vector2 GetShotTarget(Vector2 position)
    {
        return _weaponTargetPosition;
    }
}
