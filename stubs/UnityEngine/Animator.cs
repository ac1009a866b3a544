// Stands in for Unity's Animator: parameters, triggers, speed and the state last played held; no state machine runs.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds the parameters the code sets (a trigger is a bool that stays set until reset, as in
	/// Unity) and the state named by Play. State changes, and the StateMachineBehaviour calls they
	/// bring, are raised by whoever plays the engine.
	/// </summary>
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		private Dictionary<string, float> _floats = new Dictionary<string, float>();
		private Dictionary<string, int> _ints = new Dictionary<string, int>();
		private string _state = "";

		public float speed = 1f;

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

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			_state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(_state);
		}

		/// <summary>Steps the animation by deltaTime: there is none, so nothing changes.</summary>
		public void Update(float deltaTime)
		{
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
