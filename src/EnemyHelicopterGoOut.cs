using UnityEngine;
using DG.Tweening;

/// <summary>
/// Exit disables the weapon, fades the laser out, and tilts back to maxAngle. The helicopter
/// accelerates left at half the aim-state rate, up to max speed.
/// </summary>
public class EnemyHelicopterGoOut : StateMachineBehaviour {
    private EnemyHelicopter _helicopter;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _helicopter = animator.GetComponent<EnemyHelicopter>();

        _helicopter.weaponSource.enabled = false;

        // Stops pending laser tweens, such as the entry fade-in, without completing them, before
        // starting the fade-out.
        _helicopter.laserRenderer.DOKill(false);

        _helicopter.laserRenderer.DOFade(0, 0.5f);

        _helicopter.transform.DORotate(new Vector3(0, 0, _helicopter.rotateToTarget.maxAngle), 1f);

        _helicopter.rotateToTarget.enabled = false;
    }

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _helicopter.velocity = Mathf.Max(_helicopter.velocity - Time.deltaTime * _helicopter.acceleration.LerpByGameDifficulty() * 0.5f, -_helicopter.maxVelocity.LerpByGameDifficulty());

        // Move
        Vector2 pos = _helicopter.transform.position;
        pos.x += _helicopter.velocity * Time.deltaTime;
        _helicopter.transform.position = pos;

        const float MIN_VOLUME_VISIBILITY_X = 0;
        if (pos.x <= MIN_VOLUME_VISIBILITY_X) {
            // The loop sound drops by 2 per second once x is at or below 0, so full volume reaches
            // silence in half a second.
            _helicopter.loopAudioSource.volume = Mathf.Max(0, _helicopter.loopAudioSource.volume - Time.deltaTime * 2);
        }

        // Destroy
        if (pos.x <= -_helicopter.screenMargin * 2) {
            // The object is destroyed once it is twice the screen margin past x = 0.
            Destroy(_helicopter.gameObject);
        }
    }
}
