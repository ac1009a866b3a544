// Stands in for Unity's AnimationClip: its length held.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length;
	}
}
