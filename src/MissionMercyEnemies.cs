/*
 * Completes when the game's mercy count reaches the target from arg1, with progress shown as
 * mercies/target each frame.
 */
using UnityEngine;

public class MissionMercyEnemies : Mission
{
    private int _mercies;
    
    private void Start()
    {
        _mercies = arg1;
    }
    
    private void Update()
    {
        var gameManager = GameManager.instance;
        int value = gameManager.GetNumMercies();
        isComplete |= value >= _mercies;
        _progressionText = string.Format(": {0}/{1}", value, _mercies);
    }
}
