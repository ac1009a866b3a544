// Stands in for UnityEngine.GameObject: components, active state, tags, scenes, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each object's components in a list that starts with its Transform (a RectTransform
	/// when the constructor is given that type), so lookups follow the order of adding; active
	/// state is checked up the parent chain, and Find, the tag searches and SendMessage walk the
	/// engine's live objects or this object's components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>(4);
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal bool _dying;
		internal int _sceneHandle;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			base.NameSet(name);
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			_transform = rect ? new RectTransform() : new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			_sceneHandle = SceneManagement.SceneManager.ActiveHandle;
			Engine.Register(this);
			if (components != null)
				foreach (Type t in components)
					if (t != typeof(RectTransform)) AddComponent(t);
		}

		public GameObject gameObject => this;
		public Transform transform => _transform;
		/// <summary>
		/// Any int is kept as the layer in this stub, while Unity reports an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool activeSelf => _activeSelf;
		public SceneManagement.Scene scene => new SceneManagement.Scene(_transform.root.gameObject._sceneHandle);

		/// <summary>True when this object and every parent is active (an object in a prefab asset never is).</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
					if (!t._gameObject._activeSelf || t._gameObject._isAsset) return false;
				return !_destroyed;
			}
		}

		public bool CompareTag(string tag) => _tag == tag;

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActivationChanged(this, now);
		}

		// ---- Components ----

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(_transform is RectTransform)) _transform.ReplaceWithRect();
				return _transform;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c._gameObject = this;
			_components.Add(c);
			if (c is MonoBehaviour mb) Engine.Added(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
				if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in _components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive, false);
			return list.ToArray();
		}

		bool CollectInChildren<T>(List<T> list, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return false;
			foreach (Component c in _components)
				if (c is T t) { list.Add(t); if (firstOnly) return true; }
			foreach (Transform child in _transform._children)
				if (child._gameObject.CollectInChildren(list, includeInactive, firstOnly) && firstOnly) return true;
			return false;
		}

		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = _transform; t != null; t = t._parent)
				if (includeInactive || t._gameObject.activeInHierarchy)
					foreach (Component c in t._gameObject._components)
						if (c is T r) return r;
			return default;
		}

		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (Transform t = _transform; t != null; t = t._parent)
				if (includeInactive || t._gameObject.activeInHierarchy)
					foreach (Component c in t._gameObject._components)
						if (c is T r) list.Add(r);
			return list.ToArray();
		}

		// ---- Messages ----

		/// <summary>Calls the named method (public or private, with no parameter or one taking value) on every
		/// MonoBehaviour of this object, as the engine's messages (OnTriggerEnter2D...) do.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in _components.ToArray())
			{
				if (!(c is MonoBehaviour) || c._destroyed) continue;
				MethodInfo m = FindMessageMethod(c.GetType(), methodName);
				// A missing method is skipped silently here, while Unity's SendMessage, whose
				// default options require a receiver, logs an error when no component has the
				// method.
				if (m == null) continue;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				try { m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
				catch (Exception e) { Debug.LogException(e, c); }
			}
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);

		static MethodInfo FindMessageMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) return m;
			return null;
		}

		// ---- Find ----

		/// <summary>Finds an active object by name, or by path ("a/b/c") from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				bool rooted = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (go._transform._parent != null && rooted) continue;
					if (go.name != first) continue;
					Transform t = slash < 0 ? go._transform : go._transform.Find(path.Substring(slash + 1));
					if (t != null && t._gameObject.activeInHierarchy) return t._gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go._tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go._tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
