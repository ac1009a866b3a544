using UnityEngine;
/// <summary>
/// Upper-body state that puts the weapon back once no target is left.
/// </summary>
public class MamboStateTrunkPutBack : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkPutBack();
	}
}
