// Stands in for UnityEngine.RectTransform: holds a UI rectangle's anchors, pivot, size and anchored position.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
		Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
		Vector2 _pivot = new Vector2(0.5f, 0.5f);
		Vector2 _sizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		internal void CopyRect(RectTransform from)
		{
			_anchorMin = from._anchorMin;
			_anchorMax = from._anchorMax;
			_pivot = from._pivot;
			_sizeDelta = from._sizeDelta;
		}

		public Vector2 anchorMin { get { return _anchorMin; } set { Vector2 ap = anchoredPosition; _anchorMin = value; anchoredPosition = ap; } }
		public Vector2 anchorMax { get { return _anchorMax; } set { Vector2 ap = anchoredPosition; _anchorMax = value; anchoredPosition = ap; } }
		public Vector2 pivot { get { return _pivot; } set { Vector2 ap = anchoredPosition; _pivot = value; anchoredPosition = ap; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { Vector2 ap = anchoredPosition; _sizeDelta = value; anchoredPosition = ap; } }

		/// <summary>The pivot's position relative to the anchors' reference point (kept in localPosition).</summary>
		public Vector2 anchoredPosition
		{
			get { Vector2 r = AnchorReference(); return new Vector2(_localPosition.x - r.x, _localPosition.y - r.y); }
			set { Vector2 r = AnchorReference(); _localPosition = new Vector3(r.x + value.x, r.y + value.y, _localPosition.z); }
		}

		/// <summary>The rectangle in local space, around the pivot.</summary>
		public Rect rect
		{
			get
			{
				Vector2 size = Size();
				return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
			set
			{
				Vector2 max = offsetMax;
				_sizeDelta = max - value;
				anchoredPosition = value + Vector2.Scale(_sizeDelta, _pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
			set
			{
				Vector2 min = offsetMin;
				_sizeDelta = value - min;
				anchoredPosition = min + Vector2.Scale(_sizeDelta, _pivot);
			}
		}

		/// <summary>Fills corners with the rectangle's corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			// Throws on a null or short array, where Unity logs an error and returns.
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}

		Vector2 ParentSize() => _parent is RectTransform p ? p.Size() : Vector2.zero;

		internal Vector2 Size()
		{
			Vector2 ps = ParentSize();
			return new Vector2(ps.x * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x, ps.y * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y);
		}

		Vector2 AnchorReference()
		{
			if (!(_parent is RectTransform p)) return Vector2.zero;
			Rect pr = p.rect;
			return new Vector2(
				pr.xMin + pr.width * (_anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x),
				pr.yMin + pr.height * (_anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y));
		}
	}
}
