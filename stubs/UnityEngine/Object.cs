// Stands in for UnityEngine.Object: base of engine objects; a destroyed object compares equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;

		/// <summary>
		/// Here every id is positive, counting up from 1 in creation order, while Unity gives
		/// objects created at runtime negative ids.
		/// </summary>
		internal int _id = ++_nextId;
		internal bool _destroyed;
		string _name = string.Empty;

		public string name
		{
			get { return NameGet(); }
			set { NameSet(value); }
		}

		internal virtual string NameGet() => _name;
		internal virtual void NameSet(string value) { _name = value ?? string.Empty; }

		public int GetInstanceID() => _id;

		/// <summary>A field-by-field copy with its own instance id (Instantiate of a plain asset).</summary>
		internal Object CloneShallow()
		{
			var o = (Object)MemberwiseClone();
			o._id = ++_nextId;
			return o;
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => _id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

		static bool IsNull(Object o) => o is null || o._destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);

		// ---- Destroy ----

		/// <summary>Destroys the object at the end of the current frame, or t seconds (scaled) later.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub; Unity refuses to destroy an asset through
		/// DestroyImmediate unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			if (go._transform._parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go._sceneHandle = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
		}

		// ---- Find ----

		/// <summary>The first one on an active object (none of prefab assets).</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in Engine.FindAll(typeof(T))) return (T)o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}
}
