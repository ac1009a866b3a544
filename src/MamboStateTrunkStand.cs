/*
 * Idle trunk pose: entry stops any trunk animation and zeroes aim in both the helper and the
 * animator, and each update sets aimTargets from whether the player has any shooting targets.
 */
using UnityEngine;
public class MamboStateTrunkStand : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_player.body.animationHelper.StopAnimationTrunk();
		_player.body.animationHelper.Aim(0f);
		animator.SetFloat("aimAngle", 0f);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateUpdate(animator, stateInfo, layerIndex);
		animator.SetBool("aimTargets", _player.shootingTargets.Count > 0);
	}
}
