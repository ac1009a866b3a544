using UnityEngine;

/// <summary>
/// Base for the proximity states. Each state entry caches the player and the weapon source on the
/// animator's object.
/// </summary>
public class EnemyProximity : StateMachineBehaviour {
    protected Mambo _player;
    protected EnemyWeaponSource _weaponSource;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _player = Mambo.GetPlayer();
        _weaponSource = animator.GetComponent<EnemyWeaponSource>();
    }
}
