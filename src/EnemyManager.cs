using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance = null;

    [Header("Health Bars")]
    public HealthBar healthBarBasic;
    public HealthBar healthBarBoss;

    [Header("Util")]
    public InGameTargetHUD inGameTargetHUD;

    private EnemySpawner _spawner;

    public float bossHealthPercentage = 1.0f;

    private void Awake()
    {
        // A second manager destroys its whole GameObject and leaves the first one as the instance.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        return;
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate leaves it in
        // place.
        if (instance == this)
        {
            instance = null;
        }
        return;
    }

    private void Start()
    {
        var stage = GameManager.instance.stage;

        // Update and every spawner getter use _spawner, so spawnType must be one of these three.
        switch (stage.spawnType)
        {
            case StageData.SpawnType.StaticSquadron: _spawner = new EnemySpawnerStaticSquadrons(stage.enemies, stage.startOffset); break;
            case StageData.SpawnType.RandomSquadron: _spawner = new EnemySpawnerRandomSquadrons(stage.enemies, stage.numRandomSquadrons, stage.startOffset); break;
            case StageData.SpawnType.Endless: _spawner = new EnemySpawnerEndless(stage.enemies, stage.startOffset); break;
        }

        return;
    }

    /// <summary>
    /// Returns all enemies in scene
    /// </summary>
    public GameObject[] GetEnemiesInScene()
    {
        return GameObject.FindGameObjectsWithTag("Enemy");
    }

    /// <summary>
    /// Returns enemy that has priority for pursuit mode
    /// </summary>
    public Enemy GetPursuitTarget()
    {
        // Returns the first match in FindGameObjectsWithTag order, or null if none. Every object
        // tagged "Enemy" must carry an Enemy component.
        var enemies = GetEnemiesInScene();

        for(int i = 0; i < enemies.Length; i++)
        {
            var e = enemies[i].GetComponent<Enemy>();
            if (e.IsPursuitTarget())
                return e;
        }

        return null;
    }

    public float GetSpawnDistance()
    {
        return _spawner.GetSpawnDistance();
    }

    public int GetNumSquadrons()
    {
        return _spawner.GetNumSquadrons();
    }

    public int GetNumSquadronsCleared()
    {
        return _spawner.GetNumSquadronsCleared();
    }

    public List<EnemySpawner.EnemyInterval> GetEnemyIntervals()
    {
        return _spawner.GetEnemyIntervals();
    }

    private void Update()
    {
        // Spawning only advances during Play, driven by the terrain's travelled distance.
        if (GameManager.instance.GetCurrentState() == GameManager.State.Play)
        {
            _spawner.SpawnEnemy(Terrain2D.GetTerrain2D().distance);
        }

        return;
    }

    public int GetNumRemainingEnemies()
    {
        return _spawner.GetNumRemainingEnemies();
    }

    public Transform InstantiateEnemy(Enemy.Type type, Enemy.ExtraData extraData = null)
    {
        var enemyData = InventoryData.instance.GetEnemyByType(type);
        if (enemyData != null && enemyData.prefabs.Length > 0)
        {
            // Picks a prefab uniformly at random; the int Random.Range excludes its upper bound.
            var prefab = enemyData.prefabs[Random.Range(0, enemyData.prefabs.Length)];
            var enemy = Instantiate(prefab).GetComponent<Enemy>();
            // extraData is set before the enemy's Start runs, so Start can read it.
            enemy.extraData = extraData;
            return enemy.transform;
        }

        // Returns null when the type has no data or no prefabs.
        return null;
    }
}
