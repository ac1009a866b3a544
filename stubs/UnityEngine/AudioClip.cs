// Stands in for Unity's AudioClip: name and length, no samples.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float _length;

		private AudioClip() { }

		/// <summary>A silent clip of lengthSamples samples at frequency Hz.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip._length = (float)lengthSamples / frequency;
			return clip;
		}

		/// <summary>Seconds.</summary>
		public float length { get { return _length; } }

		/// <summary>There is no data to load: reports success.</summary>
		public bool LoadAudioData()
		{
			return true;
		}
	}
}
