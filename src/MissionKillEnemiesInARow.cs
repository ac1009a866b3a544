/*
 * Completes once the game's best kill streak so far reaches the count read from arg1.
 */
using UnityEngine;

public class MissionKillEnemiesInARow : Mission
{
    private int _killsInARow;
    
    private void Start()
    {
        _killsInARow = arg1;
    }
    
    private void Update()
    {
        isComplete |= (GameManager.instance.maxKillsInARow >= _killsInARow);
    }
}
