/*
 * Shared trunk-state base: entry runs the parent logic, then starts the bandana run animation.
 */
using UnityEngine;
public class MamboTrunkStateMachineBehaviour : MamboStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_player.body.animationHelper.PlayAnimationBandanaRun();
	}
}
