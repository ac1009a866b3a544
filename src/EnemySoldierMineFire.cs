using UnityEngine;

public class EnemySoldierMineFire : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Fires one burst as the state ends, like EnemyProximityFire.
        animator.GetComponent<EnemyWeaponSource>().FireOneBurst();
    }
}
