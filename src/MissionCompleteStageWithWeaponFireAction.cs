/*
 * Fails if the weapon equipped at Start has a fire action other than arg1 cast to FireAction, and
 * otherwise completes on victory.
 */
using UnityEngine;
public class MissionCompleteStageWithWeaponFireAction : Mission
{
	private WeaponData _equippedWeapon;

	private WeaponData.FireAction _fireAction;

	private void Start()
	{
		_equippedWeapon = (WeaponData)PlayerStats.instance.equippedWeapon.item;
		_fireAction = (WeaponData.FireAction)arg1;
	}

	private void Update()
	{
		isFailed |= (_equippedWeapon.fireAction != _fireAction);
		isComplete |= (!isFailed && GameManager.instance.IsGameFinishedWithVictory());
	}
}
