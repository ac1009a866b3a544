// Stands in for UnityEngine.MonoBehaviour: script base with coroutines and Invoke (lifecycle run by Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _live; // OnEnable called and OnDisable not since
		internal bool _startQueued;
		internal List<Coroutine> _coroutines;
		internal Engine.Callbacks _callbacks;
		internal Action _update, _fixedUpdate, _lateUpdate;

		// ---- Coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			var routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine._owner == this) routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (_coroutines == null || routine == null) return;
			foreach (Coroutine c in _coroutines.ToArray())
				if (c._root == routine) c.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			if (_coroutines == null) return;
			foreach (Coroutine c in _coroutines.ToArray())
				if (c._methodName == methodName) c.Stop();
		}

		public void StopAllCoroutines()
		{
			if (_coroutines == null) return;
			foreach (Coroutine c in _coroutines.ToArray()) c.Stop();
			_coroutines.Clear();
		}

		// ---- Invoke ----

		/// <summary>Calls the named method after time seconds (scaled); runs even while disabled, as Unity.</summary>
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public bool IsInvoking() => Engine.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
	}
}
