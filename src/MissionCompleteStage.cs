/*
 * Completes when the enemy manager reports no remaining enemies and none left in the scene.
 */
using UnityEngine;
public class MissionCompleteStage : Mission
{
	private void Update()
	{
		int numEnemies = EnemyManager.instance.GetNumRemainingEnemies();
		int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
		isComplete |= (numEnemies == 0 && numEnemiesInScene == 0);
	}
}
