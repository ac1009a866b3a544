// Stands in for MonsterLove's internal state machine interface: what the hidden runner drives each frame.
namespace MonsterLove.StateMachine
{
	/// <summary>A state machine as the runner sees it, whatever its state enum.</summary>
	internal interface IStateMachine
	{
		/// <summary>False once the component it was made for is destroyed.</summary>
		bool IsAlive { get; }

		/// <summary>True while the component's object is active in the hierarchy.</summary>
		bool IsRunning { get; }

		void Update();
		void LateUpdate();
		void FixedUpdate();
	}
}
