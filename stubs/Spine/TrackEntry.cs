// Stands in for Spine's TrackEntry: an animation playing on a track and how long it has played.
namespace Spine
{
	/// <summary>The animation on a track, its loop flag and its track time.</summary>
	public class TrackEntry
	{
		internal TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
		}

		public Animation Animation { get; }
		public bool Loop { get; }

		/// <summary>Seconds played since the animation was set (keeps growing over loops).</summary>
		public float TrackTime { get; internal set; }
	}
}
