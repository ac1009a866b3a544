/*
 * Spawns the convoy prefab at game start when no player extension exists yet, fails when the
 * convoy explodes, and completes once no enemies remain pending or in the scene.
 */
using UnityEngine;

public class MissionProtectConvoy : Mission
{
    private void OnEnable()
    {
        EventManager.instance.onGameStart.AddListener(OnGameStart);
        EventManager.instance.onConvoyExploded.AddListener(OnConvoyExploded);
    }

    private void OnDisable()
    {
        EventManager.instance.onGameStart.RemoveListener(OnGameStart);
        EventManager.instance.onConvoyExploded.RemoveListener(OnConvoyExploded);
    }

    private void OnGameStart()
    {
        var playerExtension = PlayerExtension.GetPlayerExtension();
        // If a tagged extension already exists, no second convoy is instantiated.
        if (playerExtension == null)
        {
            GameObject.Instantiate(EntityManager.instance.convoy);
        }
    }

    private void OnConvoyExploded()
    {
        // Nothing in this class clears the flag again.
        isFailed = true;
    }

    private void Update()
    {
        int numEnemies = EnemyManager.instance.GetNumRemainingEnemies();
        int numEnemiesInScene = EnemyManager.instance.GetEnemiesInScene().Length;
        isComplete |= (numEnemies == 0 && numEnemiesInScene == 0);
    }
}
