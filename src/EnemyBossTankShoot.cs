/*
 * Fires one missile burst when the state is entered, then sets the aimBack trigger once the time
 * returned by FireOneBurst has passed.
 */
using UnityEngine;

public class EnemyBossTankShoot : StateMachineBehaviour
{
    private float _elapsed;
    private float _burstTime;

    private EnemyBossTank _tank;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsed = 0;
        _tank = animator.GetComponent<EnemyBossTank>();
        // The return value is compared against elapsed seconds in OnStateUpdate.
        _burstTime = _tank.weaponMissileSource.FireOneBurst(false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsed += Time.deltaTime;

        if (_elapsed > _burstTime)
        {
            animator.SetTrigger("aimBack");
        }
    }
}
