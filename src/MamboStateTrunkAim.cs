using UnityEngine;
/// <summary>
/// Upper-body aim and fire. The weapon turns toward the nearest target at its rotation speed and,
/// once within 5 degrees, fires at its fire rate: each shot spends a bullet and fires the ammo's
/// shots, spread by the weapon's dispersion. A pump-action shot asks for the pump.
/// </summary>
public class MamboStateTrunkAim : MamboTrunkStateMachineBehaviour
{
	private float _angle;
	private float _lastFireTime;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		_player.body.animationHelper.PlayAnimationTrunkAim();
		_angle = animator.GetFloat("aimAngle");
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateUpdate(animator, stateInfo, layerIndex);
		// Without targets the weapon is put back.
		animator.SetBool("aimTargets", _player.shootingTargets.Count > 0);
		if (_player.shootingTargets.Count == 0)
		{
			return;
		}

		WeaponData weaponData = _player.body.weaponData;
		Enemy target = _player.shootingTargets[0];
		Vector2 source = _player.body.weapon.transform.position;
		float targetAngle = Vector2Extension.Angle360(Vector2.right, (Vector2)target.transform.position + target.targetOffset - source);

		// As the iron armor's gun: four times faster turns and shots in bullet time.
		bool bulletTime = GameManager.instance.IsBulletTimeEnabled();
		_angle = Mathf.MoveTowardsAngle(_angle, targetAngle, Time.deltaTime * weaponData.rotationSpeed * (bulletTime ? 4f : 1f));
		animator.SetFloat("aimAngle", _angle);
		_player.body.animationHelper.Aim(_angle);

		// An empty magazine waits for a reload (the reload button, or a cleared squadron).
		Magazine magazine = _player.body.magazine;
		PlayerItemData.PlayerItemLevelStats stats = weaponData.GetCurrentStats();
		if (magazine.numBullets > 0 && Mathf.Abs(Mathf.DeltaAngle(_angle, targetAngle)) < 5f && Time.time - _lastFireTime >= stats.GetFireRate() * (bulletTime ? 0.25f : 1f))
		{
			_lastFireTime = Time.time;
			magazine.numBullets--;
			GameManager.instance.weaponShots++;
			for (int i = 0; i < weaponData.ammo.shots; i++)
			{
				float fireAngle = targetAngle + Random.Range(-weaponData.fireAngleDispersion * 0.5f, weaponData.fireAngleDispersion * 0.5f);
				Vector2 direction = Vector2.right.Rotate(-fireAngle);
				Gun gun = Object.Instantiate(weaponData.gun).GetComponent<Gun>();
				gun.transform.position = source + direction * weaponData.sourceOffset;
				gun.transform.rotation = Quaternion.Euler(0f, 0f, -fireAngle);
				gun.enemyGun = false;
				gun.firePower = stats.firePower.value;
				// As the lucky dodge: a chance of 99 or more is always critical.
				gun.isCritical = Random.Range(1, 100) <= _player.body.equippedStats.criticalChance.value;
				gun.targetPosition = (Vector2)gun.transform.position + direction;
			}
			// The burst follows the weapon.
			Transform burst = Object.Instantiate(weaponData.burst, source + Vector2.right.Rotate(-targetAngle) * weaponData.sourceOffset, Quaternion.Euler(0f, 0f, -targetAngle));
			burst.SetParent(_player.body.weapon.transform);
			AudioManager.PlayOneShotPitched(weaponData.audioClipOnFire);
			if (weaponData.fireAction == WeaponData.FireAction.Pump)
			{
				animator.SetBool("pump", true);
			}
		}
	}
}
