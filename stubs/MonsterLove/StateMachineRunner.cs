// Stands in for MonsterLove's StateMachineRunner: the hidden object that calls the states' update methods each frame.
using System.Collections.Generic;
using UnityEngine;

namespace MonsterLove.StateMachine
{
	/// <summary>Made on demand by the first state machine (DontDestroyOnLoad); runs every machine's state updates.</summary>
	public class StateMachineRunner : MonoBehaviour
	{
		static StateMachineRunner _instance;
		readonly List<IStateMachine> _machines = new List<IStateMachine>();

		internal static void Register(IStateMachine machine)
		{
			if (_instance == null)
			{
				var go = new GameObject("[StateMachineRunner]");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<StateMachineRunner>();
			}
			_instance._machines.Add(machine);
		}

		void FixedUpdate()
		{
			Run(0);
		}

		void Update()
		{
			Run(1);
		}

		void LateUpdate()
		{
			Run(2);
		}

		void OnDestroy()
		{
			if (_instance == this) _instance = null;
			_machines.Clear();
		}

		void Run(int step)
		{
			_machines.RemoveAll(m => !m.IsAlive);
			int count = _machines.Count;
			for (int i = 0; i < count && i < _machines.Count; i++)
			{
				IStateMachine machine = _machines[i];
				if (!machine.IsAlive || !machine.IsRunning) continue;
				if (step == 0) machine.FixedUpdate();
				else if (step == 1) machine.Update();
				else machine.LateUpdate();
			}
		}
	}
}
