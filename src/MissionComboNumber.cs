/*
 * Completes once the highest combo count reaches arg1.
 */
using UnityEngine;
public class MissionComboNumber : Mission
{
	private int _combo;

	private void Start()
	{
		_combo = arg1;
	}

	private void Update()
	{
		isComplete |= GameManager.instance.maxCombo >= _combo;
	}
}
