/*
 * Fails as soon as any grenade shot is counted, and completes on victory only if none were thrown.
 */
using UnityEngine;
public class MissionCompleteStageWithoutGrenades : Mission
{
	private void Update()
	{
		GameManager gameManager = GameManager.instance;
		bool victory = gameManager.IsGameFinishedWithVictory();
		int grenadeShots = gameManager.grenadeShots;
		isComplete |= (victory && grenadeShots == 0);
		isFailed |= (grenadeShots > 0);
	}
}
