/*
 * Running on foot. Awake derives health and the speed range from the equipped stats, and Start
 * derives the parallax speed from them. Jumps set the vertical velocity and the auto-movement
 * speed, then Update flips the player through a full turn while airborne. Update also syncs the
 * body jog, running dust, step sounds and legs speed with the x position while the run animation
 * plays on the floor. Game events and deaths are forwarded as animator triggers.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MamboVehicleOnFoot : MamboVehicle
{
    [Header("Vehicle On Foot")]
    public HealthBar healthBar;
    public float acceleration;
    public float decceleration;
    public float jumpVelocityY;
    public bool verticalJumpOnly;
    public bool canDoubleJump;
    public Animator animator;
    public MamboTrunkAnimator trunkAnimator;
    public SpriteRenderer parachute;
    public SpriteRenderer runningDust1;
    public SpriteRenderer runningDust2;

    public bool rotateOnJump;
    public bool rotateJumpCW;
    /// <summary>
    /// A copy of terrainCollider.onFloor taken at the start of each Update.
    /// </summary>
    bool _onFloor;

    /// <summary>
    /// An endless looping tween. It is created once in Awake and then only played, paused or
    /// restarted.
    /// </summary>
    DG.Tweening.Sequence _bodyJogSequence;

    [Header("Physics")]
    public Collider2D gunCollider;
    public MamboTerrainCollider terrainCollider;

    [Header("Audio")]
    public AudioSource audioSourceSteps;
    public AudioClip audioClipLanding;
    public AudioClip audioClipFastFall;
    public AudioClip audioClipDyingImpact;
    public List<AudioClip> audioClipsJump = new List<AudioClip>();
    public List<AudioClip> audioClipsRoll = new List<AudioClip>();
    public List<AudioClip> audioClipsHit = new List<AudioClip>();

    public bool canRun = true;

    public bool canJump = true;

    public bool canRoll = true;

    public bool onFloor {
        get {
            return _onFloor;
        }
    }

    /// <summary>
    /// Starts very large so the landing reset in Update can happen before any jump.
    /// </summary>
    float _elapsedJump = 99999f;

    protected override void Awake() {
        base.Awake();
        healthBar.maxHealth = player.body.equippedStats.health.value;
        // Speed range from the equipped stat. For example, a speed of 30 gives a max of 9.9 and a
        // min of -6.435.
        autoMovementMaxVelocityX = player.body.equippedStats.speed.value * 0.33f;
        autoMovementMinVelocityX = -autoMovementMaxVelocityX * 0.65f;
        canDoubleJump = player.body.IsSkillEquipped(SkillData.Type.DoubleJump);

        // The body makes a 0.03-unit hop every 0.2 s, looping forever.
        _bodyJogSequence = player.body.transform.DOLocalJump(new Vector3(0f, 0f, 0f), 0.03f, 1, 0.2f).SetLoops(-1);
        animator.SetTrigger("firstTime");
    }

    protected override void Start() {
        base.Start();
        PlayerItemData.PlayerItemStatValue minBodySpeed = PlayerStats.instance.GetMinEquippedPossibleStatValue(StatData.Type.Speed);
        PlayerItemData.PlayerItemStatValue maxBodySpeed = PlayerStats.instance.GetMaxEquippedPossibleStatValue(StatData.Type.Speed);
        // Parallax speed runs from 10 at the weakest possible equipped speed to 14 at the
        // strongest. A speed halfway between those gives 12.
        float speedLerp = Mathf.InverseLerp(minBodySpeed.value, maxBodySpeed.value, player.body.equippedStats.speed.value);
        autoParallaxSpeed = Mathf.Lerp(10f, 14f, speedLerp);
    }

    protected override void OnEnable() {
        base.OnEnable();
        EventManager.instance.onGameStart.AddListener(OnGameStart);
        EventManager.instance.onTutorialStart.AddListener(OnTutorialStart);
        EventManager.instance.onVehicleChangedEvent.AddListener(OnVehicleChanged);
        EventManager.instance.onSecondChanceRefused.AddListener(OnSecondChanceRefused);
        EventManager.instance.onSecondChanceAccepted.AddListener(OnSecondChanceAccepted);

        // The magazine is refilled each time this vehicle is enabled.
        Magazine magazine = GetMagazine();
        magazine.numBullets = magazine.maxBullets;

        if (!_bodyJogSequence.IsPlaying()) {
            _bodyJogSequence.Restart();
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        EventManager.instance.onGameStart.RemoveListener(OnGameStart);
        EventManager.instance.onTutorialStart.RemoveListener(OnTutorialStart);
        EventManager.instance.onVehicleChangedEvent.RemoveListener(OnVehicleChanged);
        EventManager.instance.onSecondChanceRefused.RemoveListener(OnSecondChanceRefused);
        EventManager.instance.onSecondChanceAccepted.RemoveListener(OnSecondChanceAccepted);

        if (_bodyJogSequence.IsPlaying()) {
            _bodyJogSequence.Pause();
        }
    }

    void Jump(Vector2 velocity) {
        player.jumps++;
        // The rigidbody's horizontal velocity is zeroed because forward motion comes from
        // autoMovementVelocityX.
        player.rigidBody.velocity = new Vector2(0f, velocity.y);
        autoMovementVelocityX = velocity.x;

        rotateOnJump = true;
        // A jump with zero or positive x turns clockwise, and a backward jump turns
        // counter-clockwise.
        rotateJumpCW = velocity.x >= 0f;

        AudioManager.PlayOneShotRandom(audioClipsJump);
        Transform sfxJump = Instantiate(SfxManager.instance.sfxJump);
        sfxJump.position = transform.position;
        player.TryBulletTime();
        _elapsedJump = 0f;

        // Clamping of the auto-movement speed is turned off until Update detects a landing.
        // JumpBackwards can set a speed below autoMovementMinVelocityX: with a max of 10 the min
        // is -6.5, so the backward jump gives -9.75.
        clampAutoMovementX = false;

        EventManager.instance.onVehicleJump.Invoke();
    }

    public void JumpUp() {
        // The forward speed is kept, but raised to at least 30% of the maximum.
        Vector2 velocity = new Vector2(Mathf.Max(autoMovementVelocityX, autoMovementMaxVelocityX * 0.3f), jumpVelocityY);
        Jump(velocity);
    }

    public void JumpForward() {
        // Forward and backward jumps use 75% of the jump velocity.
        Vector2 velocity = new Vector2(autoMovementMaxVelocityX, jumpVelocityY * 0.75f);
        Jump(velocity);
    }

    public void JumpBackwards() {
        Vector2 velocity = new Vector2(autoMovementMinVelocityX * 1.5f, jumpVelocityY * 0.75f);
        Jump(velocity);
    }

    protected override void Update() {
        base.Update();
        _elapsedJump += Time.deltaTime;

        _onFloor = terrainCollider.onFloor;

        // The 0.25 s wait stops the frames right after take-off, while still on the floor, from
        // cancelling the jump rotation and clamping.
        if (_onFloor && _elapsedJump > 0.25f) {
            player.transform.rotation = Quaternion.identity;
            rotateOnJump = false;
            clampAutoMovementX = true;
        }

        if (rotateOnJump) {
            float rotateAngle = 0f;
            float currentAngle = player.transform.rotation.eulerAngles.z % 360f;
            if (currentAngle < 0f) {
                currentAngle = 360f - currentAngle;
            }
            // The target angle is driven by vertical velocity, giving one full turn per jump.
            // Clockwise with jumpVelocityY J: at vy = J the target is 0, at vy = J/2 it is -90
            // (stored as 270), at vy = 0 it is 180, at vy = -J/2 it is 90, and at vy = -J it is 0
            // again.
            float rotateDir = rotateJumpCW ? 1f : -1f;
            if (player.rigidBody.velocity.y >= 0f) {
                rotateAngle = -rotateDir * (jumpVelocityY - Mathf.Clamp(player.rigidBody.velocity.y, 0f, jumpVelocityY)) * (180f / jumpVelocityY);
            } else {
                rotateAngle = -180f + rotateDir * (Mathf.Clamp(player.rigidBody.velocity.y, -jumpVelocityY, 0f) * (180f / jumpVelocityY));
            }
            rotateAngle %= 360f;
            if (rotateAngle < 0f) {
                rotateAngle = 360f + rotateAngle;
            }

            float newAngle;
            // The angle moves toward the target at up to 1200 degrees per second, always in the
            // jump's turning direction. When the target lies across the 0/360 wrap, the aim is
            // target - 360 (clockwise) or target + 360 (counter-clockwise). For example, from 300
            // toward 270 with dt = 0.02, the clockwise step gives max(270, 276) = 276.
            float angularVelocity = 800f * 1.5f;
            // Within 0.5 degrees of the target the angle is held, which stops jitter.
            if (Mathf.Abs(rotateAngle - currentAngle) > 0.5f) {
                if (rotateJumpCW) {
                    if (currentAngle > rotateAngle) {
                        newAngle = Mathf.Max(rotateAngle, currentAngle - Time.deltaTime * angularVelocity);
                    } else {
                        newAngle = Mathf.Max(rotateAngle - 360, currentAngle - Time.deltaTime * angularVelocity);
                    }
                } else {
                    if (currentAngle < rotateAngle) {
                        newAngle = Mathf.Min(rotateAngle, currentAngle + Time.deltaTime * angularVelocity);
                    } else {
                        newAngle = Mathf.Min(rotateAngle + 360, currentAngle + Time.deltaTime * angularVelocity);
                    }
                }
            } else {
                newAngle = currentAngle;
            }
            player.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, newAngle));
        }

        bool legsPlaying = player.body.animationHelper.IsAnimationLegsRunPlaying();

        if (legsPlaying && terrainCollider.onFloor) {
            if (!_bodyJogSequence.IsPlaying()) {
                _bodyJogSequence.Play();
            }
            // The multiplier grows with x, using twice the camera's orthographic width value as
            // the scale: x = 0 gives 0.75, and x equal to that scale gives 1.5. It drives the jog
            // tween speed, the legs animation speed and the step pitch.
            float speedMultiplier = 0.75f + transform.position.x / (Camera.main.GetOrtographicSizeWidth() * 2f) * 0.75f;
            _bodyJogSequence.timeScale = speedMultiplier;
            player.body.animationHelper.SetLegsAnimationSpeed(
                player.body.animationHelper.GetGlobalAnimationSpeed() * speedMultiplier);

            runningDust1.enabled = true;
            runningDust2.enabled = true;
            // Dust opacity runs from 0.4 at x = 0 up to a full 1.0 once x reaches 60% of that same
            // scale.
            float dustAlpha = 0.4f + Mathf.Min(0.6f, (transform.position.x / (Camera.main.GetOrtographicSizeWidth() * 2f)));
            Color dustColor = runningDust1.color;
            dustColor.a = dustAlpha;
            runningDust1.color = dustColor;
            runningDust2.color = dustColor;

            if (!audioSourceSteps.isPlaying) {
                audioSourceSteps.Play();
            }
            audioSourceSteps.pitch = speedMultiplier;
            // Step volume follows the time scale and is full at 1/3 or above. For example, a time
            // scale of 0.2 gives 0.6, which quietens the steps during bullet time.
            audioSourceSteps.volume = Mathf.Clamp01(Time.timeScale * 3f);

        } else {
            _bodyJogSequence.Pause();

            runningDust1.enabled = false;
            runningDust2.enabled = false;
            // Away from the floor, the legs animation speed goes back to the global speed.
            player.body.animationHelper.SetLegsAnimationSpeed(player.body.animationHelper.GetGlobalAnimationSpeed());

            audioSourceSteps.Stop();
        }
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
        healthBar.health -= gun.firePower;
        AudioManager.PlayOneShotRandom(audioClipsHit);

        // Health is checked after the damage is applied, so a hit that lands exactly on 0 also
        // kills. The kill branch shows a big shake and no hit tint or bullet time.
        if (healthBar.health <= 0) {
            healthBar.gameObject.SetActive(false);
            GameCamera.instance.BigShake();
            OutOfHealth();
        } else {
            player.HitTint();
            GameManager.instance.EnableBulletTime(0.1f, false);
            GameCamera.instance.SmallShake();
            player.hitEffect.ShowAndFade();
        }
    }
    #endregion

    #region implemented abstract members of MamboVehicle
    protected override void Die () {
        // Death here only fires the animator trigger; the rest of the death sequence is left to
        // the animator states.
        animator.SetTrigger("preDie");
    }
    #endregion

    void OnGameStart() {
        animator.SetTrigger("parachute");
    }

    void OnTutorialStart() {
        animator.SetTrigger("parachute");
    }

    void OnVehicleChanged(bool showEntry) {
        animator.SetTrigger("vehicleChange");
    }

    void OnSecondChanceRefused() {
        animator.SetTrigger("die");
    }

    void OnSecondChanceAccepted() {
        animator.SetTrigger("reborn");
    }
}
