using UnityEngine;
public class MissionCompleteStageWithDefusers : Mission
{
	private int _numDefusers;

	private void Start()
	{
		_numDefusers = arg1;
		// Shows the bare goal after failure.
		_showBaseGoalOnFail = true;
	}

	private void Update()
	{
		GameManager instance = GameManager.instance;
		int num = EnemyManager.instance.GetNumRemainingEnemies();
		int num2 = EnemyManager.instance.GetEnemiesInScene().Length;
		int num3 = EntityManager.instance.GetItemDefusersInScene().Length;
		// Clearing the stage completes the goal only with enough defusers picked up.
		isComplete |= (num == 0 && num2 == 0 && instance.defusers >= _numDefusers);
		// Fails once the stage is clear, no defuser items remain, and the count is short, e.g. 2/3
		// with none left.
		isFailed |= (num == 0 && num2 == 0 && num3 == 0 && instance.defusers < _numDefusers);
		_progressionText = $": {instance.defusers}/{_numDefusers}";
	}
}
