/*
 * Fails if the weapon equipped at Start differs from argWeapon by ident, and otherwise completes
 * on victory. The equipped weapon is read only once.
 */
using UnityEngine;
public class MissionCompleteStageWithWeapon : Mission
{
	private WeaponData _weapon;

	private WeaponData _equippedWeapon;

	private void Start()
	{
		_weapon = argWeapon;
		_equippedWeapon = (WeaponData)PlayerStats.instance.equippedWeapon.item;
	}

	private void Update()
	{
		isFailed |= !_weapon.ident.Equals(_equippedWeapon.ident);
		isComplete |= (!isFailed && GameManager.instance.IsGameFinishedWithVictory());
	}
}
