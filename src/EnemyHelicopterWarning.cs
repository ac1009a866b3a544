using UnityEngine;
using DG.Tweening;

/// <summary>
/// Before firing, the laser pulses, the warning sound plays, and the target locks. The helicopter
/// brakes, and "fire" triggers after fireWarningTime.
/// </summary>
public class EnemyHelicopterWarning : StateMachineBehaviour {
    private EnemyHelicopter _helicopter;
    private float _elapsedTime;    

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _helicopter = animator.GetComponent<EnemyHelicopter>();

        // Five loops of two fades, each lasting a tenth of the warning time, fill the warning
        // exactly. For example, 2 seconds gives 0.2 seconds per fade.
        float loopTime = _helicopter.fireWarningTime / 10;
        
        Sequence s = DOTween.Sequence();
        s.Append( _helicopter.laserRenderer.DOFade(1, loopTime));
        s.Append( _helicopter.laserRenderer.DOFade(EnemyHelicopter.laserColor.a, loopTime));
        s.SetLoops(5);

        _elapsedTime = 0;

        if (_helicopter.warningAudioClip != null) {
            AudioManager.instance.gameSource.PlayOneShot(_helicopter.warningAudioClip);
        }
        _helicopter.rotateToTarget.LockTarget();
    }

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsedTime += Time.deltaTime;
        if( _elapsedTime >= _helicopter.fireWarningTime) {
            animator.SetTrigger("fire");
        }
        // Velocity loses 20% every frame.
        _helicopter.velocity *= 0.8f;
        Vector3 pos = _helicopter.transform.position;
        pos.x += _helicopter.velocity * Time.deltaTime;
        _helicopter.transform.position = pos;
    }

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Stops the pulse sequence and restores the base laser colour so no fade carries into the
        // next state.
        _helicopter.laserRenderer.DOKill(false);
        _helicopter.laserRenderer.color = EnemyHelicopter.laserColor;
    }
}
