/*
 * Once no enemies remain pending or in the scene, completes if released prisoners reach arg1, and
 * fails if they fall short and no item defusers are left; progress shows released/target.
 */
using UnityEngine;

public class MissionSavePrisoners : Mission
{
    private int _prisoners;

    private void Start()
    {
        _prisoners = arg1;
        _showBaseGoalOnFail = true;
    }

    private void Update()
    {
        var gameManager = GameManager.instance;
        int numEnemies = EnemyManager.instance.GetNumRemainingEnemies();
        int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
		int numItemDefusersInScene = EntityManager.instance.GetItemDefusersInScene().Length;
        isComplete |= (numEnemies == 0 && numEnemiesInScene == 0 && gameManager.prisonersReleased >= _prisoners);
        // While a defuser is still in the scene, failure stays open.
        isFailed |= (numEnemies == 0 && numEnemiesInScene == 0 && numItemDefusersInScene == 0 && gameManager.prisonersReleased < _prisoners);
        _progressionText = string.Format(": {0}/{1}", gameManager.prisonersReleased, _prisoners);
    }
}
