// Stands in for Unity's serialization as Instantiate uses it: which fields are serialized, and copying them into a clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Unity's field rules: public or [SerializeField], not static, readonly or [NonSerialized], of a type
	/// Unity serializes. Fields of the stand-ins' own types (this assembly) are all kept but [NonSerialized] ones.</summary>
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly _stubs = typeof(Object).Assembly;

		internal static FieldInfo[] Fields(Type type)
		{
			lock (_fields)
			{
				if (_fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
				var chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
					&& t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
					chain.Insert(0, t);
				var list = new List<FieldInfo>();
				foreach (Type t in chain)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (t.Assembly == _stubs) { list.Add(f); continue; }
						if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
						if (IsSerializable(f.FieldType)) list.Add(f);
					}
				return _fields[type] = list.ToArray();
			}
		}

		internal static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

		internal static bool IsSerializable(Type t)
		{
			if (IsPlain(t) || typeof(Object).IsAssignableFrom(t)) return true;
			Type element = ElementType(t);
			if (element != null) return ElementType(element) == null && IsSerializable(element);
			return IsSerializableClass(t);
		}

		/// <summary>A [Serializable] class or struct of the game, or any class or struct of the stand-ins (not a .NET type,
		/// delegate or abstract class).</summary>
		internal static bool IsSerializableClass(Type t)
			=> (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == _stubs) && !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

		/// <summary>The element type of a one-dimensional array or a List&lt;T&gt;, else null.</summary>
		internal static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		internal static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}
	}

	/// <summary>Instantiate: clones a GameObject hierarchy with its components and their serialized fields; references to
	/// objects inside the hierarchy point at their clones, others are kept.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?._gameObject;
			if (srcRoot == null)
			{
				Object copy;
				if (original is ScriptableObject so)
				{
					var clone = (ScriptableObject)Serialization.New(so.GetType());
					CopyFields(so, clone, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
					clone.Message("Awake");
					clone.Message("OnEnable");
					copy = clone;
				}
				else copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(srcRoot._transform, null, map);
			root.NameSet(srcRoot.name + "(Clone)");
			root._activeSelf = false;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, pair.Value, map);

			Transform t = root._transform, st = srcRoot._transform;
			if (parent != null)
			{
				t._parent = parent;
				parent._children.Add(t);
				if (!worldSpace && st is RectTransform srt) ((RectTransform)t).anchoredPosition = srt.anchoredPosition;
			}
			if (parent == null || worldSpace)
			{
				t.position = st.position;
				t.rotation = st.rotation;
				Vector3 ls = st.lossyScale, ps = parent == null ? Vector3.one : parent.lossyScale;
				t._localScale = new Vector3(ps.x == 0f ? 0f : ls.x / ps.x, ps.y == 0f ? 0f : ls.y / ps.y, ps.z == 0f ? 0f : ls.z / ps.z);
			}
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;

			root._activeSelf = srcRoot._activeSelf;
			if (root.activeInHierarchy) Engine.ActivationChanged(root, true);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject sg = src._gameObject;
			var go = src is RectTransform ? new GameObject(sg.name, typeof(RectTransform)) : new GameObject(sg.name);
			go._activeSelf = parent == null ? false : sg._activeSelf;
			go.tag = sg.tag;
			go.layer = sg.layer;
			Transform t = go._transform;
			t._localPosition = src._localPosition;
			t._localRotation = src._localRotation;
			t._localScale = src._localScale;
			if (src is RectTransform sr) ((RectTransform)t).CopyRect(sr);
			if (parent != null)
			{
				t._parent = parent;
				parent._children.Add(t);
			}
			map[sg] = go;
			map[src] = t;
			foreach (Component c in sg._components)
			{
				if (c is Transform) continue;
				var copy = (Component)Serialization.New(c.GetType());
				copy._gameObject = go;
				go._components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src._children) CloneTree(child, t, map);
			return go;
		}

		/// <summary>Copies the serialized fields of src into dst (and the enabled flag); then registers dst with the engine.</summary>
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialization.Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			if (dst is MonoBehaviour mb) Engine.Added(mb);
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
			if (Serialization.IsPlain(type) || typeof(Object).IsAssignableFrom(type)) return value;
			Type element = Serialization.ElementType(type);
			if (element != null)
			{
				if (Serialization.ElementType(element) != null || !Serialization.IsSerializable(element))
					return value is Array a ? a.Clone() : value == null ? null : Activator.CreateInstance(type, value);
				var source = (IList)value;
				int n = source?.Count ?? 0;
				IList result = type.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(type, n);
				for (int i = 0; i < n; i++)
				{
					object v = CopyValue(source[i], element, map, depth + 1);
					if (type.IsArray) result[i] = v;
					else result.Add(v);
				}
				return result;
			}
			if (!Serialization.IsSerializableClass(type) || depth > 10) return value;
			if (type.IsValueType && type.Namespace == "UnityEngine") return value;
			// The copy keeps the value's runtime type, so a derived instance stays derived. Unity
			// serializes a plain class field by its declared type, so there it would come back as
			// that type.
			Type actual = value?.GetType() ?? type;
			object copy = Serialization.New(actual);
			if (value != null)
				foreach (FieldInfo f in Serialization.Fields(actual))
					f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
			return copy;
		}
	}
}
