using UnityEngine;

public class EnemyHelicopterChinookDoorOpen : StateMachineBehaviour
{
    private EnemyHelicopterChinookDoor _door;
    private float _elapsed;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _door = animator.GetComponent<EnemyHelicopterChinookDoor>();
        _elapsed = 0;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsed += Time.deltaTime;
        // The door stays open at least 1.5 seconds, and it only closes after the current burst has
        // ended.
        if( _elapsed > 1.5f && !_door.weaponSource.isFiringBurst) {
            animator.SetTrigger("close");
        }
    }
}
