/*
 * Spawns a small or big water splash when a trigger is entered or left. It fires only above y 0.5
 * and at most once per minRateInterval seconds, timed by a counter that Update advances.
 */
using System;
using UnityEngine;

public class WaterColliderEmitter : MonoBehaviour
{
    public enum Type
    {
        SplashSmall = 10,
        SplashBig = 20
    }

    public Type emitterType = Type.SplashSmall;
    public float minRateInterval = 0.5f;

    /// <summary>
    /// Starts far above any interval, so the first contact can emit at once.
    /// </summary>
    private float _timeElapsedFromLastEmission = 99999;

    private void Update()
    {
        _timeElapsedFromLastEmission += Time.deltaTime;
    }

    private void Emit()
    {
        // A blocked contact does not reset the timer, so the next allowed contact still fires.
        if (transform.position.y > 0.5f && _timeElapsedFromLastEmission >= minRateInterval)
        {
            _timeElapsedFromLastEmission = 0.0f;

            switch (emitterType)
            {
                case Type.SplashSmall:
                    {
                        Instantiate(SfxManager.instance.compositeWaterSplashSmall, transform.position, Quaternion.identity);
                        break;
                    }
                case Type.SplashBig:
                    {
                        Instantiate(SfxManager.instance.compositeWaterSplashBig, transform.position, Quaternion.identity);
                        break;
                    }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Emit();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Emit();
    }
}
