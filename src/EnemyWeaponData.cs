/*
 * An asset holding one enemy weapon's firing settings: auto fire, bursts, ammo, audio and gun
 * stats. Burst size comes from a range lerped by the current game difficulty, burst waits from the
 * inverse lerp, and GetDPSForDifficulty estimates damage per second at any difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyWeapon", menuName = "Data/EnemyWeapon", order = 1)]
public class EnemyWeaponData : ScriptableObject
{
    [Header("Auto fire")]
	public bool autoFire = false;
    public bool canShootOutsideScreenBounds;
    public float angleDispersion;
    public Transform gun;

    [Header("Burst")]
    public bool isGlobalBurst = false;
    [RangeInt]
    [SerializeField]
    private RangeInt shotsPerBurst;
    [RangeFloat]
    [SerializeField]
    private RangeFloat burstRate;
    [RangeFloat]
    [SerializeField]
    private RangeFloat firstBurstRate;
    public bool loopBurstSfx;
    public bool linkBurstSfx;
    public Transform burstSfx;

    [Header("Ammunition")]
    public Transform ammunition;

    [Header("Audio")]
    public bool loopAudio = false;
    public bool oncePerBurst = false;

    [Header("Gun")]
    public int firePower = 1;
    public float fireRate = 0.1f;
    public RangeFloat fireRange = new RangeFloat(0, 10);
    public List<AudioClip> audioClips = new List<AudioClip>();
    public bool canShootToPlayersBack = true;

    public int GetShotsPerBurst()
    {
        return shotsPerBurst.LerpByGameDifficulty();
    }

    public float GetFirstRandomBurstRate()
    {
        // At zero or negative difficulty the weapon waits 999999 instead of taking a value from
        // the range.
        if (GameManager.instance.difficulty <= 0.0f)
        {
            return 999999.0f;
        }

        // Negative difficulty because inverted.
        float max = firstBurstRate.LerpByGameDifficultyInverse();
        // The wait is drawn between half the scaled value and the scaled value, floored at the
        // range minimum; with min 1 and a scaled value of 1.5 this becomes Random.Range(1, 1.5).
        float min = Mathf.Max(firstBurstRate.min, max * 0.5f);

        return UnityEngine.Random.Range(min, max);
    }

    public float GetBurstRate()
    {
        if (GameManager.instance.difficulty <= 0.0f)
        {
            return 999999.0f;
        }

        // Negative difficulty because inverted.
        return burstRate.LerpByGameDifficultyInverse();
    }

    public float GetDPSForDifficulty(float difficulty)
    {
        float minus = 1.0f - difficulty;

        if (this.autoFire == true)
        {
            return
                this.shotsPerBurst.Lerp(difficulty) *
                this.firePower /
                this.burstRate.Lerp(minus);
        }

        // Without auto fire the wait runs from 3 at difficulty 1 to 6 at difficulty 0; if
        // shotsPerBurst lerps to 2 with a firePower of 5 at difficulty 1, the result is 10 / 3.
        return
            this.shotsPerBurst.Lerp(difficulty) *
            this.firePower /
            Mathf.Lerp(3.0f, 6.0f, minus);
    }
}
