// Stands in for Unity's RuntimeAnimatorController (an animator controller asset): its states, their clips' lengths and events, and its transitions, as the host describes them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An animator controller: states with their StateMachineBehaviours and clip (length, loop,
	/// animation events), and the transitions between them. The first state added is the default
	/// one. AddState, AddTrigger, AddBool and AddExit are not Unity API: they describe the asset.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		/// <summary>A transition's from state that stands for any state.</summary>
		public const string ANY_STATE = "Any State";

		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorTransition> transitions = new List<AnimatorTransition>();

		public AnimatorState AddState(string name, params Type[] behaviours)
		{
			AnimatorState state = new AnimatorState { name = name };
			state.behaviours.AddRange(behaviours);
			states.Add(state);
			return state;
		}

		public void AddTrigger(string from, string trigger, string to)
		{
			transitions.Add(new AnimatorTransition { from = from, to = to, parameter = trigger, isTrigger = true, value = true });
		}

		public void AddBool(string from, string parameter, bool value, string to)
		{
			transitions.Add(new AnimatorTransition { from = from, to = to, parameter = parameter, value = value });
		}

		/// <summary>A transition taken once the from state's clip has played to its end.</summary>
		public void AddExit(string from, string to)
		{
			transitions.Add(new AnimatorTransition { from = from, to = to });
		}

		internal AnimatorState Find(string name)
		{
			return states.Find(s => s.name == name);
		}
	}

	/// <summary>A state of a controller: its behaviours' types and its clip's length, loop and events.</summary>
	public class AnimatorState
	{
		public string name;
		public List<Type> behaviours = new List<Type>();
		public float length;
		public bool loop;
		public List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimatorState AddEvent(float time, string functionName)
		{
			events.Add(new AnimationEvent { time = time, functionName = functionName });
			return this;
		}
	}

	/// <summary>A transition: on a trigger, on a bool's value, or (no parameter) at the end of the clip.</summary>
	public class AnimatorTransition
	{
		public string from;
		public string to;
		public string parameter;
		public bool isTrigger;
		public bool value;
	}

	/// <summary>An animation event: the method sent to the animator's object at that time of the clip.</summary>
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
