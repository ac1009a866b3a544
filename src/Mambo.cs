/*
 * Each frame, this collects the shootable enemies within fire range into shootingTargets, nearest
 * first. It filters incoming gun hits through invulnerability, a hit cooldown and a luck-based
 * dodge before passing them to the active vehicle. It swaps vehicles by toggling children of
 * vehicleContainer, which also triggers bullet time, effects and a vehicle-changed event and
 * blocks ordinary hits for about a second. Skill effects and reload speed are set each time the
 * body-initialized event fires, and the handler is subscribed only while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class Mambo : MonoBehaviour {

    public MamboBody body;
    public MamboVehicle vehicle;
    public Transform vehicleContainer;
    public Transform magnetEffect;
    public Transform aimLaser;
    public Rigidbody2D rigidBody;
    public int jumps;
    public int rolls;
    /// <summary>
    /// Only enemyHits (hits taken on foot) and luckyDodges are incremented in this class.
    /// </summary>
    public int enemyHits;
    public int dodges;
    public int luckyDodges;

    [Header("Audio")]
    public AudioClip audioClipVehicleTransformation;

    public bool onGoalBase;

    [Header("Misc")]
    public List<Enemy> shootingTargets = new List<Enemy>();
    public bool canAdquireShootingTargets = true;

    /// <summary>
    /// Reload speed is 1, or 1.6 when the FastReload skill is equipped, and is set in
    /// OnMamboBodyInitialized.
    /// </summary>
    private float _reloadSpeed = 1f;
    public float reloadSpeed { get { return _reloadSpeed; } }

    private float _minPositionX;
    public float minPositionX { get { return _minPositionX; } }

    private float _maxPositionX;
    public float maxPositionX { get { return _maxPositionX; } }

    public bool canBeShot;
    public bool isInvulnerable;
    public bool isVehicleTransitioning;
    public bool isDodging = false;

    [SerializeField()]
    private float _elapsedFromLastHit;
    public float elapsedFromLastHit { get { return _elapsedFromLastHit; } }

    [Header("UI")]
    public PlayerHitEffect hitEffect;

    /// <summary>
    /// The default DateTime lies far in the past, so the first TryBulletTime call passes its
    /// seven-second check.
    /// </summary>
    System.DateTime _lastBulletTime;

    private PlayerExtension _playerExtension;

    public static Mambo GetPlayer() {
        // The Player-tagged object is searched for on every call instead of being cached.
        return GameObject.FindGameObjectWithTag("Player").GetComponent<Mambo>();
    }

    void Awake() {
        _minPositionX = 2f;
        // The allowed x range keeps a 2-unit margin from each edge; if GetOrtographicSizeWidth
        // returned 9, the maximum would be 18 - 2 = 16.
        _maxPositionX = Camera.main.GetOrtographicSizeWidth() * 2f - _minPositionX;
    }

    void OnEnable() {
        EventManager.instance.onMamboBodyInitialized.AddListener(OnMamboBodyInitialized);
    }

    void OnDisable() {
        EventManager.instance.onMamboBodyInitialized.RemoveListener(OnMamboBodyInitialized);
    }

    void Update() {
        // The extension is fetched lazily and looked up again each frame while it is still null.
        if (_playerExtension == null) {
            _playerExtension = PlayerExtension.GetPlayerExtension();
        }

        if (Terrain2D.GetTerrain2D().terrainSpeed > 0f && !GameManager.instance.IsPlayingTutorial()) {
            _elapsedFromLastHit += Time.deltaTime;
        }

        // The list is rebuilt every frame and stays empty while canAdquireShootingTargets is
        // false.
        shootingTargets.Clear();

        if (canAdquireShootingTargets) {
            var enemiesInScene = EnemyManager.instance.GetEnemiesInScene();
            var distances = new Dictionary<Enemy, float>();
            // fireRange is scaled by 0.1 into world units and compared squared to avoid a square
            // root: a range of 80 gives 8 units, or 64 squared.
            float fireDistance = body.equippedStats.fireRange.value * 0.1f;
            float fireSqrDistance = fireDistance * fireDistance;

            for (int i = 0; i < enemiesInScene.Length; i++) {
                Enemy enemy = enemiesInScene[i].GetComponent<Enemy>();

                if (enemy.CanBeShot()) {
                    // Distance is measured to the enemy's aim point, its position plus
                    // targetOffset.
                    var targetPosition = (Vector2)enemy.transform.position + enemy.targetOffset;
                    var xPosition = targetPosition - (Vector2)transform.position;
                    var distance = xPosition.sqrMagnitude;

                    if (distance <= fireSqrDistance) {
                        distances.Add(enemy, distance);
                    }
                }
            }

            // Sorting ascending by squared distance puts the nearest enemy at index 0.
            foreach (var item in distances.OrderBy(key => key.Value)) {
                shootingTargets.Add(item.Key);
            }
        }
    }

    void LateUpdate() {
    }

    public void GunHit(Gun gun) {
        // Because && binds tighter than ||, a gun with omitInvulnerability skips every check:
        // invulnerability, vehicle transition, bullet time and the 0.7-second cooldown.
        if (gun.omitInvulnerability || !isInvulnerable && !isVehicleTransitioning && !GameManager.instance.IsBulletTimeEnabled() && _elapsedFromLastHit > 0.7f) {
            // The hit is counted before the dodge roll, so a lucky dodge on foot still counts as
            // an enemy hit.
            if (vehicle.data.type == VehicleData.Type.OnFoot) {
                enemyHits += 1;
            }

            if (!gun.omitInvulnerability && gun.canBeDodged) {
                // Range(1, 100) yields 1 to 99, so luck 10 dodges on 10 of 99 values; luck 0 never
                // dodges and luck 99 or more always does.
                bool doLuckyDodge = UnityEngine.Random.Range(1, 100) <= body.equippedStats.luck.value;
                if (doLuckyDodge) {
                    luckyDodges += 1;
                    Instantiate(SfxManager.instance.compositeGunMiss, gun.transform.position, Quaternion.identity);
                    GameManager.instance.EnableBulletTime(0.1f);
                    // A dodge returns before the cooldown reset, so the next shot can be checked
                    // right away.
                    return;
                }
            }

            // The cooldown is reset before the vehicle handles the hit.
            _elapsedFromLastHit = 0f;
            vehicle.DidHit(gun);

            if (PlayerPrefsHelper.GetBool(PlayerPrefsHelper.PrefType.Vibration)) {
                Handheld.Vibrate();
            }
        }
    }

    public void HitTint() {
        // Each child sprite flashes orange-red for 0.1 s and then returns to the colour it had
        // when the call was made, keeping its alpha throughout.
        foreach (var renderer in GetComponentsInChildren<SpriteRenderer>()) {
            var color = new Color(1f, 0.25f, 0f, renderer.color.a);
            var fromColor = new Color(renderer.color.r, renderer.color.g, renderer.color.b, renderer.color.a);

            var sequence = DOTween.Sequence()
                .Append(renderer.DOColor(color, 0.1f))
                .Append(renderer.DOColor(fromColor, 0.1f));
        }
    }
    
    public MamboVehicle GetVehicle(VehicleData.Type vehicleType) {
        // Returns the first child whose vehicle data matches, or null; every child is expected to
        // carry a MamboVehicle.
        for (int i = 0; i < vehicleContainer.childCount; i++) {
            var vehicle = vehicleContainer.GetChild(i).GetComponent<MamboVehicle>();
            if (vehicle.data.type == vehicleType) {
                return vehicle;
            }
        }

        return null;
    }

    public void ChangeVehicle(VehicleData.Type vehicleType, bool showEntry) {
        // Requesting the current type returns early, before the transition flag is set.
        if (vehicle.data.type == vehicleType) {
            return;
        }

        var mamboVehicle = GetVehicle(vehicleType);
        if (mamboVehicle != null) {
            transform.rotation = Quaternion.identity;

            vehicle.gameObject.SetActive(false);
            vehicle = mamboVehicle;
            vehicle.gameObject.SetActive(true);

            // The transformation effect is placed at x equal to the camera half-width, at the
            // player's height.
            var cameraHalfWidth = Camera.main.orthographicSize * Camera.main.aspect;
            Instantiate(SfxManager.instance.sfxHaloHuge).position = transform.position;

            if (vehicleType != VehicleData.Type.OnFoot) {
                // With the entry shown, bullet time lasts 2.5 s instead of 0.1 s.
                float duration = showEntry ? 2.5f : 0.1f;
                GameManager.instance.EnableBulletTime(duration);

                Instantiate(SfxManager.instance.sfxVehicleTransformation).position = new Vector3(cameraHalfWidth, transform.position.y, 0f);
                AudioManager.instance.guiSource.PlayOneShot(vehicle.audioClipEntry);
            } else {
                GameManager.instance.EnableBulletTime(0.1f);

                var vehiclePosition = transform.position;
                // When returning to foot, the player is raised to at least 0.5 above the terrain
                // height at its x.
                vehiclePosition.y = Mathf.Max(vehiclePosition.y, Terrain2D.GetTerrain2D().GetHeight(vehiclePosition.x) + 0.5f);
                transform.position = vehiclePosition;

                Instantiate(SfxManager.instance.sfxVehicleReverseTransformation).position = transform.position;
            }

            AudioManager.instance.guiSource.PlayOneShot(audioClipVehicleTransformation);

            EventManager.instance.onVehicleChangedEvent.Invoke(showEntry);
        }

        // This also runs when no matching vehicle was found, so hits are still blocked.
        StartCoroutine(SetVehicleTransitioning(1f));
    }

    /// <summary>
    /// Sets isVehicleTransitioning for one second, during which GunHit ignores ordinary hits;
    /// overlapping calls each clear the flag when their own wait ends.
    /// </summary>
    IEnumerator SetVehicleTransitioning(float delay) {
        isVehicleTransitioning = true;
        yield return new WaitForSeconds(1f);
        isVehicleTransitioning = false;
    }

    #region Bullet time

    public void TryBulletTime() {
        var now = System.DateTime.Now;
        // The spacing uses wall-clock time, so bullet time can trigger at most once per seven real
        // seconds.
        if ((now - _lastBulletTime).TotalSeconds > 7.0) {
            GameManager gameManager = GameManager.instance;

            if (!gameManager.IsBulletTimeEnabled() && !gameManager.IsPlayingTutorial()) {
                int enemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
                int shootingTargetsCount = shootingTargets.Count;
                // The random draw ranges from 0 to the enemy count minus one, so at least 3
                // enemies are needed; with 5 enemies, the draws 2, 3 and 4 succeed, a 3-in-5
                // chance.
                int random = UnityEngine.Random.Range(0, enemiesInScene);
                bool canDoBulletTime = shootingTargetsCount > 0 && random >= 2;

                if (canDoBulletTime) {
                    gameManager.EnableBulletTime(3f, true);
                    // The timestamp is updated only on success, so a failed roll can be retried on
                    // the next call.
                    _lastBulletTime = now;
                }
            }
        }
    }

    #endregion Bullet time

    #region Player extension

    /*
        Get player extension position if available, else player's position.
    */
    public Vector2 GetPositionToTargetByEnemy() {
        if (_playerExtension != null && _playerExtension.canBeTargetedByEnemy) {
            return _playerExtension.transform.position;        
        }

        return transform.position;
    }

    #endregion Player extension

    private void OnMamboBodyInitialized() {
        // Since this runs on every initialization event, unequipping a skill turns its effect off
        // again.
        magnetEffect.gameObject.SetActive(body.IsSkillEquipped(SkillData.Type.Magnet));
        aimLaser.gameObject.SetActive(body.IsSkillEquipped(SkillData.Type.AimLaser));
        _reloadSpeed = body.IsSkillEquipped(SkillData.Type.FastReload) ? 1.6f : 1f;
    }
}	
