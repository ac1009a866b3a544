/*
 * Plays the trunk pump animation and pump sound on entry and, only for pump-action weapons, spawns
 * one shell object partway through the animation.
 */
using UnityEngine;
public class MamboStateTrunkReloadPump : MamboTrunkStateMachineBehaviour
{
	private bool _pumpAmmo;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkPumpEnd(1f);
		AudioManager.instance.gameSource.PlayOneShot(_player.body.weaponData.audioClipPump);
		_pumpAmmo = (_player.body.weaponData.fireAction == WeaponData.FireAction.Pump);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateUpdate(animator, stateInfo, layerIndex);
		// Fires at 35% of the returned animation length, e.g. 0.35 s into a 1 s pump; clearing
		// _pumpAmmo limits it to one shell per entry.
		if (_pumpAmmo && _currentAnimationTime >= _animationTime * 0.35f)
		{
			Transform shell = UnityEngine.Object.Instantiate<Transform>(_player.body.weaponData.ammo.sfx);
			_player.body.SetPumpTransform(shell.transform);
			_pumpAmmo = false;
		}
	}
}
