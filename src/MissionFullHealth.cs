/*
 * Once the game victory event has fired, checks every frame whether the player's vehicle health
 * bar is at or above its maximum, and marks the mission complete when it is.
 */
using UnityEngine;

public class MissionFullHealth : Mission
{
    private bool _victory;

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
        _victory = true;
    }

    private void Update()
    {
        if (_victory)
        {
            var healthBar = Mambo.GetPlayer().vehicle.GetHealthBar();
            isComplete |= healthBar.health >= healthBar.maxHealth;
        }
    }
}
