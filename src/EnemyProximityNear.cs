using UnityEngine;

public class EnemyProximityNear : EnemyProximity
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float distance = Vector2.Distance(_player.GetPositionToTargetByEnemy(), animator.transform.position);
        // Within fire range this triggers "fire", and at twice the range or more it triggers
        // "far". Between those it stays put. For example, with range 5: 5 or less fires, 10 or
        // more goes far.
        if (distance <= _weaponSource.weaponData.fireRange.max)
        {
            animator.SetTrigger("fire");
        }
        else if (distance >= _weaponSource.weaponData.fireRange.max * 2)
        {
            animator.SetTrigger("far");
        }
    }
}
