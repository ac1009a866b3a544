/*
 * Fails once weapon shots exceed the limit from arg1, and completes on game victory only if it has
 * not failed by then.
 */
using UnityEngine;

public class MissionNumShotsLessThan : Mission
{
    private int _numShots;
    
    private void OnEnable()
    {
        EventManager.instance.onGameVictory.AddListener(OnGameVictory);
    }

    private void OnDisable()
    {
        EventManager.instance.onGameVictory.RemoveListener(OnGameVictory);
    }

    private void OnGameVictory()
    {
        isComplete |= !isFailed;
    }
    
    private void Start()
    {
        _numShots = arg1;
    }
    
    private void Update()
    {
        var gameManager = GameManager.instance;
        int value = gameManager.weaponShots;
        _progressionText = string.Format(": {0}/{1}", value, _numShots);
        // The test is strictly greater, so using exactly the limit (for example 10 of 10) still
        // allows completion.
        isFailed |= (GameManager.instance.weaponShots > _numShots);
    }
}
