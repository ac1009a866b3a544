/*
 * Fails on the player's first jump, and completes on victory with zero jumps.
 */
using UnityEngine;
public class MissionCompleteStageWithoutJump : Mission
{
	private void Update()
	{
		bool victory = GameManager.instance.IsGameFinishedWithVictory();
		int jumps = Mambo.GetPlayer().jumps;
		isComplete |= (victory && jumps == 0);
		isFailed |= (jumps > 0);
	}
}
