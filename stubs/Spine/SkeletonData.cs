// Stands in for Spine's SkeletonData: what a skeleton asset holds, here only its animations (set up by the host or a test).
using System.Collections.Generic;

namespace Spine
{
	/// <summary>The animations a skeleton can play.</summary>
	public class SkeletonData
	{
		public List<Animation> Animations { get; } = new List<Animation>();

		/// <summary>The animation of that name, or null.</summary>
		public Animation FindAnimation(string animationName)
		{
			foreach (Animation animation in Animations)
				if (animation.Name == animationName) return animation;
			return null;
		}
	}
}
