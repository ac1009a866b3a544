/*
 * Animator state behaviour that turns the tank's aimRoot back to 0 degrees at 10 degrees a second
 * and sets the idle trigger once it is there.
 */
using UnityEngine;

public class EnemyBossTankAimBack : StateMachineBehaviour
{
    private EnemyBossTank _tank;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _tank = animator.GetComponent<EnemyBossTank>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Vector3 rot = _tank.aimRoot.transform.localRotation.eulerAngles;

        // DeltaAngle treats 360 and 0 as the same angle, so a readback of 360 also counts as aimed
        // back.
        if (Mathf.Abs(Mathf.DeltaAngle(rot.z, 0)) > Mathf.Epsilon)
        {
            rot.z = Mathf.MoveTowardsAngle(rot.z, 0, Time.deltaTime * 10f);
            _tank.aimRoot.transform.localRotation = Quaternion.Euler(rot);
        }
        else
        {
            rot.z = 0;
            _tank.aimRoot.transform.localRotation = Quaternion.Euler(rot);
            animator.SetTrigger("idle");
        }
    }
}
