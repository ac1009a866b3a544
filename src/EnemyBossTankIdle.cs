/*
 * Waits 3 seconds after entering the state, then sets the aim trigger on every frame until the
 * animator leaves the state.
 */
using UnityEngine;

public class EnemyBossTankIdle : StateMachineBehaviour
{
    private float _elapsed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsed = 0;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _elapsed += Time.deltaTime;

        if (_elapsed > 3f)
        {
            animator.SetTrigger("aim");
        }
    }

}
