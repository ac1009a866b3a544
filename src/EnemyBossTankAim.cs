/*
 * Animator state behaviour that turns the tank's aimRoot toward -18 degrees at 10 degrees a second
 * each frame, then snaps to the angle and sets the shoot trigger.
 */
using UnityEngine;

public class EnemyBossTankAim : StateMachineBehaviour
{
    private EnemyBossTank _tank;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _tank = animator.GetComponent<EnemyBossTank>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Vector3 rot = _tank.aimRoot.transform.localRotation.eulerAngles;

        // Once the angle is within one frame's step of the target it snaps there exactly, so it
        // never overshoots.
        if (Mathf.Abs(Mathf.DeltaAngle(rot.z, -18)) > Time.deltaTime * 10f)
        {
            rot.z = Mathf.MoveTowardsAngle(rot.z, -18, Time.deltaTime * 10f);
            _tank.aimRoot.transform.localRotation = Quaternion.Euler(rot);
        }
        else
        {
            rot.z = -18;
            _tank.aimRoot.transform.localRotation = Quaternion.Euler(rot);

            animator.SetTrigger("shoot");
        }
    }
}
