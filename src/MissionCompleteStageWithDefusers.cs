/*
 * Requires clearing the stage with at least arg1 defusers collected. It fails when no enemies and
 * no defuser items remain but the count is short, since the target can no longer be reached. It
 * also asks for the base goal to be shown on failure.
 */
using UnityEngine;
public class MissionCompleteStageWithDefusers : Mission
{
	private int _numDefusers;

	private void Start()
	{
		_numDefusers = arg1;
		_showBaseGoalOnFail = true;
	}

	private void Update()
	{
		GameManager gameManager = GameManager.instance;
		int numEnemies = EnemyManager.instance.GetNumRemainingEnemies();
		int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
		int numItemDefusersInScene = EntityManager.instance.GetItemDefusersInScene().Length;
		isComplete |= (numEnemies == 0 && numEnemiesInScene == 0 && gameManager.defusers >= _numDefusers);
		isFailed |= (numEnemies == 0 && numEnemiesInScene == 0 && numItemDefusersInScene == 0 && gameManager.defusers < _numDefusers);
		_progressionText = $": {gameManager.defusers}/{_numDefusers}";
	}
}
