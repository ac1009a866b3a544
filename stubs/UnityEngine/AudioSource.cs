// Stands in for Unity's AudioSource: settings, play state and the last one-shot clip held; a clip "plays" for its length in real time, silently.
using UnityEngine.Audio;

namespace UnityEngine
{
	/// <summary>
	/// No sound is made. Play starts the clip's clock (unscaled time, times pitch); isPlaying is
	/// true until the clip's length has run (always, when looping), and while a one-shot lasts.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		private bool _playing;
		private bool _paused;
		private float _position;
		private float _mark;
		private float _oneShotEnd = float.NegativeInfinity;

		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public AudioMixerGroup outputAudioMixerGroup;

		public bool isPlaying
		{
			get
			{
				if (!_paused && Time.unscaledTime < _oneShotEnd) return true;
				if (!_playing || _paused || clip == null) return false;
				return loop || RawTime() < clip.length;
			}
		}

		/// <summary>Play position in the clip, in seconds.</summary>
		public float time
		{
			get
			{
				float t = RawTime();
				if (clip == null || clip.length <= 0f) return t;
				return loop ? t % clip.length : Mathf.Min(t, clip.length);
			}
			set
			{
				_position = value;
				_mark = Time.unscaledTime;
			}
		}

		private float RawTime()
		{
			return _playing && !_paused ? _position + (Time.unscaledTime - _mark) * Mathf.Abs(pitch) : _position;
		}

		public void Play()
		{
			_playing = clip != null;
			_paused = false;
			time = 0f;
		}

		/// <summary>The clip PlayOneShot played last (not Unity API: it shows what plays).</summary>
		public AudioClip oneShotClip { get; private set; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null) return;
			oneShotClip = clip;
			float end = Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f);
			_oneShotEnd = Mathf.Max(_oneShotEnd, end);
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_position = 0f;
			_oneShotEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			if (_paused) return;
			_position = RawTime();
			_paused = true;
		}

		public void UnPause()
		{
			if (!_paused) return;
			_paused = false;
			_mark = Time.unscaledTime;
		}
	}
}
