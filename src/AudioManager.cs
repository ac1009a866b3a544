/*
 * Plays sound effects and music through one persistent AudioManager object whose AudioSources and
 * clips are assigned in the Inspector. Every static method reads `instance`, so they all need an
 * AudioManager whose Awake has already run. Sounds in a non-None AudioGroup pass through a
 * per-group suppressor, which drops a play if one from the same group ran too recently. Music
 * starts only when the requested clip differs from the clip already on the music source.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

using System;

public class AudioManager : MonoBehaviour
{

    #region Singleton

    /// <summary>
    /// Set by the first AudioManager to wake and cleared in its OnDestroy; the static helpers
    /// dereference it without a null check.
    /// </summary>
    public static AudioManager instance = null;

    #endregion

    /// <summary>
    /// Groups whose plays are throttled together; None skips throttling completely.
    /// </summary>
    public enum AudioGroup
    {
        None = 0,
        GunHit = 2000,
    	TerrainImpact = 3000,
		WaterImpact = 3500,
        Whisper = 4000,
        Money = 5000
    }

    /// <summary>
    /// Keys that PlayGameMusic maps to clip fields; any value without a case leaves the clip null,
    /// so nothing plays.
    /// </summary>
    public enum MusicGame
    {
        Game01 = 1,
        Game02 = 2,
        Game03 = 3,
        Boss01 = 101,
        Boss02 = 102,
        Boss03 = 103
    }

    #region Auxiliar Classes

    /// <summary>
    /// Holds the throttle state for one group. lastTime starts at 0, so a grouped sound is held
    /// back until Time.time first passes the group's interval.
    /// </summary>
    private class AudioSupressor
    {

        public AudioGroup audioGroup;
        public float minInterval;
        public float lastTime;

        public AudioSupressor(AudioGroup audioGroup, float minInterval)
        {
            this.audioGroup = audioGroup;
            this.minInterval = minInterval;
            this.lastTime = 0.0f;
        }
    }

    #endregion

    #region Components

    public AudioSource gameSource;
    public AudioSource gameSourcePitchLow;
    public AudioSource gameSourcePitchHigh;
    public AudioSource guiSource;
    public AudioSource musicSource;

    public AudioMixerSnapshot defaultMixerSnapshot;
    public AudioMixerSnapshot bulletTimeMixerSnapshot;
    public AudioMixerSnapshot bulletTimeTutorialMixerSnapshot;
    public AudioMixerSnapshot pausedMixerSnapshot;
    public AudioMixerSnapshot mutedMixerSnapshot;
    public AudioMixerSnapshot loadingMixerSnapshot;
    public AudioMixer defaultMixer;

    #endregion

    #region Audio Clips

    [Header("Game")]
    public AudioClip audioClipMusicGame01;
    public AudioClip audioClipMusicGame02;
    public AudioClip audioClipMusicGame03;
    public AudioClip audioClipMusicBoss01;
    public AudioClip audioClipMusicBoss02;
    public AudioClip audioClipMusicBoss03;
    public AudioClip audioClipMusicVictory;
    public AudioClip audioClipMusicFail;
    public AudioClip audioClipBulletTime;
    public AudioClip audioClipBulletTimeReverse;
    public AudioClip audioClipGunOnMiss01;
    public AudioClip audioClipGunOnMiss02;
    public AudioClip audioClipGunOnMiss03;

    [Header("UI")]
    public AudioClip audioClipUIMusic;
    public AudioClip audioClipUIButtonOk;
    public AudioClip audioClipUIButtonBuy;
    public AudioClip audioClipUIButtonBack;
    public AudioClip audioClipUIButtonNext;
    public AudioClip audioClipUIButtonOpen;
    public AudioClip audioClipUIButtonClose;
    public AudioClip audioClipUIButtonScroll;
    public AudioClip audioClipUIButtonPlay;

    #endregion

    private Dictionary <AudioGroup, AudioSupressor> _supressors = new Dictionary <AudioGroup, AudioSupressor>();

    private void Awake()
    {

        // The first instance registers itself, builds the suppressors and survives scene loads;
        // any later copy destroys its own GameObject.
        if (instance == null)
        {
            instance = this;

            // Every non-None group needs an entry here, because PlayOneShotRandom looks groups up
            // with the dictionary indexer, which throws for a missing key.
            _supressors.Add(AudioGroup.GunHit, new AudioSupressor(AudioGroup.GunHit, 0.20f));
            _supressors.Add(AudioGroup.TerrainImpact, new AudioSupressor(AudioGroup.TerrainImpact, 0.20f));
            _supressors.Add(AudioGroup.WaterImpact, new AudioSupressor(AudioGroup.WaterImpact, 0.20f));
            _supressors.Add(AudioGroup.Whisper, new AudioSupressor(AudioGroup.Whisper, 0.20f));
            _supressors.Add(AudioGroup.Money, new AudioSupressor(AudioGroup.Money, 0.10f));
            
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

    }
    private void OnDestroy()
    {

        // Only the registered instance clears the static, so a destroyed duplicate leaves the live
        // one in place.
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void PlayOneShotRandom(List<AudioClip> audioClips)
    {
        // An empty list plays nothing. The integer Random.Range excludes its upper bound, so the
        // index stays within 0..Count-1.
        if (audioClips.Count > 0)
        {
            instance.gameSource.PlayOneShot(audioClips[UnityEngine.Random.Range(0, audioClips.Count)]);
        }
    }

    public static void PlayOneShotRandom(List<AudioClip> audioClips, AudioGroup group)
    {
        if (group == AudioGroup.None)
        {
            PlayOneShotRandom(audioClips);
        }
        else
        {
            AudioSupressor supressor = instance._supressors[group];
            // The interval is scaled by Time.timeScale: at a scale of 0.5 a 0.20 s group needs
            // only 0.10 s of Time.time. lastTime is updated only when the sound actually plays.
            if (Time.time - supressor.lastTime >= supressor.minInterval * Time.timeScale)
            {
                supressor.lastTime = Time.time;
                PlayOneShotRandom(audioClips);
            }
        }
    }

    public static void PlayOneShotPitched(AudioClip audioClip)
    {
        // Chooses the normal, low-pitch or high-pitch source with equal odds, giving the same clip
        // some variation.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                instance.gameSource.PlayOneShot(audioClip);
                break;
            case 1:
                instance.gameSourcePitchLow.PlayOneShot(audioClip);
                break;
            case 2:
                instance.gameSourcePitchHigh.PlayOneShot(audioClip);
                break;
            default:
                break;
        }
    }

    public static void PlayGameMusic(MusicGame music)
    {
        AudioManager audioManager = instance;

        AudioClip audioClip = null;
        switch (music)
        {
            case MusicGame.Game01:
                audioClip = audioManager.audioClipMusicGame01;
                break;
            case MusicGame.Game02:
                audioClip = audioManager.audioClipMusicGame02;
                break;
            case MusicGame.Game03:
                audioClip = audioManager.audioClipMusicGame03;
                break;
            case MusicGame.Boss01:
                audioClip = audioManager.audioClipMusicBoss01;
                break;
            case MusicGame.Boss02:
                audioClip = audioManager.audioClipMusicBoss02;
                break;
            case MusicGame.Boss03:
                audioClip = audioManager.audioClipMusicBoss03;
                break;
            default:
                break;
        }

        // A clip field left unassigned also ends here as null and is skipped.
        if (audioClip != null)
        {
            PlayMusic(audioClip, true);
        }
    }

    public static void PlayMusic(AudioClip musicClip, bool loop)
    {
        var source = instance.musicSource;
        // Asking for the clip that is already loaded does not restart it, and the loop flag is not
        // reapplied in that case.
        if (source.clip != musicClip)
        {
            source.clip = musicClip;
            source.loop = loop;
            source.Play();
        }
    }
}
