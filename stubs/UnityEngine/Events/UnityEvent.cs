// Stands in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0..T3>).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>
	/// Listener lists of an event: persistent ones (wired by a scene, counted by
	/// GetPersistentEventCount) run first, then the ones added from code, each in the order added.
	/// A persistent listener on a method of a UnityEngine.Object is kept, as in Unity, as that
	/// object and method: Instantiate points a clone's listener at the clone's object, and a
	/// destroyed target is skipped. Listeners added from code are not copied by Instantiate.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private List<PersistentCall> _persistent = new List<PersistentCall>();
		[NonSerialized] private List<Delegate> _runtime = new List<Delegate>();

		public int GetPersistentEventCount()
		{
			return _persistent.Count;
		}

		/// <summary>Removes the listeners added from code; persistent ones stay, as in Unity.</summary>
		public void RemoveAllListeners()
		{
			_runtime.Clear();
		}

		protected void AddPersistent(Delegate call)
		{
			if (call == null) throw new ArgumentNullException(nameof(call));
			_persistent.Add(new PersistentCall { target = call.Target as Object, method = call.Method, call = call });
		}

		protected void AddRuntime(Delegate call)
		{
			if (call == null) throw new ArgumentNullException(nameof(call));
			_runtime.Add(call);
		}

		protected void RemoveRuntime(Delegate call)
		{
			_runtime.RemoveAll(d => d.Equals(call));
		}

		/// <summary>Every listener to call now, in order (a snapshot, so listeners may edit the lists).</summary>
		protected List<T> Calls<T>() where T : Delegate
		{
			List<T> calls = new List<T>();
			foreach (PersistentCall p in _persistent)
			{
				if (p.target is null) calls.Add((T)p.call);
				else if (p.target != null) calls.Add((T)Delegate.CreateDelegate(typeof(T), p.target, p.method));
			}
			foreach (Delegate d in _runtime) calls.Add((T)d);
			return calls;
		}

		/// <summary>A wired listener: its target object and method, or the delegate itself when the target is no Object.</summary>
		private class PersistentCall
		{
			public Object target;
			public MethodInfo method;
			public Delegate call;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		/// <summary>Wires a listener as a scene would (the inspector's list); not Unity API.</summary>
		public void AddPersistentListener(UnityAction call) { AddPersistent(call); }
		public void AddListener(UnityAction call) { AddRuntime(call); }
		public void RemoveListener(UnityAction call) { RemoveRuntime(call); }

		public void Invoke()
		{
			foreach (UnityAction call in Calls<UnityAction>()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>Wires a listener as a scene would (the inspector's list); not Unity API.</summary>
		public void AddPersistentListener(UnityAction<T0> call) { AddPersistent(call); }
		public void AddListener(UnityAction<T0> call) { AddRuntime(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveRuntime(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls<UnityAction<T0>>()) call(arg0);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		/// <summary>Wires a listener as a scene would (the inspector's list); not Unity API.</summary>
		public void AddPersistentListener(UnityAction<T0, T1> call) { AddPersistent(call); }
		public void AddListener(UnityAction<T0, T1> call) { AddRuntime(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveRuntime(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (UnityAction<T0, T1> call in Calls<UnityAction<T0, T1>>()) call(arg0, arg1);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		/// <summary>Wires a listener as a scene would (the inspector's list); not Unity API.</summary>
		public void AddPersistentListener(UnityAction<T0, T1, T2> call) { AddPersistent(call); }
		public void AddListener(UnityAction<T0, T1, T2> call) { AddRuntime(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveRuntime(call); }

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			foreach (UnityAction<T0, T1, T2> call in Calls<UnityAction<T0, T1, T2>>()) call(arg0, arg1, arg2);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		/// <summary>Wires a listener as a scene would (the inspector's list); not Unity API.</summary>
		public void AddPersistentListener(UnityAction<T0, T1, T2, T3> call) { AddPersistent(call); }
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { AddRuntime(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { RemoveRuntime(call); }

		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			foreach (UnityAction<T0, T1, T2, T3> call in Calls<UnityAction<T0, T1, T2, T3>>()) call(arg0, arg1, arg2, arg3);
		}
	}
}
