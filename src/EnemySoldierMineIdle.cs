using UnityEngine;

public class EnemySoldierMineIdle : StateMachineBehaviour
{
    private EnemyWeaponData _weapon;
    private Mambo _player;
    private float _elapsed;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _weapon = animator.GetComponent<EnemyWeaponSource>().weaponData;
        _player = Mambo.GetPlayer();
        _elapsed = 0;
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Measures to the player's transform position, not GetPositionToTargetByEnemy.
        float distance = Vector3.Distance(animator.transform.position, _player.transform.position);        
            
        if (distance <= _weapon.fireRange.max) {
            // Time only builds while in range and is not reset on leaving it. It restarts only
            // when the state is entered again.
            _elapsed += Time.deltaTime;

            if(_elapsed >= _weapon.GetBurstRate()) {
                animator.SetTrigger("fire");
            }
        }
    }
}
