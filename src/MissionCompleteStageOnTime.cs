/*
 * Completes when all enemies are cleared while mission time remains. It fails once time runs out,
 * unless completion was already set, which then blocks the failure.
 */
using UnityEngine;
public class MissionCompleteStageOnTime : Mission
{
	private void Start()
	{
	}

	private void Update()
	{
		GameManager gameManager = GameManager.instance;
		int numEnemies = EnemyManager.instance.GetNumRemainingEnemies();
		int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
		bool outOfTime = gameManager.missionRemainingTime <= 0f;
		isComplete |= (numEnemies == 0 && numEnemiesInScene == 0 && !outOfTime);
		isFailed |= (!isComplete && outOfTime);
	}
}
