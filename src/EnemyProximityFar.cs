using UnityEngine;

public class EnemyProximityFar : EnemyProximity
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Switches to "near" at twice the fire range or less. For example, a range of 5 gives near
        // at 10.
        if (Vector2.Distance(_player.GetPositionToTargetByEnemy(), animator.transform.position) <= _weaponSource.weaponData.fireRange.max * 2)
        {
            animator.SetTrigger("near");
        }
    }
}
