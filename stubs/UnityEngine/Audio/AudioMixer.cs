// Stands in for Unity's UnityEngine.Audio AudioMixer, AudioMixerGroup and AudioMixerSnapshot: values and the snapshot last transitioned to are kept; no mixing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private Dictionary<string, float> _values = new Dictionary<string, float>();
		internal List<AudioMixerSnapshot> _snapshots = new List<AudioMixerSnapshot>();

		/// <summary>Not Unity API: the snapshot last transitioned to, and over how many seconds.</summary>
		public AudioMixerSnapshot activeSnapshot { get; internal set; }
		public float activeSnapshotTransitionTime { get; internal set; }

		public bool SetFloat(string name, float value)
		{
			_values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return _values.TryGetValue(name, out value);
		}

		public AudioMixerSnapshot FindSnapshot(string name)
		{
			return _snapshots.Find(s => s.name == name);
		}
	}

	public class AudioMixerGroup : Object
	{
	}

	public class AudioMixerSnapshot : Object
	{
		/// <summary>Not Unity API: a snapshot of that name in mixer, as the mixer asset would hold.</summary>
		public AudioMixerSnapshot(AudioMixer mixer, string name)
		{
			audioMixer = mixer;
			this.name = name;
			mixer._snapshots.Add(this);
		}

		public AudioMixer audioMixer { get; }

		/// <summary>Makes this the mixer's active snapshot (recorded on the mixer).</summary>
		public void TransitionTo(float timeToReach)
		{
			audioMixer.activeSnapshot = this;
			audioMixer.activeSnapshotTransitionTime = timeToReach;
		}
	}
}
