// Stands in for UnityEngine.Transform: the object hierarchy and its local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.normalized; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value).normalized; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// This stub multiplies the scales axis by axis and leaves rotations out, so it equals
		/// Unity's lossyScale only when no rotated child sits under a parent scaled unevenly; Unity
		/// works the value out of the whole world matrix.
		/// </summary>
		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t._parent)
				p = t._localRotation * Vector3.Scale(t._localScale, p) + t._localPosition;
			return p;
		}

		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = _localRotation * q;
			else rotation = q * rotation;
		}

		// ---- Hierarchy ----

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null) t = t._parent;
				return t;
			}
		}

		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		public void SetParent(Transform p) => SetParent(p, true);

		/// <summary>Moves this object under p (null: to the root of its scene); keeps its world values when worldPositionStays.</summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			for (Transform t = p; t != null; t = t._parent)
				if (t == this)
				{
					Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
					return;
				}
			GameObject go = _gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Vector2? anchored = !worldPositionStays && this is RectTransform rt ? rt.anchoredPosition : (Vector2?)null;
			if (_parent != null)
			{
				go._sceneHandle = root._gameObject._sceneHandle;
				_parent._children.Remove(this);
			}
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			else if (anchored.HasValue) ((RectTransform)this).anchoredPosition = anchored.Value;
			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive) Engine.ActivationChanged(go, nowActive);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t._children)
					if (c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		/// <summary>
		/// For an object with no parent, this stub's GetSiblingIndex gives 0 and SetSiblingIndex
		/// does nothing, while Unity numbers and reorders the root objects of the scene.
		/// </summary>
		public int GetSiblingIndex() => _parent == null ? 0 : _parent._children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			List<Transform> list = _parent._children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		/// <summary>Enumerates the children by index, live, as Unity does.</summary>
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < _children.Count; i++) yield return _children[i];
		}

		/// <summary>Turns this Transform into a RectTransform in place (AddComponent&lt;RectTransform&gt;).</summary>
		internal void ReplaceWithRect()
		{
			var r = new RectTransform { _gameObject = _gameObject, _parent = _parent, _children = _children,
				_localPosition = _localPosition, _localRotation = _localRotation, _localScale = _localScale };
			if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = r;
			foreach (Transform c in _children) c._parent = r;
			_gameObject._components[0] = r;
			_gameObject._transform = r;
			_destroyed = true;
		}
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}
}
