/*
 * arg1 is cast to an enemy type and arg2 is the kill target; completes when kills of that type
 * reach the target, with progress shown as count/target.
 */
using UnityEngine;

public class MissionKillEnemiesByType : Mission
{
    private Enemy.Type _enemyType;
    private int _numKills;
    
    private void Start()
    {
        _enemyType = (Enemy.Type)arg1;
        _numKills = arg2;
    }
    
    private void Update()
    {
        var gameManager = GameManager.instance;
        int value = gameManager.GetNumKillsByEnemyType(_enemyType);
        isComplete |= value >= _numKills;
        _progressionText = string.Format(": {0}/{1}", value, _numKills);
    }
}
