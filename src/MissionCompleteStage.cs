using UnityEngine;
public class MissionCompleteStage : Mission
{
	private void Update()
	{
		int num = EnemyManager.instance.GetNumRemainingEnemies();
		int num2 = EnemyManager.instance.GetEnemiesInScene().Length;
		// Complete only when none are left to spawn and none remain in the scene.
		isComplete |= (num == 0 && num2 == 0);
	}
}
