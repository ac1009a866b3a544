// Parts of the level's HUD as the "Game" scene holds them: the reload button and text.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level HUD's buttons and panels beyond GameScene.BuildHUD's: the reload button and the
/// text that blinks while the magazine is empty.
/// </summary>
public static class LevelHUD
{
	public static void Build(GameObject hud)
	{
		GameObject reload = GameScene.Child(hud, "ReloadButton").gameObject;
		reload.AddComponent<Button>().onClick.AddPersistentListener(reload.AddComponent<ReloadButtonHUD>().OnClick);
		ReloadTextHUD reloadText = GameScene.Child(hud, "ReloadText").gameObject.AddComponent<ReloadTextHUD>();
		reloadText.text = reloadText.gameObject.AddComponent<Text>();
	}
}
