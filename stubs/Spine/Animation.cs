// Stands in for Spine's Animation: an animation of the skeleton data, by name and length.
namespace Spine
{
	/// <summary>A named animation and its length in seconds.</summary>
	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; }

		/// <summary>Length in seconds.</summary>
		public float Duration { get; }
	}
}
