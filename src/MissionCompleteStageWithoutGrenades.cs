using UnityEngine;
public class MissionCompleteStageWithoutGrenades : Mission
{
	private void Update()
	{
		GameManager instance = GameManager.instance;
		bool num = instance.IsGameFinishedWithVictory();
		int grenadeShots = instance.grenadeShots;
		isComplete |= (num && grenadeShots == 0);
		// Fails on the first grenade shot, even before the stage ends.
		isFailed |= (grenadeShots > 0);
	}
}
