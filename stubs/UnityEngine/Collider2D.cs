// Stands in for Unity's Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D and EdgeCollider2D: shapes held, bounds from the transform; no contacts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		/// <summary>World box around the shape's points (offset added) put through the transform.</summary>
		public Bounds bounds
		{
			get
			{
				bool any = false;
				Vector3 min = Vector3.zero, max = Vector3.zero;
				foreach (Vector2 p in LocalPoints())
				{
					Vector3 w = transform.TransformPoint(p + offset);
					min = any ? Vector3.Min(min, w) : w;
					max = any ? Vector3.Max(max, w) : w;
					any = true;
				}
				if (!any) min = max = transform.TransformPoint(offset);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		/// <summary>The outline of the shape in local space, without offset.</summary>
		protected virtual IEnumerable<Vector2> LocalPoints()
		{
			yield break;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		protected override IEnumerable<Vector2> LocalPoints()
		{
			Vector2 h = size * 0.5f;
			yield return new Vector2(-h.x, -h.y);
			yield return new Vector2(-h.x, h.y);
			yield return new Vector2(h.x, h.y);
			yield return new Vector2(h.x, -h.y);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		/// <summary>A circle's box stays square under rotation: the corners of that square.</summary>
		protected override IEnumerable<Vector2> LocalPoints()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			Quaternion undo = Quaternion.Inverse(transform.rotation);
			foreach (Vector2 corner in new[] { new Vector2(-1f, -1f), new Vector2(1f, 1f) })
			{
				// A world-aligned square of half side r, taken back into local space.
				Vector3 local = undo * new Vector3(corner.x * r, corner.y * r, 0f);
				yield return new Vector2(s.x != 0f ? local.x / s.x : 0f, s.y != 0f ? local.y / s.y : 0f);
			}
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		private List<Vector2[]> _paths = new List<Vector2[]> { new Vector2[0] };

		public int pathCount
		{
			get { return _paths.Count; }
			set
			{
				while (_paths.Count < value) _paths.Add(new Vector2[0]);
				if (_paths.Count > value) _paths.RemoveRange(value, _paths.Count - value);
			}
		}

		public Vector2[] points { get { return GetPath(0); } set { SetPath(0, value); } }

		public Vector2[] GetPath(int index) { return (Vector2[])_paths[index].Clone(); }

		public void SetPath(int index, Vector2[] points)
		{
			if (index >= _paths.Count) pathCount = index + 1;
			_paths[index] = (Vector2[])points.Clone();
		}

		protected override IEnumerable<Vector2> LocalPoints()
		{
			foreach (Vector2[] path in _paths) foreach (Vector2 p in path) yield return p;
		}
	}

	public sealed class EdgeCollider2D : Collider2D
	{
		private Vector2[] _points = { Vector2.zero, Vector2.zero };

		public Vector2[] points { get { return (Vector2[])_points.Clone(); } set { _points = (Vector2[])value.Clone(); } }

		protected override IEnumerable<Vector2> LocalPoints()
		{
			return _points;
		}
	}
}
