using UnityEngine;

/// <summary>
/// Helicopter: flies in, slides sideways until the player is inside its fire cone, warns with its
/// laser and fires a burst along it, and leaves once its flying time is over. Its state behaviours
/// (EnemyHelicopterGoIn, Aim, Warning, Fire and GoOut) drive it through these fields.
/// </summary>
public class EnemyHelicopter : Enemy
{
    /// <summary>
    /// The laser's resting colour; the warning pulses its alpha between 1 and this one's.
    /// </summary>
    public static Color laserColor = new Color(1f, 1f, 1f, 0.5f);

    [Header("Helicopter")]
    [RangeFloat]
    public RangeFloat acceleration;
    [RangeFloat]
    public RangeFloat maxVelocity;
    [RangeFloat]
    public RangeFloat fireLockTime;
    [RangeFloat]
    public RangeFloat flyingTime;
    public float fireConeAngle;
    public float fireWarningTime;
    public float flyingHeightFromTerrain;
    public float screenMargin;
    public bool lockAimToFire = true;

    public Transform laserRoot;
    public SpriteRenderer laserRenderer;
    public Transform burstLoop;
    public Transform secondBurstLoop;
    public AudioSource loopAudioSource;
    public AudioClip warningAudioClip;
    public EnemyWeaponSource weaponSource;
    public RotateToTarget rotateToTarget;

    /// <summary>
    /// Horizontal speed, set by the states.
    /// </summary>
    [HideInInspector]
    public float velocity;

    /// <summary>
    /// Seconds since the helicopter appeared; it leaves once this reaches flyingTime.
    /// </summary>
    [HideInInspector]
    public float elapsedFlyingTime;

    void Update()
    {
        elapsedFlyingTime += Time.deltaTime;
    }
}
