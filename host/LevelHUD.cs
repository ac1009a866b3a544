// Parts of the level's HUD as the "Game" scene holds them: the reload button and text, the pause button, the main mission's progress, the second chance.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level HUD's buttons and panels beyond GameScene.BuildHUD's: the reload button, the text
/// that blinks while the magazine is empty, the pause button, the progress of each mission
/// category that has a target (off until the HUD shows the main mission's) and the second chance
/// panel with its continue and refuse buttons.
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

		CanvasHUD canvas = hud.GetComponent<CanvasHUD>();
		MissionRemainingTimeHUD time = canvas.missionRemainingTime = Mission<MissionRemainingTimeHUD>(hud, "MissionRemainingTime");
		time.textRemainingTime = Label(time);
		time.lastSecondsAnimation = time.incrementAnimation = MenuScene.StillAnimation(time.textRemainingTime);
		MissionRemainingDefusersHUD defusers = canvas.missionRemainingDefusers = Mission<MissionRemainingDefusersHUD>(hud, "MissionRemainingDefusers");
		defusers.textRemainingDefusers = Label(defusers);
		defusers.valueChangedAnimation = MenuScene.StillAnimation(defusers.textRemainingDefusers);
		defusers.completedGlow = GameScene.Child(defusers.gameObject, "CompletedGlow");
		defusers.spriteMessageDefuser = GameScene.BlankSprite();
		MissionPursuitTargetHUD pursuit = canvas.missionPursuitTarget = Mission<MissionPursuitTargetHUD>(hud, "MissionPursuitTarget");
		pursuit.pursuitRoot = GameScene.Child(pursuit.gameObject, "Pursuit");
		pursuit.targetAcquiredRoot = GameScene.Child(pursuit.gameObject, "TargetAcquired");
		pursuit.targetDestroyedRoot = GameScene.Child(pursuit.gameObject, "TargetDestroyed");
		pursuit.textRemainingDistance = Label(pursuit.pursuitRoot);
		MissionSavePrisonersHUD prisoners = canvas.missionSavePrisoners = Mission<MissionSavePrisonersHUD>(hud, "MissionSavePrisoners");
		prisoners.textRemainingPrisoners = Label(prisoners);
		prisoners.valueChangedAnimation = MenuScene.StillAnimation(prisoners.textRemainingPrisoners);
		prisoners.spriteMessagePrisoner = GameScene.BlankSprite();
		MissionKillEnemiesHUD kills = canvas.missionKillEnemies = Mission<MissionKillEnemiesHUD>(hud, "MissionKillEnemies");
		kills.textRemainingEnemies = Label(kills);
		kills.valueChangedAnimation = MenuScene.StillAnimation(kills.textRemainingEnemies);

		SecondChanceHUD secondChance = GameScene.Child(hud, "SecondChance").gameObject.AddComponent<SecondChanceHUD>();
		secondChance.panel = GameScene.Child(secondChance.gameObject, "Panel");
		secondChance.panel.gameObject.SetActive(false);
		GameScene.Child(secondChance.panel.gameObject, "Continue").gameObject.AddComponent<Button>().onClick.AddPersistentListener(secondChance.OnContinueButtonClicked);
		GameScene.Child(secondChance.panel.gameObject, "Refuse").gameObject.AddComponent<Button>().onClick.AddPersistentListener(secondChance.OnRefuseButtonClicked);
	}

	/// <summary>A mission's progress, off until the HUD shows it.</summary>
	static T Mission<T>(GameObject hud, string name) where T : Component
	{
		Transform mission = GameScene.Child(hud, name);
		mission.gameObject.SetActive(false);
		return mission.gameObject.AddComponent<T>();
	}

	static Text Label(Component parent)
	{
		return GameScene.Child(parent.gameObject, "Text").gameObject.AddComponent<Text>();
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
