using UnityEngine;

/// <summary>
/// The level's HUD canvas: containers for in-game labels and health bars, the message entry, the
/// grenade button and the main mission's progress. It also holds the stage's tutorial while it runs.
/// </summary>
public class CanvasHUD : MonoBehaviour
{
	public Transform inGameHUDContainer;
	public Transform healthBarContainer;
	public MessageEntryHUD messageEntry;
	public GrenadeButtonHUD grenadeButton;

	[Header("Main mission")]
	public MissionRemainingTimeHUD missionRemainingTime;
	public MissionRemainingDefusersHUD missionRemainingDefusers;
	public MissionPursuitTargetHUD missionPursuitTarget;
	public MissionSavePrisonersHUD missionSavePrisoners;
	public MissionKillEnemiesHUD missionKillEnemies;

	private static CanvasHUD _instance;

	public static CanvasHUD GetHUD()
	{
		return _instance;
	}

	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Shows the progress of the main mission's category, the one whose target GameManager sets.
	/// </summary>
	private void Start()
	{
		MissionData.MissionCategory category = GameManager.instance.mainMission.data.category;
		missionRemainingTime.gameObject.SetActive(category == MissionData.MissionCategory.Time);
		missionRemainingDefusers.gameObject.SetActive(category == MissionData.MissionCategory.Defuse);
		missionPursuitTarget.gameObject.SetActive(category == MissionData.MissionCategory.Pursuit);
		missionSavePrisoners.gameObject.SetActive(category == MissionData.MissionCategory.Prisoners);
		missionKillEnemies.gameObject.SetActive(category == MissionData.MissionCategory.KillEnemies);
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
