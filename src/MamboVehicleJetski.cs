/*
 * Water jetski vehicle. While it is enabled, the player's rigidbody may rotate and uses a gravity
 * scale of 2; the previous values are saved in OnEnable and restored in OnDisable. Each Update
 * limits the tilt, sets the engine pitch from the player's x position, switches the splatter
 * spawner on only while the water collider reports contact, and keeps the player above y = 0.01.
 * Hits lower the health bar, and Die delegates to the out-of-energy death.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MamboVehicleJetski : MamboVehicle {

    [Header("Vehicle jetski")]
    public HealthBar healthBar;
    public float acceleration;
    public float decceleration;
    public float jumpVelocityY;
    public Animator animator;
    public MamboTrunkAnimator trunkAnimator;
    public PrefabLoopSpawner splatterSpawner;

    [Header("Physics")]
    public Collider2D gunCollider;
    public Collider2D frontCollider;
    public Collider2D rearCollider;
    public MamboWaterCollider waterCollider;

    [Header("Audio")]
    public AudioSource audioSourceEngine;
    public AudioClip audioClipJump;
    public List<AudioClip> audioClipsHit = new List<AudioClip>();

    /// <summary>
    /// These hold the rigidbody settings from before the jetski took over. They are only valid
    /// after OnEnable has run.
    /// </summary>
    bool _rigidBodyFreezeRotation;
    float _rigidBodyGravity;

    public bool onWater {
        get {
            return waterCollider.onWater;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        _rigidBodyFreezeRotation = player.rigidBody.freezeRotation;
        _rigidBodyGravity = player.rigidBody.gravityScale;
        player.rigidBody.freezeRotation = false;
        player.rigidBody.gravityScale = 2f;
    }

    protected override void OnDisable() {
        base.OnDisable();
        player.rigidBody.freezeRotation = _rigidBodyFreezeRotation;
        player.rigidBody.gravityScale = _rigidBodyGravity;
        // Besides restoring the saved settings, this also forces a dynamic body, re-allows
        // acquiring shooting targets and pauses the trunk animator.
        player.rigidBody.bodyType = RigidbodyType2D.Dynamic;
        player.canAdquireShootingTargets = true;
        trunkAnimator.PauseAnimator();
    }

    protected override void Update() {
        base.Update();

        // The tilt is limited to between -30 and 30 degrees each frame.
        player.rigidBody.rotation = Mathf.Clamp(player.rigidBody.rotation, -30, 30);

        // Pitch goes from 1 at minPositionX to 2 at 75% of maxPositionX and is clamped beyond
        // that. With a min of 0 and a max of 10, x = 3.75 gives a pitch of 1.5, and any x of 7.5
        // or more gives 2.
        float playerPositionFactor = Mathf.InverseLerp(player.minPositionX, player.maxPositionX * 0.75f, player.transform.position.x);
        float audioPitch = Mathf.Lerp(1f, 2f, playerPositionFactor);
        audioSourceEngine.pitch = audioPitch;
        splatterSpawner.gameObject.SetActive(waterCollider.onWater);
        // The spawn interval shrinks from 0.2 s at minimum speed to 0.05 s at maximum speed, so
        // faster travel makes denser splatter.
        splatterSpawner.loopTime = Mathf.Lerp(0.2f, 0.05f, Mathf.InverseLerp(autoMovementMinVelocityX, autoMovementMaxVelocityX, autoMovementVelocityX));

        Vector3 pos = player.transform.position;
        // The player is never allowed to go below y = 0.01.
        pos.y = Mathf.Max(pos.y, 0.01f);
        player.transform.position = pos;
    }

    #region implemented abstract members of MamboVehicle
    public override HealthBar GetHealthBar () {
        return healthBar;
    }
    #endregion

    #region implemented abstract members of MamboVehicle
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
