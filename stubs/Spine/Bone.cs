// Stands in for Spine's Bone (with spine-unity's bone extensions): a position and rotation relative to its parent bone.
using UnityEngine;

namespace Spine
{
	/// <summary>
	/// A bone: X, Y and Rotation (degrees) relative to its parent; skeleton space is the root's space, and the
	/// skeleton's Transform maps it to the world. No scale or shear.
	/// </summary>
	public class Bone
	{
		public Bone(string name, Bone parent)
		{
			Name = name;
			Parent = parent;
		}

		/// <summary>A copy of the bone (same pose) under the given parent.</summary>
		public Bone(Bone bone, Bone parent) : this(bone.Name, parent)
		{
			X = bone.X;
			Y = bone.Y;
			Rotation = bone.Rotation;
		}

		public string Name { get; }
		public Bone Parent { get; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Rotation { get; set; }

		/// <summary>Rotation in skeleton space, degrees.</summary>
		float WorldRotation => Parent == null ? Rotation : Parent.WorldRotation + Rotation;

		/// <summary>A point given in this bone's space, in skeleton space.</summary>
		internal Vector2 LocalToSkeleton(float x, float y)
		{
			float r = WorldRotation * Mathf.Deg2Rad;
			float cos = Mathf.Cos(r), sin = Mathf.Sin(r);
			Vector2 origin = Parent == null ? new Vector2(X, Y) : Parent.LocalToSkeleton(X, Y);
			return new Vector2(origin.x + x * cos - y * sin, origin.y + x * sin + y * cos);
		}

		/// <summary>A point given in skeleton space, in this bone's space.</summary>
		Vector2 SkeletonToLocal(Vector2 p)
		{
			Vector2 origin = LocalToSkeleton(0f, 0f);
			float r = WorldRotation * Mathf.Deg2Rad;
			float cos = Mathf.Cos(r), sin = Mathf.Sin(r);
			float dx = p.x - origin.x, dy = p.y - origin.y;
			return new Vector2(dx * cos + dy * sin, -dx * sin + dy * cos);
		}

		/// <summary>The position relative to the parent (X, Y).</summary>
		public Vector2 GetLocalPosition()
		{
			return new Vector2(X, Y);
		}

		/// <summary>Sets the position relative to the parent.</summary>
		public void SetPosition(Vector2 localPosition)
		{
			X = localPosition.x;
			Y = localPosition.y;
		}

		/// <summary>Places the bone at a point of skeleton space.</summary>
		public void SetPositionSkeletonSpace(Vector2 skeletonSpacePosition)
		{
			SetPosition(Parent == null ? skeletonSpacePosition : Parent.SkeletonToLocal(skeletonSpacePosition));
		}

		/// <summary>The bone's world position, through the skeleton object's Transform.</summary>
		public Vector3 GetWorldPosition(Transform spineGameObjectTransform)
		{
			Vector2 p = Parent == null ? new Vector2(X, Y) : Parent.LocalToSkeleton(X, Y);
			return spineGameObjectTransform.TransformPoint(new Vector3(p.x, p.y, 0f));
		}

		/// <summary>A rotation relative to this bone, in skeleton space (degrees).</summary>
		public float LocalToWorldRotation(float localRotation)
		{
			return WorldRotation + localRotation;
		}
	}
}
