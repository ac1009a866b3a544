/*
 * Drives a convoy vehicle that serves as a player extension. After the game starts, it drives in
 * from off screen, creates a five-point HUD health bar and then wanders between seeded random
 * positions. GunHit lowers that health, spawns damage effects and runs alarm lights and sounds; at
 * zero it explodes, raises the convoy-exploded event and destroys itself. On victory it stops
 * wandering, gets an upward kick, and silences its engine and wheels.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Convoy : PlayerExtension
{
    [Header("Convoy")]
    public DamageEffectSpawner effectSpawner;

    public Gun onDestroyGunPrefab;
    public List<Transform> onDestroyEffectPrefabs = new List<Transform>();

    public Vector2 breakForceOffset = Vector2.zero;

    public List<ConvoyWheel> wheels = new List<ConvoyWheel>();

    public SpriteRenderer lightGlow;
    public SpriteRenderer lightAlarm;

    public AudioSource audioSourceHit;
    public AudioSource audioSourceCritical;
    public AudioSource audioSourceEngine;

    /// <summary>
    /// Created in EntryCoroutine half a second after the game starts, so it is null until then.
    /// </summary>
    private HealthBar _healthBar;
    private System.Random _randomGen;
    /// <summary>
    /// Handle that lets OnGameVictory stop the wander loop.
    /// </summary>
    private Coroutine _moveCoroutine;
    /// <summary>
    /// Only the ordinary hit alarm is tracked here; the critical alarm coroutine is started without
    /// a handle and is never stopped by this class.
    /// </summary>
    private Coroutine _alarmHitCoroutine;

    public HealthBar healthBar { get { return _healthBar; } }

    private void Start()
    {
        // Seeded from the stage, so a given stage produces the same sequence of wander targets.
        _randomGen = new System.Random(GameManager.instance.stage.GetRandomSeed());

        // Spawn convoy outside of screen bounds
        transform.position = new Vector3(-4, Terrain2D.GetTerrain2D().terrainMaxHeight + 1, 0);

        // Entry and glow run side by side, and movement starts only when entry finishes.
        StartCoroutine(EntryCoroutine());
        StartCoroutine(GlowCoroutine());
    }

    private void OnEnable()
    {
        EventManager.instance.onGameVictory.AddListener(OnGameVictory);
    }

    private void OnDisable()
    {
        EventManager.instance.onGameVictory.RemoveListener(OnGameVictory);
    }
    
    private IEnumerator EntryCoroutine()
    {
        while (GameManager.instance.IsGameStarted() == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        _healthBar = Instantiate(EntityManager.instance.playerExtensionHealthBar);
        _healthBar.transform.SetParent(CanvasHUD.GetHUD().healthBarContainer, false);
        _healthBar.GetComponent<HealthBarSlider>().SetText(SmartLocalization.LanguageManager.Instance.GetTextValue("PlayerExtensionConvoy"));
        // Health is reduced by each gun's fire power, so five units of fire power in total destroy
        // the convoy.
        _healthBar.maxHealth = 5;
        _healthBar.health = _healthBar.maxHealth;

        // Hide alarm light
        Color lightColor = lightAlarm.color;
        lightColor.a = 0;
        lightAlarm.color = lightColor;

        float fromX = transform.position.x;
        // Drives from x = -4 to the value given by GetOrtographicSizeWidth over 5 seconds, easing
        // out.
        float toX = CameraExtension.GetOrtographicSizeWidth(GameCamera.instance.GetCamera());
        float duration = 5f;
        float _elapsed = 0;

        while (_elapsed < duration)
        {
            yield return null;

            // Clamped so the last frame lands exactly on toX with t = 1, which ends the loop.
            _elapsed = Mathf.Min(_elapsed + Time.deltaTime, duration);

            float t = Easing.Sinusoidal.Out(_elapsed / duration);

            Vector3 pos = transform.position;
            pos.x = Mathf.Lerp(fromX, toX, t);
            transform.position = pos;
        }

        _moveCoroutine = StartCoroutine(MoveCoroutine());
    }

    private IEnumerator GlowCoroutine()
    {
        Color lightColor = lightGlow.color;

        while (true)
        {
            // PingPong of time times 2 sweeps the alpha from 0 to 1 and back once per second.
            float t = Mathf.PingPong(Time.time * 2, 1f);
            lightColor.a = t;
            lightGlow.color = lightColor;

            yield return null;
        }
    }

    private IEnumerator AlarmHitCoroutine()
    {
        // Stop followed by Play restarts the hit sound, and the light blinks for as long as that
        // sound plays.
        audioSourceHit.Stop();
        audioSourceHit.Play();

        Color lightColor = lightAlarm.color;

        while (audioSourceHit.isPlaying)
        {
            float t = Mathf.PingPong(Time.time * 2, 1f);
            lightColor.a = t;
            lightAlarm.color = lightColor;

            yield return null;
        }

        // Hide light
        lightColor.a = 0;
        lightAlarm.color = lightColor;
    }

    private IEnumerator AlarmCriticalCoroutine()
    {
        audioSourceCritical.Play();

        Color lightColor = lightAlarm.color;

        while (true)
        {
            float t = Mathf.PingPong(Time.time * 2, 1f);
            lightColor.a = t;
            lightAlarm.color = lightColor;

            yield return null;
        }
    }

    private IEnumerator MoveCoroutine()
    {
        while (true)
        {
            float fromX = transform.position.x;
            // The target x is drawn from 2 up to twice the width value minus 3, with the upper
            // bound excluded. For example, a width value of 8.9 gives (int)17.8 - 3 = 14, so
            // targets fall between 2 and 13.
            float toX = _randomGen.Next(2, (int)(CameraExtension.GetOrtographicSizeWidth(GameCamera.instance.GetCamera()) * 2) - 3);
            float duration = 8f;
            float _elapsed = 0;

            while (_elapsed < duration)
            {
                yield return null;

                _elapsed = Mathf.Min(_elapsed + Time.deltaTime, duration);

                // Each leg takes 8 seconds with ease-in-out; after it, a new target is drawn from
                // the current position.
                float t = Easing.Sinusoidal.InOut(_elapsed / duration);

                Vector3 pos = transform.position;
                pos.x = Mathf.Lerp(fromX, toX, t);
                transform.position = pos;
            }
        }
    }

    private void OnGameVictory()
    {
        if (_moveCoroutine != null)
        {
            StopCoroutine(_moveCoroutine);
        }

        _moveCoroutine = null;

        StartCoroutine(FadeDustCoroutine());

        // The upward push is applied at breakForceOffset from the transform position, which the
        // white gizmo marks, rather than at the body's centre.
        GetComponent<Rigidbody2D>().AddForceAtPosition(Vector2.up * 400, (Vector2)transform.position + breakForceOffset);
        
        audioSourceEngine.enabled = false;
        audioSourceCritical.enabled = false;

        for (int i = 0; i < wheels.Count; ++i)
        {
            // Kills the rotation tweens without completing them and freezes the tyre animation, so
            // the wheels stop where they are.
            wheels[i].rotateTween.transform.DOKill(false);
            wheels[i].tyreAnimator.enabled = false;
        }
    }

    private IEnumerator FadeDustCoroutine()
    {
        float duration = 0.5f;
        float elapsed = 0;

        while (elapsed < duration)
        {
            // MoveTowards caps elapsed at duration, so the dust alpha ends at exactly 0 before the
            // renderers are disabled.
            elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);

            for (int i = 0; i < wheels.Count; ++i)
            {
                ConvoyWheel wheel = wheels[i];

                Color c = wheel.dustRenderer.color;
                c.a = 1f - elapsed / duration;
                wheel.dustRenderer.color = c;
            }

            yield return null;
        }

        for (int i = 0; i < wheels.Count; ++i)
        {
            ConvoyWheel wheel = wheels[i];
            wheel.dustRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Switches the engine sound off and fades the critical alarm volume to zero over 0.5 s.
    /// </summary>
    private IEnumerator MuteSoundCoroutine()
    {
        audioSourceEngine.enabled = false;

        float duration = 0.5f;
        float elapsed = 0;

        while (elapsed < duration)
        {
            elapsed = Mathf.MoveTowards(elapsed, duration, Time.deltaTime);

            audioSourceCritical.volume = 1f - elapsed / duration;

            yield return null;
        }
    }

    public override void GunHit(Gun gun)
    {
        // Hits that arrive while IsGunHitTinting reports true are discarded entirely.
        if (IsGunHitTinting())
        {
            return;
        }

        if (_healthBar.health > 0)
        {
            // Health floors at 0. For example, 2 health hit by fire power 3 becomes 0 and takes
            // the destroy branch below.
            _healthBar.health = Mathf.Max(0, _healthBar.health - gun.firePower);
            _healthBar.UpdateBars();
            effectSpawner.UpdateEffects(_healthBar.GetHealthPercentage());

            Instantiate(SfxManager.instance.sfxConvoyHit, gun.transform.position, Quaternion.identity);

            if (_healthBar.health > 0)
            {
                if (_alarmHitCoroutine != null)
                {
                    StopCoroutine(_alarmHitCoroutine);
                }

                _alarmHitCoroutine = null;

                // At exactly 1 health, the looping critical alarm starts instead of the hit alarm.
                // Its coroutine is not stored in _alarmHitCoroutine, so the StopCoroutine above
                // never ends it.
                if (_healthBar.health == 1)
                {
                    StartCoroutine(AlarmCriticalCoroutine());
                }
                else
                {
                    _alarmHitCoroutine = StartCoroutine(AlarmHitCoroutine());
                }

                GunHitTint();
            }
            else
            {
                for (int i = 0; i < onDestroyEffectPrefabs.Count; ++i)
                {
                    Transform effectPrefab = Instantiate(onDestroyEffectPrefabs[i]);
                    effectPrefab.position = transform.position;
                }

                Gun gunEffectInstance = Instantiate(onDestroyGunPrefab, transform.position, Quaternion.identity);
                gunEffectInstance.enemyGun = true;

                EventManager.instance.onConvoyExploded.Invoke();

                Destroy(gameObject);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position + (Vector3)breakForceOffset, 0.2f);
    }

    [System.Serializable]
    public class ConvoyWheel
    {
        /// <summary>
        /// On victory, DOTween tweens on this object's transform are killed.
        /// </summary>
        public Tween rotateTween;
        public SpriteRenderer dustRenderer;
        public Animator tyreAnimator;
    }
}
