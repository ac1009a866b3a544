/*
 * Runs one reload insertion step. It starts the put animation at the player's reload speed and
 * plays the insert sound when that animation length has counted down. Once the slightly longer
 * state time has passed, it loads ammo: cartridge-by-cartridge weapons add one bullet and set
 * putAnotherOne to repeat the step or pump to finish, while other weapons fill the magazine at
 * once. putAnotherOne is cleared on both entry and exit.
 */
using UnityEngine;
public class MamboStateTrunkReloadPut : MamboTrunkStateMachineBehaviour
{
	private float _audioReloadPutRemainingTime;
	private bool _putDone;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		if (_player.body.weaponData.reloadOneByOne)
		{
			_audioReloadPutRemainingTime = _player.body.animationHelper.PlayAnimationTrunkReloadOneByOnePut(_player.reloadSpeed);
			// The state outlasts the animation by 0.08 s here and 0.15 s for magazines, so the
			// sound countdown reaches zero before the load step runs.
			_animationTime = _audioReloadPutRemainingTime + 0.08f;
		}
		else
		{
			_audioReloadPutRemainingTime = _player.body.animationHelper.PlayAnimationTrunkReloadPut(_player.reloadSpeed);
			_animationTime = _audioReloadPutRemainingTime + 0.15f;
		}
		animator.SetBool("putAnotherOne", false);
		_putDone = false;
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateUpdate(animator, stateInfo, layerIndex);
		if (_audioReloadPutRemainingTime > 0f)
		{
			_audioReloadPutRemainingTime -= Time.deltaTime;
			if (_audioReloadPutRemainingTime <= 0f)
			{
				if (_player.body.weaponData.reloadOneByOne)
				{
					AudioManager.instance.gameSource.PlayOneShot(_player.body.weaponData.audioClipReloadPutCartridge);
				}
				else
				{
					AudioManager.instance.gameSource.PlayOneShot(_player.body.weaponData.audioClipReloadPutMagazine);
				}
			}
		}
		if (_currentAnimationTime <= _animationTime)
		{
			return;
		}
		// This runs once per entry, on the first update after the time has passed.
		if (_putDone)
		{
			return;
		}
		_putDone = true;
		if (_player.body.weaponData.reloadOneByOne)
		{
			_player.body.magazine.numBullets++;
			// With maxBullets 6 and 5 loaded, the increment makes 6, so pump is requested instead
			// of another put.
			if (_player.body.magazine.numBullets < _player.body.magazine.maxBullets)
			{
				animator.SetBool("putAnotherOne", true);
			}
			else
			{
				animator.SetBool("pump", true);
			}
			AudioManager.instance.gameSource.PlayOneShot(_player.body.weaponData.audioClipReloadPutCartridge);
		}
		else
		{
			_player.body.magazine.numBullets = _player.body.magazine.maxBullets;
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("putAnotherOne", false);
	}
}
