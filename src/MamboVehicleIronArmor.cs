/*
 * Armoured flying vehicle that hides the player's body and pins the player's rigidbody while it is
 * active. Update grows or shrinks the thruster while the screen is touched and spawns water
 * splatter near the water line. The grenade button starts a half-second laser charge that spends a
 * grenade and spawns the grenade slot's gun when it finishes. Hits lower the health bar directly,
 * and Die delegates to the out-of-energy death.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MamboVehicleIronArmor : MamboVehicle {

    [Header("Vehicle Iron Armor")]
    public HealthBar healthBar;
    public Magazine magazine;
    public GrenadeSlot grenadeSlot;
    public Gun gunPrefab;
    public Transform sfxBurstPrefab;
    public Transform laserBeamCharge;
    public AudioClip audioClipLaserBeamCharge;
    public float acceleration;
    public float decceleration;
    public Sprite[] aimingSprites;
    public Sprite[] flyUpSprites;
    public Sprite[] flyDownSprites;
    public Sprite idleSprite;
    public SpriteRenderer bodySpriteRenderer;
    public Transform thruster;
    /// <summary>
    /// Time since the last water splatter was spawned. It is reset only when a splatter actually
    /// spawns.
    /// </summary>
    private float _elapsedSplatter;

    public AudioClip audioClipChangeHeight;
    public AudioClip audioClipOnGunFire;
    public List<AudioClip> audioClipOnHit;
    public Transform sfxSplatterPrefab;

    public float gunRotationSpeed = 600f;
    public float fireRate = 0.1f;
    public float fireAngleDispersion = 5f;
    public Vector2[] gunOffsets;

    protected override void Start() {
        // Replaces the array with a fixed 16-entry table each time Start runs, so any values set
        // in the inspector are discarded.
        gunOffsets = new Vector2[16];
        gunOffsets[0] = new Vector2(0.936f, -0.181f);
        gunOffsets[1] = new Vector2(0.779f, -0.434f);
        gunOffsets[2] = new Vector2(0.672f, -0.631f);
        gunOffsets[3] = new Vector2(0.304f, -0.721f);
        gunOffsets[4] = new Vector2(0.079f, -0.729f);
        gunOffsets[5] = new Vector2(-0.151f, -0.673f);
        gunOffsets[6] = new Vector2(-0.41f, -0.62f);
        gunOffsets[7] = new Vector2(-0.57f, -0.418f);
        gunOffsets[8] = new Vector2(-0.68f, -0.112f);
        gunOffsets[9] = new Vector2(-0.587f, 0.30f);
        gunOffsets[10] = new Vector2(-0.379f, 0.394f);
        gunOffsets[11] = new Vector2(-0.098f, 0.515f);
        gunOffsets[12] = new Vector2(0.104f, 0.515f);
        gunOffsets[13] = new Vector2(0.292f, 0.495f);
        gunOffsets[14] = new Vector2(0.522f, 0.339f);
        gunOffsets[15] = new Vector2(0.789f, 0.242f);
    }
    
    protected override void OnEnable() {
        base.OnEnable();
        // The player's rigidbody is made kinematic with zero velocity, so physics no longer moves
        // the player while the armour is active. OnDisable turns kinematic off and shows the body
        // again, but does not restore any velocity.
        player.body.gameObject.SetActive(false);
        player.rigidBody.isKinematic = true;
        player.rigidBody.velocity = Vector2.zero;
        EventManager.instance.onGrenadeButtonClick.AddListener(FireLaserBeam);
        // The grenade stock is refilled each time the vehicle is enabled.
        grenadeSlot.numGrenades = grenadeSlot.maxGrenades;
    }

    protected override void OnDisable() {
        base.OnDisable();
        player.rigidBody.isKinematic = false;
        player.body.gameObject.SetActive(true);
        EventManager.instance.onGrenadeButtonClick.RemoveListener(FireLaserBeam);
    }

    protected override void Update() {
        base.Update();
        float thrusterScale = thruster.transform.localScale.x;
        if (ScreenTouchManager.instance.IsTouchingScreen()) {
            // The scale moves 2 units per second toward 3 while the screen is touched and toward 1
            // otherwise. For example, touching for 0.5 s from scale 1 gives 2.
            thrusterScale += Time.deltaTime * 2f;
        } else {
            thrusterScale -= Time.deltaTime * 2f;
        }
        thrusterScale = Mathf.Clamp(thrusterScale, 1f, 3f);
        thruster.transform.localScale = Vector3.one * thrusterScale;

        float waterHeight = Water2D.GetWater2D().waterHeight;

        _elapsedSplatter += Time.deltaTime;
        // A splatter spawns at most every 0.1 s, and only while the vehicle is not moving
        // backwards and the player is within 2 units vertically of the water height.
        if (_elapsedSplatter > 0.1f) {
            if (velocity.x >= 0) {
                if (Mathf.Abs(player.transform.position.y - waterHeight) < 2f) {
                    _elapsedSplatter = 0f;
                    Transform sfxSplatter = Instantiate(sfxSplatterPrefab);
                    float xPosition = player.transform.position.x - 1f;
                    sfxSplatter.position = new Vector3(xPosition, waterHeight - 0.25f, 0f);
                    // Splatter size follows the thruster scale times a random 0.4–0.6, so a full
                    // thruster (3) gives 1.2–1.8 times the prefab scale.
                    sfxSplatter.localScale *= thrusterScale * Random.Range(0.4f, 0.6f);
                }
            }
        }
    }

    public void FireLaserBeam() {
        // The charge object being active acts as the lock, so presses during a charge are ignored.
        // The grenade is only spent when the charge finishes.
        if (grenadeSlot.numGrenades > 0) {
            if (!laserBeamCharge.gameObject.activeSelf) {
                laserBeamCharge.gameObject.SetActive(true);
                // Any leftover tween on the charge is killed before the scale is reset, so two
                // tweens never fight over it.
                laserBeamCharge.DOKill();
                laserBeamCharge.localScale = Vector3.one * 30f;
                // The charge shrinks from 30x scale to zero over 0.5 s, and then
                // LaserBeamChargeDidFinish fires.
                laserBeamCharge.DOScale(Vector3.zero, 0.5f).OnComplete(LaserBeamChargeDidFinish);
                AudioManager.instance.gameSource.PlayOneShot(audioClipLaserBeamCharge);
            }
        }
    }       

    void LaserBeamChargeDidFinish() {
        grenadeSlot.numGrenades--;
        laserBeamCharge.gameObject.SetActive(false);
        Gun gun = Instantiate(grenadeSlot.data.gun);
        gun.transform.position = laserBeamCharge.position;
        // Fire power is the grenade power scaled by the stage's enemy-health multiplier as a
        // percentage and then rounded. For example, a power of 200 and a multiplier of 150 give
        // 300.
        gun.firePower = Mathf.RoundToInt(grenadeSlot.data.GetCurrentStats().grenadePower.value * GameManager.instance.stage.GetEnemyHealthMultiplier(PlayerStats.instance.GetEquippedDPS()) / 100f);
        AudioManager.instance.gameSource.PlayOneShot(grenadeSlot.data.audioClipOnFire);
    }

    #region implemented abstract members of MamboVehicle
    public override HealthBar GetHealthBar () {
        return healthBar;
    }
    #endregion

    #region implemented abstract members of MamboVehicle
    public override Magazine GetMagazine () {
        // Returns the player body's magazine, not the magazine field set on this component.
        return player.body.magazine;
    }
    #endregion

    #region implemented abstract members of Mambo
    public override GrenadeSlot GetGrenadeSlot () {
        return grenadeSlot;
    }
    #endregion

    #region implemented abstract members of Mambo
    public override void DidHit (Gun gun) {
        AudioManager.PlayOneShotRandom(audioClipOnHit);
        // No death check is made here; health is only lowered and hit feedback is shown.
        healthBar.health -= gun.firePower;
        player.HitTint();
        GameManager.instance.EnableBulletTime(0.1f, false);
        GameCamera.instance.SmallShake();
    }
    #endregion

    #region implemented abstract members of MamboVehicle
    protected override void Die () {
        DieByOutOfEnergy();
    }
    #endregion
}
