/*
 * Waiting trunk state: entry resets the aim, pump, reload, putAnotherOne and throwGrenade flags
 * and the aim angle. It skips the base entry, so PlayAnimationBandanaRun is not called here.
 */
using UnityEngine;
public class MamboStateTrunkWait : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("aimTargets", false);
		animator.SetBool("pump", false);
		animator.SetFloat("aimAngle", 0f);
		animator.SetBool("reload", false);
		animator.SetBool("putAnotherOne", false);
		animator.SetBool("throwGrenade", false);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
}
