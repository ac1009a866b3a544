using UnityEngine;
public class MissionCompleteStageWithoutJump : Mission
{
	private void Update()
	{
		bool num = GameManager.instance.IsGameFinishedWithVictory();
		int jumps = Mambo.GetPlayer().jumps;
		isComplete |= (num && jumps == 0);
		// Fails on the first jump, even before the stage ends.
		isFailed |= (jumps > 0);
	}
}
