/*
 * Completes when the enemy manager reports no remaining enemies and an empty list of enemies in
 * the scene.
 */
using UnityEngine;

public class MissionKillBoss : Mission
{
    private void Update()
    {
        int numEnemies = EnemyManager.instance.GetNumRemainingEnemies();
        int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
        isComplete |= (numEnemies == 0 && numEnemiesInScene == 0);
    }
}
