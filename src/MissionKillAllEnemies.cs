/*
 * Fails as soon as any mercy is counted; otherwise completes once no enemies remain pending or in
 * the scene.
 */
using UnityEngine;

public class MissionKillAllEnemies : Mission
{
    private void Update()
    {
        var gameManager = GameManager.instance;
        var enemyManager = EnemyManager.instance;

        isFailed |= (gameManager.GetNumMercies() > 0);
        isComplete |= (!isFailed && enemyManager.GetNumRemainingEnemies() == 0 && enemyManager.GetEnemiesInScene().Length == 0);
    }
}
