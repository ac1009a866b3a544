/*
 * Motorbike vehicle. While it is enabled, the player's rigidbody may rotate and uses a gravity
 * scale of 2; the previous values are saved in OnEnable and restored in OnDisable. Each Update
 * copies the terrain collider's floor contact into onFloor, limits the tilt to ±30 degrees and
 * raises the engine pitch as the player moves right. Hits lower the health bar, and Die delegates
 * to the out-of-energy death.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MamboVehicleMotorbike : MamboVehicle {

    [Header("Vehicle motorbike")]
    public HealthBar healthBar;
    public float acceleration;
    public float decceleration;
    public float jumpVelocityY;
    public ConstantForce2D frontWheelConstantForce;
    public Animator animator;
    public MamboTrunkAnimator trunkAnimator;
    /// <summary>
    /// A copy of terrainCollider.onFloor taken each Update, so onFloor gives the value as of this
    /// component's last Update.
    /// </summary>
    bool _onFloor;

    [Header("Physics")]
    public Collider2D gunCollider;
    public Rigidbody2D frontWheelRigidBody;
    public MamboTerrainCollider terrainCollider;

    [Header("Audio")]
    public AudioSource audioSourceEngine;
    public AudioClip audioClipJump;
    public List<AudioClip> audioClipsHit = new List<AudioClip>();

    bool _rigidBodyFreezeRotation;
    float _rigidBodyGravity;

    public bool onFloor {
        get {
            return _onFloor;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Rotation and gravity settings are saved before being changed so OnDisable can restore
        // them.
        _rigidBodyFreezeRotation = player.rigidBody.freezeRotation;
        _rigidBodyGravity = player.rigidBody.gravityScale;
        player.rigidBody.freezeRotation = false;
        player.rigidBody.gravityScale = 2f;
    }

    protected override void OnDisable() {
        base.OnDisable();
        player.rigidBody.freezeRotation = _rigidBodyFreezeRotation;
        player.rigidBody.gravityScale = _rigidBodyGravity;
    }

    protected override void Update() {
        base.Update();

        _onFloor = terrainCollider.onFloor;

        player.rigidBody.rotation = Mathf.Clamp(player.rigidBody.rotation, -30, 30);


        // Pitch goes from 1 at minPositionX to 2 at 75% of maxPositionX and is clamped beyond
        // that. For example, with a min of 0 and a max of 10, x = 5 gives about 1.67.
        float playerPositionFactor = Mathf.InverseLerp(player.minPositionX, player.maxPositionX * 0.75f, player.transform.position.x);
        float audioPitch = Mathf.Lerp(1f, 2f, playerPositionFactor);
        audioSourceEngine.pitch = audioPitch;
    }

    #region implemented abstract members of MamboVehicle
    public override HealthBar GetHealthBar () {
        return healthBar;
    }
    #endregion

    #region implemented abstract members of MamboVehicle
    /// <summary>
    /// Returns the player body's magazine and grenade slot, so ammo and grenades carry over from
    /// the on-foot state.
    /// </summary>
    public override Magazine GetMagazine () {
        return player.body.magazine;
    }
    #endregion

    #region implemented abstract members of Mambo
    public override GrenadeSlot GetGrenadeSlot () {
        return player.body.grenadeSlot;
    }
    #endregion

    #region implemented abstract members of Mambo
    public override void DidHit (Gun gun) {
        AudioManager.PlayOneShotRandom(audioClipsHit);
        // Health is only lowered here; this method makes no death check.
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
