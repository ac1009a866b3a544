/*
 * After game victory, completes the mission on any frame where the Convoy on the player extension
 * has full health.
 */
using UnityEngine;

public class MissionFullHealthConvoy : Mission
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
            var playerExtension = PlayerExtension.GetPlayerExtension();
            // With no player extension, or no Convoy on it, that frame is skipped and the check
            // runs again on the next frame.
            var convoy = playerExtension != null ? playerExtension.GetComponent<Convoy>() : null;
            if (convoy != null)
            {
                isComplete |= convoy.healthBar.health >= convoy.healthBar.maxHealth;
            }
        }
    }
}
