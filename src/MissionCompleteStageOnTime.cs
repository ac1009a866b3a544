using UnityEngine;
public class MissionCompleteStageOnTime : Mission
{
	private void Start()
	{
	}

	private void Update()
	{
		GameManager instance = GameManager.instance;
		int num = EnemyManager.instance.GetNumRemainingEnemies();
		int num2 = EnemyManager.instance.GetEnemiesInScene().Length;
		bool num3 = instance.missionRemainingTime <= 0f;
		// Time running out blocks completion. It fails only if the goal wasn't already complete,
		// since the latch is checked first.
		isComplete |= (num == 0 && num2 == 0 && !num3);
		isFailed |= (!isComplete && num3);
	}
}
