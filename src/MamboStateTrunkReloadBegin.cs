using UnityEngine;
/// <summary>
/// Upper-body state that starts a reload at the player's reload speed: the magazine is pulled out,
/// or the first cartridge taken for one-by-one reloads.
/// </summary>
public class MamboStateTrunkReloadBegin : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		if (_player.body.weaponData.reloadOneByOne)
		{
			_animationTime = _player.body.animationHelper.PlayAnimationTrunkReloadOneByOneBegin(_player.reloadSpeed);
		}
		else
		{
			_animationTime = _player.body.animationHelper.PlayAnimationTrunkReloadBegin(_player.reloadSpeed);
			AudioManager.instance.gameSource.PlayOneShot(_player.body.weaponData.audioClipReloadPullMagazine);
		}
	}
}
