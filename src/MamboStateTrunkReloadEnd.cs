using UnityEngine;
/// <summary>
/// Upper-body state that ends a reload. "reload" stays true for the whole reload, so no other one
/// is asked for, and is cleared on exit.
/// </summary>
public class MamboStateTrunkReloadEnd : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		if (_player.body.weaponData.reloadOneByOne)
		{
			_animationTime = _player.body.animationHelper.PlayAnimationTrunkReloadOneByOneEnd(_player.reloadSpeed);
		}
		else
		{
			_animationTime = _player.body.animationHelper.PlayAnimationTrunkReloadEnd(_player.reloadSpeed);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("reload", false);
	}
}
