/*
 * Runs one enemy's life from setup to removal. Start creates a health bar whose maximum comes from
 * the enemy data, the stage's multiplier for the player's equipped DPS and an optional pursuit
 * multiplier, then raises every child renderer's sorting order by the enemy type value. GunHit
 * takes health off per shot and flashes the sprites. When health reaches zero it spawns coins and
 * a death effect, records the kill, calls the OnDestroyByHits hook and starts
 * GunHitTintAndDestroy, which freezes and fades the enemy before destroying it. _killed links the
 * two ways out: OnDestroy records mercy only for an enemy that was destroyed without being shot
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Enemy : MonoBehaviour
{
    public enum GroupType
    {
        Air = 10,
        AirStay = 20,
        AirPassthrough = 30,
        Earth = 40,
        EarthStay = 50,
        EarthPassThrough = 60,
        WaterStay = 70,
        WaterPassthrough = 80,
        Gun = 90
    }

    /// <summary>
    /// Read only in GunHit, at the moment health reaches zero, to pick the death effect.
    /// </summary>
    public enum DestroyExplosionType
    {
        None = 0,
        Custom = 10,
        Blood = 20,
        AirSmall = 30,
        AirBig = 40,
        AirHuge = 45,
        AirMetal = 50,
        AirWood = 60,
        TerrainSmall = 70,
        TerrainMetalSmall = 75,
        TerrainBig = 80,
        TerrainMetalBig = 85,
        WaterSmall = 90,
        WaterBig = 100,
        Boss = 110
    }

    public enum Type
    {
        Unknown = 0,
        // BOSS
        BossTank = 50,
        BossHelicopter = 51,
        BossZeppelin = 52,
        BossKillerWhale = 53,
        BossDroid = 54,
        BossAirbus = 55,
        BossAircraftCarrier = 56,

        // AIR
        PlaneB52 = 100,
        PlaneBomber = 200,
        PlaneDoomsday = 250,
        PrisionerPlane = 260,
        HelicopterApache = 300,
        HelicopterApacheArmored = 400,
        HelicopterBell = 500,
        HelicopterPedals = 550,
        HelicopterTiger = 600,
        HelicopterAvatar = 700,
        HelicopterChinook = 800,
        PlaneHarrier = 900,
        BossAircraftCarrierPlaneHarrier = 901,
        PlaneF22 = 1000,
        DeltaWingBomber = 1100,
        DeltaWingBasic = 1200,
        ParachutistBasket = 1300,
        ParachutistFlameThrower = 1400,
        ParachutistBazooka = 1500,
        ParachutistShielded = 1600,
        ParachutistPro = 1700,
        ParachutistBasic = 1800,
        ParachutistBullseye = 1810,
        JetpackShielded = 1900,
        JetpackPro = 2000,
        JetpackBasic = 2100,

        // GROUND
        SurpriseBoxWood = 2150,
        ExplosiveCan = 2160,
        TankBrown = 2200,
        TankGrey = 2300,
        TankGreen = 2400,
        HumveeTurret = 2500,
        HumveeSAM = 2600,
        Jeep = 2700,
        PickUp = 2800,
        TruckSoldier = 2900,
        TruckSoldierTutorial = 2901,
        TruckSoldierArmored = 3000,
        PrisionerTruck = 3010,
        Motorbike = 3100,
        Sidecar = 3200,
        Yeti = 3150,
        SoldierBayonet = 3300,
        SoldierPistol = 3400,
        SoldierPistolPro = 3401,
        SoldierPistolShielded = 3402,
        SoldierMine = 3500,
        ElectricFence = 3600,
        WireFence = 3601,

        // SEA
        SubmarineRocket = 3700,
        BoatRiverPatrol = 3800,
        PrisionerBoat = 3850,
        HovercraftArmored = 3900,
        BoatInflatable = 4000,
        BoatInflatableReversed = 4001,
        JetSki = 4100,
        BossTankMissile = 4200,
        TruckMine = 4300
    }

    /// <summary>
    /// Per-instance tag with a text argument. This class acts only on PursuitTarget: Start parses
    /// its value as a health multiplier and IsPursuitTarget reports it.
    /// </summary>
    [System.Serializable]
    public class ExtraData
    {
        public enum Type
        {
            None = 0,
            ItemVehicle = 10,
            ItemHealth = 40,
            ItemEnergy = 45,
            ItemGrenade = 50,
            ItemFireRate = 70,
            ItemAmmo = 80,
            ItemRocketLauncher = 90,
            ItemFlameThrower = 100,
            ItemDefuser = 110,
            ItemTime = 120,
            PursuitTarget = 130
        }

        public ExtraData.Type type;
        public string value;
    }

    public class ExtraDataAttribute : PropertyAttribute
    {

    }

    /// <summary>
    /// The fields read here are boss, healthFactor, type, coins, countAsKill and countAsMercy.
    /// </summary>
    public EnemyData data;

    [ConditionalHide("tintOnHit")]
    public Transform overrideParentTint;
    public EntityMaterialType material = EntityMaterialType.Metal;
    public bool canBeTargeted = true;
    /// <summary>
    /// True destroys the whole hierarchy from transform.root at the end of the death fade; false
    /// destroys only this GameObject.
    /// </summary>
    public bool destroyRoot = true;

    [Header("Effects")]
    public bool tintOnHit = true;

    /// <summary>
    /// When true, Start copies this object's Collider2D offset into targetOffset; without a
    /// Collider2D the inspector value stays.
    /// </summary>
    [HideInInspector]
    public bool autoTargetColliderOffset = true;
    [HideInInspector]
    public Vector2 targetOffset = Vector2.zero;

    /// <summary>
    /// GunHit reads healthBar.health with no null check, so with this off healthBar has to be
    /// assigned some other way before the first hit.
    /// </summary>
    [HideInInspector]
    public bool autoCreateHealthBar = true;
    [HideInInspector]
    public Vector2 autoHealthBarOffset;
    [HideInInspector]
    public HealthBar healthBar;
    [HideInInspector]
    public DestroyExplosionType destroyExplosionType;
    [HideInInspector]
    public List<Transform> customDestroyExplosions = new List<Transform>();

    public Enemy.ExtraData extraData;

    public DamageEffectSpawner damageEffectSpawner;

    protected Mambo _player;

    /// <summary>
    /// Set as Start's last step; until then CanBeShot returns false.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Set once health is shot to zero. It blocks the mercy record in OnDestroy and makes
    /// CanSolveGunCollision false.
    /// </summary>
    private bool _killed;

    /// <summary>
    /// Time.time of the last hit flash, used to allow at most one flash per 0.15 s.
    /// </summary>
    private float _lastTint;

    protected virtual void Start()
    {
        _player = Mambo.GetPlayer();

        if (autoTargetColliderOffset)
        {
            var collider = GetComponent<Collider2D>();
            if (collider)
            {
                targetOffset = collider.offset;
            }
        }

        if (autoCreateHealthBar)
        {
            // A boss bar goes into the HUD container with worldPositionStays false, so it keeps
            // its prefab layout; a basic bar is parented to the enemy at autoHealthBarOffset.
            if (data.boss)
            {
                healthBar = Instantiate(EnemyManager.instance.healthBarBoss);
                healthBar.transform.SetParent(CanvasHUD.GetHUD().healthBarContainer, false);
            }
            else
            {
                healthBar = Instantiate(EnemyManager.instance.healthBarBasic);
                healthBar.transform.SetParent(transform);
                healthBar.transform.localPosition = autoHealthBarOffset;
            }
        }

        float healthMultiplier = 1;

        // For a pursuit target, value holds a health multiplier, for example "2.5". float.Parse
        // throws if the text is not a number, and it uses the invariant culture.
        if (extraData != null && extraData.type == ExtraData.Type.PursuitTarget)
        {
            healthMultiplier = float.Parse(extraData.value, System.Globalization.CultureInfo.InvariantCulture);
            var targetHUD = Instantiate(EnemyManager.instance.inGameTargetHUD, CanvasHUD.GetHUD().inGameHUDContainer);
            targetHUD.targetTransform = transform;
        }

        // Example: a healthFactor of 10, a stage multiplier of 1.5 and a pursuit multiplier of 2.5
        // give 37.5, which is floored to a maximum of 37. Only maxHealth is set here.
        if (healthBar)
        {
            healthBar.maxHealth = Mathf.FloorToInt(data.healthFactor * GameManager.instance.stage.GetEnemyHealthMultiplier(PlayerStats.instance.GetEquippedDPS()) * healthMultiplier);
        }
        if (data.boss)
        {
            EnemyManager.instance.bossHealthPercentage = 100;
        }

        // Each renderer, inactive ones included, keeps its own order plus the type value. A child
        // at order 3 on type value 2200 ends at 2203, so children keep their layering among
        // themselves while enemies stack by type value.
        int offset = (int)data.type;
        foreach (var sp in transform.GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (sp != null)
            {
                sp.sortingOrder = offset + sp.sortingOrder;
            }
        }
        foreach (var mr in transform.GetComponentsInChildren<MeshRenderer>(true))
        {
            if (mr != null)
            {
                mr.sortingOrder = offset + mr.sortingOrder;
            }
        }

        _initialized = true;
    }

    protected virtual void OnDestroy()
    {
        var gameManager = GameManager.instance;
        // Any destroy that did not come through GunHit's kill path counts as mercy for data marked
        // countAsMercy.
        if (gameManager != null && data.countAsMercy && !_killed)
        {
            gameManager.AddMercy(new EnemyMercy(data.type));
        }
    }

    /// <summary>
    /// False before Start has finished, while the component or its object is inactive, and after
    /// death, because GunHit clears canBeTargeted.
    /// </summary>
    public bool CanBeShot()
    {
        return (_initialized && isActiveAndEnabled && canBeTargeted);
    }

    /// <summary>
    /// Becomes false only once the enemy has been shot to zero health.
    /// </summary>
    public bool CanSolveGunCollision()
    {
        return (!_killed);
    }

    public bool IsPursuitTarget()
    {
        return (extraData != null && extraData.type == ExtraData.Type.PursuitTarget);
    }

    public void GunHit(Gun gun)
    {
        // Hits that arrive after health has reached zero are ignored, so the death path runs once.
        if (healthBar.health > 0)
        {
            // A critical hit doubles damage: 7 becomes 14. Against 10 remaining health the bar is
            // clamped at 0 rather than -4, yet AddDamage still receives the full 14.
            int firePower = gun.firePower;
            if (gun.isCritical)
            {
                firePower *= 2;
            }
            healthBar.health = Mathf.Max(0, healthBar.health - firePower);
            healthBar.UpdateBars();

            GameManager.instance.AddDamage(firePower);

            if (data.boss)
            {
                // Stored as a fraction; for example, 30 of 120 health gives 0.25.
                EnemyManager.instance.bossHealthPercentage = (float)healthBar.health / healthBar.maxHealth;
            }

            // World point at the target offset; the coins and death effects below spawn here.
            Vector3 tintCameraPosition = transform.position + (Vector3)targetOffset;

            if (damageEffectSpawner != null)
            {
                damageEffectSpawner.UpdateEffects(healthBar.GetHealthPercentage());
            }

            if (healthBar.health > 0)
            {
                // The 0.15 s gap is longer than GunHitTint's 0.06 + 0.06 s round trip, so each
                // flash captures the restored colour rather than a colour from the middle of a
                // flash.
                if (tintOnHit && (Time.time - _lastTint) > 0.15f)
                {
                    _lastTint = Time.time;
                    GunHitTint();
                }
            }
            else
            {
                // Cleared first so CanBeShot turns false during the death fade.
                canBeTargeted = false;

                if ((healthBar.health <= 0) && (!GameManager.instance.stage.IsSpecialEvent()))
                {
                    // No coins drop in special-event stages. When the player's vehicle navigates
                    // on terrain, coins are also skipped if the terrain height at the death
                    // point's x is above its y, meaning the point is underground.
                    bool goodToSpawnMoney = true;
                    if (_player.vehicle.navigation == MamboVehicle.Navigation.Terrain)
                    {
                        var terrain = Terrain2D.GetTerrain2D();
                        float value = terrain.GetHeight(tintCameraPosition.x);
                        if (value > tintCameraPosition.y) goodToSpawnMoney = false;
                    }

                    if (goodToSpawnMoney)
                    {
                        EntityManager.instance.InstantiateMoney(data.coins, tintCameraPosition);
                    }
                }
                switch (destroyExplosionType)
                {
                    case DestroyExplosionType.Custom:
                        {
                            // One instance per listed transform, all placed at the death point; an
                            // empty list spawns nothing.
                            for (int i = 0; i < customDestroyExplosions.Count; i++)
                            {
                                Instantiate(customDestroyExplosions[i], tintCameraPosition, Quaternion.identity);
                            }
                        }
                        break;
                    case DestroyExplosionType.None:
                        break;
                    case DestroyExplosionType.Blood:
                        Instantiate(SfxManager.instance.compositeBloodExplosion, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.AirSmall:
                        Instantiate(SfxManager.instance.compositeAirExplosionSmall, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.AirBig:
                        Instantiate(SfxManager.instance.compositeAirExplosionBig, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.AirHuge:
                        Instantiate(SfxManager.instance.compositeAirExplosionHuge, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.AirMetal:
                        Instantiate(SfxManager.instance.compositeAirMetalExplosionBig, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.AirWood:
                        Instantiate(SfxManager.instance.compositeAirWoodExplosionSmall, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.TerrainSmall:
                        Instantiate(SfxManager.instance.compositeTerrainExplosionSmall, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.TerrainMetalSmall:
                        Instantiate(SfxManager.instance.compositeTerrainMetalExplosionSmall, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.TerrainBig:
                        Instantiate(SfxManager.instance.compositeTerrainExplosionBig, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.TerrainMetalBig:
                        Instantiate(SfxManager.instance.compositeTerrainMetalExplosionBig, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.WaterSmall:
                        Instantiate(SfxManager.instance.compositeWaterExplosionSmall, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.WaterBig:
                        Instantiate(SfxManager.instance.compositeWaterExplosionBig, tintCameraPosition, Quaternion.identity);
                        break;
                    case DestroyExplosionType.Boss:
                        {
                            // Only colliders on this GameObject are merged, not those on its
                            // children; with none, no boss explosions play.
                            var colliders = GetComponents<Collider2D>();
                            if (colliders != null && colliders.Length > 0)
                            {
                                var bounds = colliders[0].bounds;
                                for (int i = 1; i < colliders.Length; i++)
                                {
                                    var other = colliders[i].bounds;
                                    bounds.Encapsulate(other);
                                }
                                // The delayed explosions live on a new unparented object, so
                                // destroying the enemy afterwards does not remove them. The four
                                // blasts land at random points inside the merged bounds and start
                                // 0, 0.4, 0.8 and 1.2 s later.
                                var sfxGo = new GameObject("sfxDelay");
                                var sfx = sfxGo.AddComponent<SfxDelayed>();

                                for (int i = 0; i < 4; i++)
                                {
                                    Vector2 random = new Vector2(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y, bounds.max.y));
                                    sfx.AddSfx(new SfxDelayed.SfxDelay(SfxManager.instance.compositeAirMetalExplosionBig, random, i * 0.4f));
                                }
                            }
                        }
                        break;
                }

                if (data.countAsKill)
                {
                    // The record carries the enemy type, the player's current vehicle type and
                    // whether the killing gun was the grenade gun.
                    GameManager.instance.AddKill(new EnemyKill(data.type, Mambo.GetPlayer().vehicle.data.type, gun.isGrenadeGun), transform.position);
                }

                // Set before the hook and the fade so that OnDestroy sees a kill and records no
                // mercy.
                _killed = true;

                OnDestroyByHits();
                StartCoroutine("GunHitTintAndDestroy");
            }
        }
    }

    /// <summary>
    /// Hook for subclasses, called once at the moment of death, before the fade coroutine starts.
    /// </summary>
    protected virtual void OnDestroyByHits() { }

    /// <summary>
    /// Flashes each child renderer to orange-red, keeping its alpha, and then back, over 0.12 s in
    /// total. Sprite renderers are taken from active children only, while mesh renderers include
    /// inactive ones. Reading material on a MeshRenderer gives that renderer its own material
    /// instance.
    /// </summary>
    public void GunHitTint()
    {
        Color tintColor = new Color(1.0f, 0.25f, 0f, 1f);
        var tintOwnTransform = (overrideParentTint != null) ? overrideParentTint : transform;

        foreach (var spriteRenderer in tintOwnTransform.GetComponentsInChildren<SpriteRenderer>())
        {
            Color color1 = new Color(tintColor.r, tintColor.g, tintColor.b, spriteRenderer.color.a);
            Color color2 = spriteRenderer.color;
            DOTween.Sequence()
                .Append(spriteRenderer.DOColor(color1, 0.06f))
                .Append(spriteRenderer.DOColor(color2, 0.06f));
        }

        foreach (var meshRenderer in tintOwnTransform.GetComponentsInChildren<MeshRenderer>(true))
        {
            Color color1 = new Color(tintColor.r, tintColor.g, tintColor.b, meshRenderer.material.color.a);
            Color color2 = meshRenderer.material.color;
            DOTween.Sequence()
                .Append(meshRenderer.material.DOColor(color1, 0.06f))
                .Append(meshRenderer.material.DOColor(color2, 0.06f));
        }
    }

    /// <summary>
    /// Disabling every child MonoBehaviour, this one included, stops their updates but not this
    /// coroutine, because Unity keeps a coroutine running on a disabled component until its
    /// GameObject is deactivated or destroyed.
    /// </summary>
    IEnumerator GunHitTintAndDestroy()
    {
        var monoBehaviours = GetComponentsInChildren<MonoBehaviour>();
        for (int i = 0; i < monoBehaviours.Length; i++)
        {
            if (monoBehaviours[i] != null) monoBehaviours[i].enabled = false;
        }
        var shadows = GetComponentsInChildren<TerrainShadowMesh>();
        for (int i = 0; i < shadows.Length; i++)
        {
            shadows[i].meshRenderer.enabled = false;
        }
        if (healthBar)
        {
            healthBar.enabled = false;
        }
        // Kinematic bodies are no longer moved by physics, so the wreck stays where it died during
        // the fade.
        var rigidBodys = GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < rigidBodys.Length; i++)
        {
            rigidBodys[i].isKinematic = true;
        }

        Color tintColor = new Color(1.0f, 0.25f, 0f, 1f);
        Color color1 = new Color(tintColor.r, tintColor.g, tintColor.b, 1f);
        Color color2 = new Color(tintColor.r, tintColor.g, tintColor.b, 0f);

        // Only enabled sprites switch to the destroyed material, snap to opaque orange-red and
        // fade to transparent over 0.2 s. That matches the wait below, so the object is destroyed
        // just as the fade ends.
        foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            if (spriteRenderer.enabled)
            {
                spriteRenderer.material = SfxManager.instance.materialEnemyDestroyed;

                spriteRenderer.color = color1;
                spriteRenderer.DOColor(color2, 0.2f);
            }
        }

        yield return new WaitForSeconds(0.2f);

        if (destroyRoot)
        {
            Destroy(transform.root.gameObject); //dead
        }
        else
        {
            Destroy(gameObject); //dead
        }
    }

    // Debug
    void OnDrawGizmos()
    {
        // Editor markers: a white circle of radius 0.2 at the target point and, when a bar is
        // auto-created, a 1 by 0.1 box at the health bar offset.
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position + (Vector3)targetOffset, 0.2f);

        if (autoCreateHealthBar)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(transform.position + (Vector3)autoHealthBarOffset, new Vector3(1f, 0.1f, 0f));
            Gizmos.color = Color.black;
            Gizmos.DrawWireCube(transform.position + (Vector3)autoHealthBarOffset, new Vector3(1f, 0.1f, 0f));
        }
    }
}
