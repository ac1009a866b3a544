using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buttons of the Start scene's popups, which stay with the save manager in every scene: the
/// save conflict's two sides, the prompt's Ok and the update panel's Update.
/// </summary>
public static class StartPopups
{
	public static void Build(SaveGameManager saveManager)
	{
		UISaveGameConflict conflict = saveManager.uiSaveGameConflict;
		ButtonIn(conflict.transform, "Local").onClick.AddPersistentListener(conflict.OnLocalButtonClicked);
		ButtonIn(conflict.transform, "Remote").onClick.AddPersistentListener(conflict.OnRemoteButtonClicked);
		ButtonIn(saveManager.uiPrompt.transform, "Ok").onClick.AddPersistentListener(saveManager.uiPrompt.PopForm);
		saveManager.uiPrompt.gameObject.SetActive(false);
		ButtonIn(saveManager.updateGamePanel, "Update").onClick.AddPersistentListener(saveManager.OnUpdateGameButtonClicked);
	}

	static Button ButtonIn(Transform parent, string name)
	{
		return GameScene.Child(parent.gameObject, name).gameObject.AddComponent<Button>();
	}
}
