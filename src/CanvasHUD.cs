using UnityEngine;

/// <summary>
/// The level's HUD canvas: containers for in-game labels and health bars, the message entry and
/// the grenade button. It also holds the stage's tutorial while it runs.
/// </summary>
public class CanvasHUD : MonoBehaviour
{
	public Transform inGameHUDContainer;
	public Transform healthBarContainer;
	public MessageEntryHUD messageEntry;
	public GrenadeButtonHUD grenadeButton;

	private static CanvasHUD _instance;

	public static CanvasHUD GetHUD()
	{
		return _instance;
	}

	private void Awake()
	{
		_instance = this;
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Places a copy of the stage's tutorial prefab on the HUD; its steps take it from there.
	/// </summary>
	public void CreateTutorial(TutorialHUD tutorial)
	{
		Instantiate(tutorial, transform, false);
	}
}
