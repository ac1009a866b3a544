/*
 * Starts the grenade wind-up animation and, on entry, clears the throwGrenade request and sets
 * throwingGrenade, which exit clears again.
 */
using UnityEngine;
public class MamboStateTrunkThrowGrenadeBegin : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkThrowGrenadeBegin();
		animator.SetBool("throwGrenade", false);
		animator.SetBool("throwingGrenade", true);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("throwingGrenade", false);
	}
}
