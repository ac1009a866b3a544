/*
 * Runs the helicopter's firing state. On entry it stops horizontal movement, aims the weapon along
 * the laser and starts one burst. The burst loop objects stay switched on while the weapon reports
 * a burst in progress. Half a second after the burst ends it sets "aim", and on exit it switches
 * both loops off.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyHelicopterFire : StateMachineBehaviour {
    private EnemyHelicopter _helicopter;
    private float _elapsedTime;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _helicopter = animator.GetComponent<EnemyHelicopter>();

        _elapsedTime = 0;

        // Velocity is zeroed, so after firing the aim state has to accelerate again from rest.
        _helicopter.velocity = 0;

        if (_helicopter.burstLoop != null) {
            _helicopter.burstLoop.gameObject.SetActive(true);
        }

        if (_helicopter.secondBurstLoop != null)
        {
            _helicopter.secondBurstLoop.gameObject.SetActive(true);
        }

        float a = _helicopter.laserRoot.transform.rotation.eulerAngles.z;

        // The target sits at 90% of max fire range along the laser's z angle; for example, angle 0
        // with a range of 10 places it 9 units to the right of laserRoot.
        Vector2 dirTarget = Vector2.right.Rotate(a) * _helicopter.weaponSource.weaponData.fireRange.max * 0.9f;

        Vector2 origPosTarget = _helicopter.laserRoot.transform.position;

        Vector2 pTarget = origPosTarget + dirTarget;

        _helicopter.weaponSource.setWeaponTargetPosition(pTarget);

        _helicopter.weaponSource.FireOneBurst();
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (_helicopter.burstLoop != null) {
            _helicopter.burstLoop.gameObject.SetActive(_helicopter.weaponSource.isFiringBurst);
        }

        if (_helicopter.secondBurstLoop != null)
        {
            _helicopter.secondBurstLoop.gameObject.SetActive(_helicopter.weaponSource.isFiringBurst);
        }

        // The half-second delay counts only frames after the burst has finished, so a long burst
        // does not use up the wait.
        if (!_helicopter.weaponSource.isFiringBurst) {
            _elapsedTime += Time.deltaTime;

            const float AIM_AGAIN_TIME = 0.5f;
            if( _elapsedTime > AIM_AGAIN_TIME) {
                animator.SetTrigger("aim");
            }
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Both loops are switched off on any exit, so none stays active after leaving this state
        // by another transition.
        if (_helicopter.burstLoop != null) {
            _helicopter.burstLoop.gameObject.SetActive(false);
        }

        if (_helicopter.secondBurstLoop != null)
        {
            _helicopter.secondBurstLoop.gameObject.SetActive(false);
        }
    }
}
