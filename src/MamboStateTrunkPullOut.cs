using UnityEngine;
/// <summary>
/// Upper-body state that pulls the weapon out before aiming.
/// </summary>
public class MamboStateTrunkPullOut : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkPullOut();
	}
}
