/*
 * A collectible bill first flies up along a random arc. It then sways downward in alternating left
 * and right Bezier swings until something ends it. Touching the player adds its value to money,
 * touching water makes a splash and removes it with no money, and game victory collects it
 * automatically.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bill : MonoBehaviour
{
    public List<AudioClip> audioClipsPicked;

    public RewardLabelInGame moneyLabelPrefab;

    public int value = 5;

    private bool _right = true;

    private Vector2 _initialVelocity;
    private Vector3[] _points;
    private float _elapsed = 0;

    private void Start()
    {
        // The launch direction is within 45 degrees either side of vertical at speed 7. For
        // example, angle 0 gives velocity (0, 7), and the rise ends when gravity of 10 per second
        // brings y to zero, about 0.7 s later.
        float angle = UnityEngine.Random.Range(Mathf.PI / -4.0f, Mathf.PI / 4.0f);
        _initialVelocity = new Vector2(Mathf.Sin(angle) * 7f, Mathf.Abs(Mathf.Cos(angle)) * 7f);

        transform.rotation = Quaternion.Euler(Vector3.forward * UnityEngine.Random.Range(-15f, 15f));
    }

    private void OnEnable()
    {
        EventManager.instance.onGameVictory.AddListener(OnGameVictory);
    }

    private void OnDisable()
    {
        EventManager.instance.onGameVictory.RemoveListener(OnGameVictory);
    }

    private void Update()
    {
        if (_initialVelocity.y > 0)
        {
            _initialVelocity.x *= 0.99f;
            _initialVelocity.y -= 10f * Time.deltaTime;

            transform.position += (Vector3)_initialVelocity * Time.deltaTime;
        }
        else
        {
            // Each swing lasts one second because _elapsed is clamped to 1. When it reaches 1, or
            // on the first falling frame when no curve exists yet, a new curve is built starting
            // from the current position.
            _elapsed = Mathf.Clamp01(_elapsed + Time.deltaTime);

            if (_points == null || 1f - _elapsed <= Mathf.Epsilon)
            {
                _elapsed = 0f;
                ResetBezier();
            }

            transform.position = Bezier.GetPoint(_points[0], _points[1], _points[2], _points[3], Mathf.SmoothStep(0.0f, 1.0f, _elapsed));
        }
    }

    private void ResetBezier()
    {
        Vector2 dir = new Vector2(2f, 0.7f);
        // The curve spans 2 units sideways and 0.7 down in the bill's local, randomly tilted
        // space, and it is mirrored each time _right flips.
        dir.x *= _right ? 1 : -1;

        _points = new Vector3[] { transform.TransformPoint(Vector3.zero), transform.TransformPoint(dir.x * 0.33f, -dir.y * 0.7f, 0f), transform.TransformPoint(dir.x * 0.66f, -dir.y * 0.9f, 0f), transform.TransformPoint(dir.x, -dir.y, 0f) };

        _right = !_right;
    }

    private void BillPicked()
    {
        GameManager.instance.money += value;

        Instantiate(SfxManager.instance.sfxPickCoin, transform.position, Quaternion.identity);
        AudioManager.PlayOneShotRandom(audioClipsPicked, AudioManager.AudioGroup.Money);

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            BillPicked();
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            Transform waterSplash = Instantiate(SfxManager.instance.compositeWaterSplashImpact);
            waterSplash.position = transform.position;

            Destroy(gameObject);
        }
    }

    private void OnGameVictory()
    {
        BillPicked();
    }
}
