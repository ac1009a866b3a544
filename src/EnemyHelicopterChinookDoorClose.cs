using UnityEngine;

/// <summary>
/// Opens the door when less than one second remains before the next burst, so the opening starts
/// ahead of the firing.
/// </summary>
public class EnemyHelicopterChinookDoorClose : StateMachineBehaviour
{
    private EnemyHelicopterChinookDoor _door;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _door = animator.GetComponent<EnemyHelicopterChinookDoor>();
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float remainingTime = _door.weaponSource.GetRemainingTimeForNextBurst();
        if (remainingTime < 1)
        {
            animator.SetTrigger("open");
        }
    }
}
