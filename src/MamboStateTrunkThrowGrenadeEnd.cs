/*
 * Finishes a grenade throw by playing the end animation. If a grenade is left, it spawns a player
 * grenade gun whose power scales with the stage's enemy health multiplier, counts the shot and
 * spends one grenade; with none left it only plays the empty sound. throwingGrenade stays set
 * until the state exits.
 */
using UnityEngine;
public class MamboStateTrunkThrowGrenadeEnd : MamboTrunkStateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_animationTime = _player.body.animationHelper.PlayAnimationTrunkThrowGrenadeEnd();
		if (_player.body.grenadeSlot.numGrenades > 0)
		{
			// Example: grenade power 50 and multiplier 300 give round(50 * 300 / 100) = 150.
			int firePower = Mathf.RoundToInt((float)_player.body.equippedStats.grenadePower.value * (float)GameManager.instance.stage.GetEnemyHealthMultiplier(PlayerStats.instance.GetEquippedDPS()) / 100f);
			Gun gun = UnityEngine.Object.Instantiate<Gun>(_player.body.grenadeData.gun);
			_player.body.SetGrenadeGunTransform(gun.transform);
			gun.enemyGun = false;
			gun.firePower = firePower;
			gun.isGrenadeGun = true;
			GameManager.instance.grenadeShots++;
			AudioManager.instance.gameSource.PlayOneShot(_player.body.grenadeData.audioClipOnFire);
			_player.body.grenadeSlot.numGrenades--;
		}
		else
		{
			AudioManager.instance.gameSource.PlayOneShot(_player.body.audioClipEmptyGrenade);
		}
		animator.SetBool("throwingGrenade", true);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("throwingGrenade", false);
	}
}
