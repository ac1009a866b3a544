/*
 * Completes once the best combo damage reaches arg1.
 */
using UnityEngine;
public class MissionComboDamage : Mission
{
	private int _damage;

	private void Start()
	{
		_damage = arg1;
	}

	private void Update()
	{
		isComplete |= GameManager.instance.maxComboDamage >= _damage;
	}
}
