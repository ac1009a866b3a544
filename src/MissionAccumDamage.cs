/*
 * Completes once the game's total damage reaches arg1, showing progress as ": total/target".
 */
using UnityEngine;
public class MissionAccumDamage : Mission
{
	private int _damage;

	private void Start()
	{
		_damage = arg1;
	}

	private void Update()
	{
		int totalDamage = GameManager.instance.totalDamage;
		isComplete |= totalDamage >= _damage;
		_progressionText = $": {totalDamage}/{_damage}";
	}
}
