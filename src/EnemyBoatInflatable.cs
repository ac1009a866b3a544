/*
 * Two animator state behaviours drive an inflatable enemy boat's shooting. The idle state counts
 * time while the player can be shot and sets the "fire" trigger every burstRate seconds. Leaving
 * the fire state makes the EnemyWeaponSource fire one burst.
 */
using UnityEngine;

public class EnemyBoatInflatableFire : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyWeaponSource>().FireOneBurst(false);
    }
}

public class EnemyBoatInflatableIdle : StateMachineBehaviour
{
    private float _elapsed;

    private EnemyWeaponSource _weapon;
    private Mambo _player;

    private float _burstRate;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsed = 0;
        _weapon = animator.GetComponent<EnemyWeaponSource>();
        _player = Mambo.GetPlayer();
        _burstRate = _weapon.burstRate;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // While the player cannot be shot, the timer pauses rather than resetting.
        if (_player.canBeShot)
        {
            _elapsed += Time.deltaTime;

            if (_elapsed >= _burstRate)
            {
                _elapsed = 0f;
                animator.SetTrigger("fire");
            }
        }
    }
}
