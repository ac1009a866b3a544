// Stands in for Unity's Animator: parameters and triggers, and the runtime of its controller (states with their StateMachineBehaviours, transitions, clips' events), stepped by the engine's frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds the parameters the code sets (a trigger is a bool that stays set until a transition uses
	/// it or it is reset, as in Unity) and runs runtimeAnimatorController: the engine steps it each
	/// frame after Update while it is active and enabled (it starts again from the default state when
	/// enabled again). A step takes the first transition whose condition holds, else updates the
	/// state's behaviours and plays its clip, sending the clip's events to this object.
	/// </summary>
	public class Animator : Behaviour
	{
		static readonly List<Animator> _all = new List<Animator>();

		private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, int> _ints = new Dictionary<string, int>();
		private string _state = "";

		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;

		[NonSerialized] private AnimatorState _current;
		[NonSerialized] private float _time;
		[NonSerialized] private Dictionary<AnimatorState, List<StateMachineBehaviour>> _behaviours;

		public Animator()
		{
			_all.Add(this);
		}

		public void SetTrigger(string name) { _bools[name] = true; }
		public void ResetTrigger(string name) { _bools[name] = false; }
		public void SetBool(string name, bool value) { _bools[name] = value; }
		public void SetFloat(string name, float value) { _floats[name] = value; }
		public void SetInteger(string name, int value) { _ints[name] = value; }

		public bool GetBool(string name)
		{
			bool value;
			return _bools.TryGetValue(name, out value) && value;
		}

		public float GetFloat(string name)
		{
			float value;
			return _floats.TryGetValue(name, out value) ? value : 0f;
		}

		public int GetInteger(string name)
		{
			int value;
			return _ints.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>Jumps to the state of that name (its behaviours exit and enter as on a transition).</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			AnimatorState state = runtimeAnimatorController != null ? runtimeAnimatorController.Find(stateName) : null;
			if (state != null && isActiveAndEnabled)
			{
				Exit(_current);
				Enter(state);
			}
			_state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(_state);
		}

		/// <summary>Steps the controller by deltaTime (0 evaluates the transitions only).</summary>
		public void Update(float deltaTime)
		{
			if (runtimeAnimatorController == null || runtimeAnimatorController.states.Count == 0)
			{
				return;
			}
			if (_current == null)
			{
				Enter(runtimeAnimatorController.states[0]);
				return;
			}

			AnimatorState from = _current;
			AnimatorTransition transition = runtimeAnimatorController.transitions.Find(t => (t.from == from.name || t.from == RuntimeAnimatorController.ANY_STATE) && t.to != from.name
				&& (t.parameter == null ? from.length > 0f && _time >= from.length : GetBool(t.parameter) == t.value));
			if (transition != null)
			{
				if (transition.isTrigger)
				{
					ResetTrigger(transition.parameter);
				}
				// As in Unity, the next state's behaviours enter before the last one's exit.
				Enter(runtimeAnimatorController.Find(transition.to));
				Exit(from);
				return;
			}

			foreach (StateMachineBehaviour behaviour in Behaviours(from))
			{
				behaviour.OnStateUpdate(this, new AnimatorStateInfo(from.name), 0);
			}
			if (_current != from || from.length <= 0f)
			{
				return;
			}
			float before = _time;
			_time += deltaTime * speed;
			foreach (AnimationEvent e in from.events)
			{
				bool passed = e.time > before && e.time <= _time;
				if (from.loop && _time >= from.length)
				{
					passed |= e.time <= _time - from.length;
				}
				if (passed && _current == from && this != null)
				{
					gameObject.SendMessage(e.functionName);
				}
			}
			if (from.loop && _time >= from.length)
			{
				_time -= from.length;
			}
		}

		private void Enter(AnimatorState state)
		{
			_current = state;
			_state = state.name;
			_time = 0f;
			foreach (StateMachineBehaviour behaviour in Behaviours(state))
			{
				behaviour.OnStateEnter(this, new AnimatorStateInfo(state.name), 0);
			}
		}

		private void Exit(AnimatorState state)
		{
			if (state == null)
			{
				return;
			}
			foreach (StateMachineBehaviour behaviour in Behaviours(state))
			{
				behaviour.OnStateExit(this, new AnimatorStateInfo(state.name), 0);
			}
		}

		/// <summary>One instance of each state's behaviours per Animator, as Unity makes them.</summary>
		private List<StateMachineBehaviour> Behaviours(AnimatorState state)
		{
			if (_behaviours == null)
			{
				_behaviours = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
			}
			List<StateMachineBehaviour> list;
			if (!_behaviours.TryGetValue(state, out list))
			{
				list = state.behaviours.ConvertAll(type => (StateMachineBehaviour)ScriptableObject.CreateInstance(type));
				_behaviours[state] = list;
			}
			return list;
		}

		/// <summary>The engine's animation update: steps every active and enabled animator; one that is not starts again when it is.</summary>
		internal static void StepAll(float deltaTime)
		{
			_all.RemoveAll(a => a._destroyed);
			foreach (Animator animator in _all.ToArray())
			{
				if (animator._destroyed || animator._gameObject == null || animator._gameObject._isAsset)
				{
					continue;
				}
				if (!animator.isActiveAndEnabled)
				{
					animator._current = null;
					continue;
				}
				try
				{
					animator.Update(deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogException(e, animator);
				}
			}
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string _name;

		/// <summary>Not Unity API: the info of the state of that name.</summary>
		public AnimatorStateInfo(string name)
		{
			_name = name;
		}

		public bool IsName(string name)
		{
			return name == _name;
		}
	}
}
