using UnityEngine;

/// <summary>
/// Root of a stage's tutorial prefab, holding its chain of TutorialSteps (the first one active).
/// When the chain's finish step raises onTutorialFinish, the level goes on to play.
/// </summary>
public class TutorialHUD : MonoBehaviour
{
	private void OnEnable()
	{
		EventManager.instance.onTutorialFinish.AddListener(OnTutorialFinish);
	}

	private void OnDisable()
	{
		EventManager.instance.onTutorialFinish.RemoveListener(OnTutorialFinish);
	}

	private void OnTutorialFinish()
	{
		// Leaving the Tutorial state switches the enemies back on. The level plays with the grenade
		// button that the grenade step hides when it ends.
		if (GameManager.instance.IsPlayingTutorial())
		{
			CanvasHUD.GetHUD().grenadeButton.gameObject.SetActive(true);
			GameManager.instance.StartGame();
		}
	}
}
