using UnityEngine;

/// <summary>
/// The HUD's victory animation: on victory it shows the victory screen, whose animator plays the
/// flash; the flash's clip ends with the event OnFlashFinished.
/// </summary>
public class HUDAnimation : MonoBehaviour
{
	public VictoryHUD victoryHUD;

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
		victoryHUD.gameObject.SetActive(true);
	}
}
