// Parts of the level's HUD as the "Game" scene holds them: the reload button and text, the pause button.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level HUD's buttons and panels beyond GameScene.BuildHUD's: the reload button, the text
/// that blinks while the magazine is empty and the pause button.
/// </summary>
public static class LevelHUD
{
	public static void Build(GameObject hud)
	{
		GameObject reload = GameScene.Child(hud, "ReloadButton").gameObject;
		reload.AddComponent<Button>().onClick.AddPersistentListener(reload.AddComponent<ReloadButtonHUD>().OnClick);
		ReloadTextHUD reloadText = GameScene.Child(hud, "ReloadText").gameObject.AddComponent<ReloadTextHUD>();
		reloadText.text = reloadText.gameObject.AddComponent<Text>();
		GameObject pause = GameScene.Child(hud, "PauseButton").gameObject;
		pause.AddComponent<PauseButton>().button = pause.AddComponent<Button>();
	}

	/// <summary>The buttons that call the GameManager: pause (which shows the pause panel) and the panel's restart.</summary>
	public static void Wire(CanvasHUD hud, GameManager manager)
	{
		GameObject panel = hud.GetComponentInChildren<PauseHUD>(true).gameObject;
		Button pause = hud.GetComponentInChildren<PauseButton>(true).button;
		pause.onClick.AddPersistentListener(manager.PauseGame);
		pause.onClick.AddPersistentListener(() => panel.SetActive(true));
		panel.transform.Find("Restart").GetComponent<Button>().onClick.AddPersistentListener(manager.Restart);
	}
}
