/*
 * Completes when kills by grenade reach the target read from arg1.
 */
using UnityEngine;

public class MissionKillEnemiesByGrenade : Mission
{
    private int _numKills;
    
    private void Start()
    {
        _numKills = arg1;
    }
    
    private void Update()
    {
        var gameManager = GameManager.instance;
        int value = gameManager.GetNumKillsByGrenade();
        isComplete |= value >= _numKills;
        // For example, 2 grenade kills toward a target of 5 shows ": 2/5".
        _progressionText = string.Format(": {0}/{1}", value, _numKills);
    }
}
