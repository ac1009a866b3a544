// Stands in for MonsterLove's StateMachine<T>: states of an enum, with <State>_Enter/_Exit/_Update methods found on a component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace MonsterLove.StateMachine
{
	/// <summary>
	/// A state machine bound to a component. For each state S the component may have S_Enter and S_Exit (void, or
	/// IEnumerator to run as a coroutine), and S_Update, S_LateUpdate, S_FixedUpdate, called each frame while in S.
	/// Methods are found by name, private ones too.
	/// </summary>
	public class StateMachine<T> : IStateMachine where T : struct, IConvertible
	{
		sealed class StateMethods
		{
			public MethodInfo enter, exit;
			public Action update, lateUpdate, fixedUpdate;
		}

		readonly MonoBehaviour _component;
		readonly Dictionary<T, StateMethods> _methods = new Dictionary<T, StateMethods>();
		bool _hasState;
		T _state;
		T _lastState;
		bool _inTransition;
		T _destination;
		Coroutine _transition;

		StateMachine(MonoBehaviour component)
		{
			_component = component;
		}

		/// <summary>A machine for the component, with no state yet; its updates run from the hidden runner.</summary>
		public static StateMachine<T> Initialize(MonoBehaviour component)
		{
			var machine = new StateMachine<T>(component);
			StateMachineRunner.Register(machine);
			return machine;
		}

		/// <summary>The current state.</summary>
		public T State => _state;

		/// <summary>The state before the current one (the enum's default before any change).</summary>
		public T LastState => _lastState;

		/// <summary>
		/// Leaves the current state (S_Exit) and enters the new one (S_Enter). A change to the state already current
		/// (or already being entered) does nothing. IEnumerator forms run as coroutines on the component, the new
		/// state becoming current once the exit one ends; a change made meanwhile replaces the one under way.
		/// </summary>
		public void ChangeState(T newState)
		{
			T current = _inTransition ? _destination : _state;
			if ((_hasState || _inTransition) && EqualityComparer<T>.Default.Equals(current, newState)) return;

			if (_inTransition)
			{
				if (_transition != null) _component.StopCoroutine(_transition);
				_inTransition = false;
				_transition = null;
			}

			StateMethods from = _hasState ? Methods(_state) : null;
			StateMethods to = Methods(newState);
			bool exitRoutine = from != null && IsRoutine(from.exit);
			bool enterRoutine = IsRoutine(to.enter);

			if (!exitRoutine && !enterRoutine)
			{
				if (from != null) Call(from.exit);
				Enter(newState);
				Call(to.enter);
				return;
			}

			_inTransition = true;
			_destination = newState;
			_transition = _component.StartCoroutine(Transition(from, to, newState));
		}

		IEnumerator Transition(StateMethods from, StateMethods to, T newState)
		{
			if (from != null)
			{
				if (IsRoutine(from.exit)) yield return (IEnumerator)from.exit.Invoke(_component, null);
				else Call(from.exit);
			}
			Enter(newState);
			if (IsRoutine(to.enter)) yield return (IEnumerator)to.enter.Invoke(_component, null);
			else Call(to.enter);
			_inTransition = false;
			_transition = null;
		}

		void Enter(T newState)
		{
			_lastState = _state;
			_state = newState;
			_hasState = true;
		}

		bool IStateMachine.IsAlive => _component != null;

		bool IStateMachine.IsRunning => _component.gameObject.activeInHierarchy;

		void IStateMachine.Update() => Current()?.update?.Invoke();

		void IStateMachine.LateUpdate() => Current()?.lateUpdate?.Invoke();

		void IStateMachine.FixedUpdate() => Current()?.fixedUpdate?.Invoke();

		StateMethods Current() => _hasState && !_inTransition ? Methods(_state) : null;

		StateMethods Methods(T state)
		{
			StateMethods m;
			if (_methods.TryGetValue(state, out m)) return m;
			string name = state.ToString();
			m = new StateMethods
			{
				enter = Find(name + "_Enter"),
				exit = Find(name + "_Exit"),
				update = ToAction(Find(name + "_Update")),
				lateUpdate = ToAction(Find(name + "_LateUpdate")),
				fixedUpdate = ToAction(Find(name + "_FixedUpdate"))
			};
			_methods[state] = m;
			return m;
		}

		MethodInfo Find(string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = _component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (method != null) return method;
			}
			return null;
		}

		Action ToAction(MethodInfo method)
		{
			if (method == null || method.ReturnType != typeof(void)) return null;
			return (Action)Delegate.CreateDelegate(typeof(Action), _component, method);
		}

		static bool IsRoutine(MethodInfo method) => method != null && method.ReturnType == typeof(IEnumerator);

		void Call(MethodInfo method)
		{
			if (method == null || method.ReturnType != typeof(void)) return;
			((Action)Delegate.CreateDelegate(typeof(Action), _component, method))();
		}
	}
}
