/*
 * Completes once the player's dodge count reaches arg1, showing ": dodges/target".
 */
using UnityEngine;
public class MissionDodgeShots : Mission
{
	private int _dodges;

	private void Start()
	{
		_dodges = arg1;
	}

	private void Update()
	{
		int dodges = Mambo.GetPlayer().dodges;
		isComplete |= dodges >= _dodges;
		_progressionText = $": {dodges}/{_dodges}";
	}
}
