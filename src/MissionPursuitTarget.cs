/*
 * Once the terrain distance reaches arg1, spawns a single enemy of the type in arg2, marked as the
 * pursuit target. The mission completes when the manager has no pursuit target and no enemies are
 * left in the scene.
 */
using UnityEngine;

public class MissionPursuitTarget : Mission
{
	private float _distance;
	private bool _enemySpawned;

    private void Start()
    {
        _distance = arg1;
        _enemySpawned = false;
    }

    private void Update()
    {
		int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
		// This runs before the spawn step, and _enemySpawned stops an empty scene before the spawn
		// from counting as completion.
		isComplete |= (_enemySpawned && EnemyManager.instance.GetPursuitTarget() == null && numEnemiesInScene == 0);

		float terrainDistance = Terrain2D.GetTerrain2D().distance;
		if (terrainDistance >= _distance && !_enemySpawned)
		{
			Enemy.ExtraData extraData = new Enemy.ExtraData();
			extraData.type = Enemy.ExtraData.Type.PursuitTarget;
			extraData.value = "4.0";
			Transform enemy = EnemyManager.instance.InstantiateEnemy((Enemy.Type)arg2, extraData);
			_enemySpawned = true;

			var enemy_HStay = enemy.GetComponentsInChildren<HorizontalStayMovement>();
			var enemy_VStay = enemy.GetComponentsInChildren<VerticalStayMovement>();
			var enemy_Helicopter = enemy.GetComponentInChildren<EnemyHelicopter>();

			// Ranges of 999999 seconds keep these stay and flying timers from running out during
			// play.
			for (int i = 0; i < enemy_HStay.Length; ++i)
			{
				enemy_HStay[i].stayTime = new RangeFloat(999999.0f, 999999.0f);
			}
			for (int i = 0; i < enemy_VStay.Length; ++i)
			{
				enemy_VStay[i].stayTime = new RangeFloat(999999.0f, 999999.0f);
			}
			if (enemy_Helicopter != null)
			{
				enemy_Helicopter.flyingTime = new RangeFloat(999999.0f, 999999.0f);
			}
		}
    }
}
