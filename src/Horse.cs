using UnityEngine;

/// <summary>
/// The horse under the rider: its animator plays "Run" or "Jump", at animationSpeed.
/// </summary>
public class Horse : MonoBehaviour {

	public Animator animator;

	private bool _running;

	public float animationSpeed {
		get {
			return animator.speed;
		}
		set {
			animator.speed = value;
		}
	}

	public void PlayAnimationJump () {
		animator.Play("Jump");
		_running = false;
	}

	/// <summary>
	/// Called every frame on the floor, so the run is started only when not already running.
	/// </summary>
	public void PlayAnimationRun () {
		if (!_running) {
			animator.Play("Run");
			_running = true;
		}
	}
}
