// Stands in for UnityEngine.ScriptableObject: data assets made with CreateInstance (Awake and OnEnable called).
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.Message("Awake");
			so.Message("OnEnable");
			return so;
		}

		internal void Destroyed()
		{
			Message("OnDisable");
			Message("OnDestroy");
			_destroyed = true;
		}

		internal void Message(string name)
		{
			for (Type t = GetType(); t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null); }
				catch (Exception e) { Debug.LogException(e, this); }
				return;
			}
		}
	}
}
