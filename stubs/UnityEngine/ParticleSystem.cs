// Stands in for Unity's ParticleSystem: playing state and main module's start colour held; no particles.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private bool _playing;
		private MinMaxGradient _startColor = new MinMaxGradient(Color.white);

		public bool isPlaying { get { return _playing; } }

		/// <summary>The main module: a view on this system, as in Unity.</summary>
		public MainModule main { get { return new MainModule(this); } }

		public void Play(bool withChildren = true)
		{
			_playing = true;
			if (withChildren) foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>()) child._playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			_playing = false;
			if (withChildren) foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>()) child._playing = false;
		}

		public struct MainModule
		{
			private readonly ParticleSystem _system;

			internal MainModule(ParticleSystem system) { _system = system; }

			public MinMaxGradient startColor
			{
				get { return _system._startColor; }
				set { _system._startColor = value; }
			}
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
