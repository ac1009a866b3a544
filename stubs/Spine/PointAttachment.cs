// Stands in for Spine's PointAttachment (with spine-unity's GetWorldPosition): a point placed on a bone.
using UnityEngine;

namespace Spine
{
	/// <summary>A point at X, Y of the bone it is attached to.</summary>
	public class PointAttachment : Attachment
	{
		public PointAttachment(string name) : base(name)
		{
		}

		public float X { get; set; }
		public float Y { get; set; }

		/// <summary>The point's world position on that bone, through the skeleton object's Transform.</summary>
		public Vector3 GetWorldPosition(Bone bone, Transform spineGameObjectTransform)
		{
			Vector2 p = bone.LocalToSkeleton(X, Y);
			return spineGameObjectTransform.TransformPoint(new Vector3(p.x, p.y, 0f));
		}
	}
}
