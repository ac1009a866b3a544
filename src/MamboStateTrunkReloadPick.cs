using UnityEngine;
/// <summary>
/// Upper-body state of a one-by-one reload that picks the next cartridge.
/// </summary>
public class MamboStateTrunkReloadPick : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkReloadOneByOnePick(_player.reloadSpeed);
	}
}
