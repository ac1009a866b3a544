/*
 * Plays the first campaign stage end to end through the shared GameTest helpers. Each test reaches
 * the Game scene, advances simulated time with Run and RunUntil, taps HUD buttons and sends hits,
 * then asserts on GameManager, PlayerStats and the HUD. EnterLevel plays the stage as a new
 * player, so the tutorial runs. StartLevel replays it as a player past 1-1 and 1-2, waiting until
 * the runner's animator reaches Run. Some tests then call Restart and load the Start scene to
 * check what PlayerStats still holds after a relaunch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level: the campaign's first stage played in the "Game" scene, reached from the menu as the
/// campaign screen does it. Contacts the physics engine would raise are sent as its messages.
/// </summary>
public class LevelTest : GameTest
{
	/// <summary>
	/// Every test and every progress check goes through this lookup by region and stage order. The
	/// Assert.Same checks against GameManager.stage and UICampaign.welcomeStage depend on it
	/// returning that same object.
	/// </summary>
	static StageData Stage()
	{
		return InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(1);
	}

	/// <summary>Starts the program and, from the menu, enters the stage with taps.</summary>
	void EnterLevel()
	{
		// No campaign progress is set up first, so the stage counts as unplayed and the start tap
		// leads into the tutorial, as the tutorial test asserts.
		EnterStage(Stage());
	}

	/// <summary>A saved player past the tutorials (who has won 1-1 and 1-2) replays the stage: taps
	/// the start panel once it takes taps, then runs until the runner lands from his parachute.</summary>
	void StartLevel()
	{
		// Marking 1-1 and 1-2 as won is what lets the replay skip the tutorial. The start-panel
		// test shows that 1-1 alone is not enough.
		EnterCampaignStage(1, 2);
		// The start panel ignores taps until its delay has passed. The start-panel test shows that
		// 0.6 seconds of simulated time clears that delay.
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		// This waits on animator layer 0 instead of a fixed time, so the steps that follow begin
		// with the runner on foot.
		RunUntil(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
	}

	/// <summary>An enemy's shot of that power touches the runner.</summary>
	static void ShootPlayer(int firePower)
	{
		// The fire power is the damage taken. The roll test shows 10 costs 10 health, so 1000
		// serves as a lethal hit.
		Shoot(Runner().gunCollider, firePower);
	}

	static GameObject[] ShootableEnemies()
	{
		// Enemies for which CanBeShot is false are left out. Tests poll the length of the result
		// to know when their targets are ready.
		return System.Array.FindAll(EnemyManager.instance.GetEnemiesInScene(), e => e.GetComponent<Enemy>().CanBeShot());
	}

	[Fact]
	public void TheTutorialWalksThroughEachStepAndThenPlays()
	{
		EnterLevel();
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		Assert.True(GameManager.instance.IsPlayingTutorial());
		// The enemy manager stays disabled while the tutorial plays and is enabled once
		// WalkTutorial has gone through it.
		Assert.False(EnemyManager.instance.enabled);
		WalkTutorial();
		Assert.True(EnemyManager.instance.enabled);
		Assert.True(CanvasHUD.GetHUD().grenadeButton.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ReachingTheBaseGoalWinsAndTheRewardsAreKept()
	{
		EnterLevel();
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		WalkTutorial();
		// The missions' 150 and the coins the tutorial's two targets dropped (2 each); their kills did the kill mission.
		int money = PlayerStats.instance.currencyMoney + 4;
		ReachGoal();
		Assert.True(GameManager.instance.IsGameFinishedWithVictory());

		VictoryCampaignHUD victory = null;
		// The assignment inside the predicate keeps the found panel for the click below. The wait
		// also requires its next button to be active, since the panel can exist before that.
		RunUntil(() => (victory = Object.FindObjectOfType<VictoryCampaignHUD>()) != null && victory.nextButton.gameObject.activeInHierarchy);
		// Example: with 300 coins after the tutorial, money is 304, and the wallet must read 454
		// on the victory screen.
		Assert.Equal(money + 150, PlayerStats.instance.currencyMoney);
		Click(victory.nextButton);
		UILevelExperienceRewardPanel experience = null;
		RunUntil(() => (experience = Object.FindObjectOfType<UILevelExperienceRewardPanel>()) != null && experience.buttonContinue.gameObject.activeInHierarchy);
		Click(experience.buttonContinue);
		ClaimCurrencies();
		// The win must yield exactly two card claims.
		Assert.Equal(2, ClaimCards());
		RunUntil(() => InScene("Menu"));
		Assert.Equal(1, PlayerStats.instance.playerStatistics.gamesVictory);
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.ParachutistBullseye).kills);
		Assert.Equal(1, PlayerStats.instance.GetEnemyStatistics(Enemy.Type.TruckSoldierTutorial).kills);

		// Restarting and loading Start again mimics a fresh launch, so the checks below show the
		// progress and coins outlasted it.
		Restart();
		SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu"));
		PlayerStats.StageCampaignProgress progress = Stage().GetCampaignProgress();
		Assert.True(progress.mission1Completed);
		Assert.True(progress.mission2Completed);
		Assert.True(progress.mission3Completed);
		Assert.Equal(money + 150, PlayerStats.instance.currencyMoney);
	}

	[Fact]
	public void DyingAndRefusingTheSecondChanceGoesBackToTheMenu()
	{
		StartLevel();
		Land();
		Run(1f);
		ShootPlayer(1000);
		// After 0.2 seconds the animator must be in PreDie, which is the state in which the
		// second-chance panel offers its choice.
		Run(0.2f);
		Assert.True(Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("PreDie"));
		Click(Object.FindObjectOfType<SecondChanceHUD>().panel, "Refuse");
		// Refusing must lead to death within one second of simulated time.
		RunUntil(() => GameManager.instance.IsPlayerDead(), 1f);
		// The body's run slows down as it falls.
		float running = Mathf.Abs(Runner().autoMovementVelocityX);
		Run(0.3f);
		Assert.True(Mathf.Abs(Runner().autoMovementVelocityX) < running);
		// In the Loading scene, welcomeMenu and welcomeStage already name where the menu will
		// open, so they are checked before Menu loads.
		RunUntil(() => InScene("Loading"), 10f);
		Assert.Equal(MenuManager.Type.Campaign, MenuManager.welcomeMenu);
		Assert.Same(Stage(), UICampaign.welcomeStage);
		RunUntil(() => InScene("Menu") && MenuManager.instance != null);
		// After one second in the menu, the campaign screen must show the stage info form for
		// welcomeStage.
		Run(1f);
		Assert.True(((UICampaign)MenuManager.instance.campaign).stageInfo.gameObject.activeSelf);
		// The loss counts as a game played but not as a victory.
		Assert.Equal(1, PlayerStats.instance.playerStatistics.gamesPlayed);
		Assert.Equal(0, PlayerStats.instance.playerStatistics.gamesVictory);
	}

	[Fact]
	public void EnemiesInRangeAreShotTheMagazineReloadsAndTheShotsAreCounted()
	{
		StartLevel();
		Land();
		// Holding the screen keeps the gun firing, and since nothing is hit yet, the magazine runs
		// dry.
		HoldScreen();
		Magazine magazine = Mambo.GetPlayer().body.magazine;
		ReloadTextHUD reloadText = Object.FindObjectOfType<ReloadTextHUD>();

		// The first shots miss: the emptied magazine shows the reload text and the button reloads it.
		RunUntil(() => magazine.numBullets == 0);
		Run(0.1f);
		// An alpha above zero means the reload text is visible. After the reload it must be back
		// to exactly zero.
		Assert.True(reloadText.text.color.a > 0f);
		Click(Object.FindObjectOfType<ReloadButtonHUD>().GetComponent<Button>());
		RunUntil(() => magazine.numBullets == magazine.maxBullets, 2f);
		Run(0.1f);
		Assert.Equal(0f, reloadText.text.color.a);

		// Shots that hit kill; a cleared squadron reloads by itself.
		RunHitting(() => GameManager.instance.GetNumKills() > 0 && magazine.numBullets == magazine.maxBullets);
		Assert.Equal(0, GameManager.instance.GetNumKillsByGrenade());
		RunUntil(() => GameManager.instance.mainMission.isComplete);
		int shots = GameManager.instance.weaponShots;
		// More shots than one magazine holds, because a whole magazine was fired before the manual
		// reload.
		Assert.True(shots > magazine.maxBullets);
		ReachGoal();
		// At the goal, the game's shot count is added both to the player's statistics and to the
		// equipped weapon's.
		Assert.Equal(shots, PlayerStats.instance.playerStatistics.weaponShots);
		Assert.Equal(shots, PlayerStats.instance.GetEquippedWeaponStatistics().shots);
	}

	[Fact]
	public void ThePauseButtonPausesResumeResumesAndRestartReplaysTheStage()
	{
		StartLevel();
		Transform hud = CanvasHUD.GetHUD().transform;
		PauseHUD pause = hud.GetComponentInChildren<PauseHUD>(true);
		Click(hud, "PauseButton");
		Assert.Equal(GameManager.State.Pause, GameManager.instance.GetCurrentState());
		// Pausing stops time with a scale of 0, and Resume sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Click(pause.transform, "Resume");
		Assert.Equal(GameManager.State.Play, GameManager.instance.GetCurrentState());
		Assert.Equal(1f, Time.timeScale);

		Click(hud, "PauseButton");
		Click(pause.transform, "Restart");
		// Restart goes through Loading and back into Game with the same stage, in Init state and
		// with time running.
		RunUntil(() => InScene("Loading"));
		RunUntil(() => InScene("Game") && GameManager.instance != null);
		Assert.Same(Stage(), GameManager.instance.stage);
		Assert.Equal(GameManager.State.Init, GameManager.instance.GetCurrentState());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheHUDShowsTheMainMissionsProgress()
	{
		// The event's easy stage: kill its three jeeps.
		EnterEventStage(info => info.buttonPlayEasy);
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		RunUntil(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
		Land();
		HoldScreen();
		CanvasHUD hud = CanvasHUD.GetHUD();
		// This mission has no time limit, so the remaining-time widget stays hidden. The kill
		// widget shows kills over the target, starting at 0/3.
		Assert.False(hud.missionRemainingTime.gameObject.activeSelf);
		Assert.True(hud.missionKillEnemies.gameObject.activeInHierarchy);
		Assert.Equal("0/3", hud.missionKillEnemies.textRemainingEnemies.text);
		RunHitting(() => GameManager.instance.GetNumKills() == 1);
		// A short run lets the HUD text catch up with the kill.
		Run(0.01f);
		Assert.Equal("1/3", hud.missionKillEnemies.textRemainingEnemies.text);
	}

	[Fact]
	public void ALethalHitOffersASecondChanceOnceAndContinuingPlaysOn()
	{
		StartLevel();
		Land();
		Run(1f);
		ShootPlayer(1000);
		// The second chance stops time. It must come within three seconds of the hit.
		RunUntil(() => Time.timeScale == 0f, 3f);
		Assert.Equal(GameManager.State.SecondChance, GameManager.instance.GetCurrentState());
		Transform panel = Object.FindObjectOfType<SecondChanceHUD>().panel;
		Click(panel, "Continue");
		Assert.Equal(GameManager.State.Play, GameManager.instance.GetCurrentState());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(panel.gameObject.activeSelf);
		RunUntil(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"), 2f);
		// Continuing restores the runner to full health.
		Assert.Equal(Runner().healthBar.maxHealth, Runner().healthBar.health);

		// The chance is spent: the next lethal hit dies.
		Run(1f);
		ShootPlayer(1000);
		RunUntil(() => GameManager.instance.IsPlayerDead(), 1f);
		// On the second lethal hit the panel is not shown again; the runner dies.
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void KillingEnemiesCompletesTheKillMissionAndTheTimeMissionFailsWhenTimeIsOut()
	{
		StartLevel();
		// This waits for both targets to be shootable, so that one grenade blast reaches them
		// both.
		RunUntil(() => ShootableEnemies().Length == 2);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		Gun grenade = null;
		// The grenade gun appears only after the tap. isGrenadeGun picks it out of every Gun in
		// the scene.
		RunUntil(() => (grenade = System.Array.Find(Object.FindObjectsOfType<Gun>(), g => g.isGrenadeGun)) != null, 1f);
		foreach (GameObject enemy in ShootableEnemies())
		{
			Blast(grenade, enemy);
		}
		Run(0.1f);
		Assert.Equal(2, GameManager.instance.GetNumKillsByGrenade());
		Assert.True(GameManager.instance.subMission1.isComplete);
		Assert.False(GameManager.instance.subMission2.isFailed);
		// The time mission fails once its limit passes without the goal being reached. Its wait is
		// capped at 60 seconds.
		RunUntil(() => GameManager.instance.subMission2.isFailed, 60f);
		Assert.False(GameManager.instance.subMission2.isComplete);
	}

	// Rules the level rests on ----------------------------------------------------------------

	[Fact]
	public void TheStartPanelTakesOneTapAfterItsDelayAndAReplaySkipsTheTutorial()
	{
		EnterLevel();
		Button start = Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>();
		// A tap before the delay changes nothing: the state stays Init.
		start.onClick.Invoke();
		Assert.Equal(GameManager.State.Init, GameManager.instance.GetCurrentState());
		Run(0.6f);
		start.onClick.Invoke();
		Assert.Equal(GameManager.State.Tutorial, GameManager.instance.GetCurrentState());
		Assert.False(start.gameObject.activeInHierarchy);

		// A player who has completed the stage's main mission (and the next stage's, past the campaign tutorial) sees the panel and plays at once.
		Stage().GetCampaignProgress().mission1Completed = true;
		InventoryData.instance.GetRegionByOrder(1).GetStageByOrder(2).GetCampaignProgress().mission1Completed = true;
		GameManager.instance.GoHome();
		RunUntil(() => InScene("Menu") && MenuManager.instance != null);
		// The home screen is given 1.5 seconds before its campaign button is tapped.
		Run(1.5f);
		Click(MenuManager.instance.home.transform, "ButtonCampaign");
		PlayStage(Stage());
		MissionStartPanelHUD panel = Object.FindObjectOfType<MissionStartPanelHUD>();
		Run(0.6f);
		Assert.True(panel.panel.gameObject.activeSelf);
		// The second mission's reward row must offer the ArmorSecond item.
		Assert.Equal("ArmorSecond", panel.missionRow2.rewardsContainer.GetComponentInChildren<UIPackShopRow>().blueprint.playerItem.ident);
		Click(panel.GetComponent<Button>());
		Assert.Equal(GameManager.State.Play, GameManager.instance.GetCurrentState());
		Assert.Null(Object.FindObjectOfType<TutorialHUD>());

		// At 25 frames a second too, the parachute sets the runner down at the end of its path.
		for (float time = 0f; !Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"); time += 1f / 25f)
		{
			// The loop allows 5 seconds of 0.04-second frames, about 125 frames, before it fails.
			Assert.True(time < 5f, "still under the parachute");
			Engine.Frame(1f / 25f);
		}
	}

	[Fact]
	public void ARollDodgesShotsAndAHitLeavesTheRunnerUnhurtForAMoment()
	{
		StartLevel();
		Land();
		Run(1f);
		HealthBar health = Runner().healthBar;
		int full = health.health;

		// A swipe down rolls: the shot is dodged.
		Swipe(-140f);
		// Swiping down by 140 units starts the roll, and the shot that lands during it leaves
		// health unchanged.
		Assert.True(Mambo.GetPlayer().isDodging);
		ShootPlayer(10);
		Assert.Equal(full, health.health);
		Assert.Equal(1, Mambo.GetPlayer().dodges);
		Assert.Equal(1, Mambo.GetPlayer().rolls);

		RunUntil(() => !Mambo.GetPlayer().isDodging, 1f);
		Run(1f);
		// The first hit costs 10, and the second, sent straight after it, costs nothing. Example:
		// from 100, health reaches 90 and then stays at 90.
		ShootPlayer(10);
		ShootPlayer(10);
		Assert.Equal(full - 10, health.health);
		Run(1f);
		// One second later hits count again, so health ends 20 below full, 80 in that example.
		ShootPlayer(10);
		Assert.Equal(full - 20, health.health);
	}

	[Fact]
	public void AReplayPaysOnlyTheMissionsNotRewardedBeforeAndKeepsTheCollectedMoney()
	{
		EnterMenu();
		PlayerStats.StageCampaignProgress progress = Stage().GetCampaignProgress();
		// Missions 1 and 3 count as rewarded before this run. Only mission 2 could pay now, and it
		// fails.
		progress.mission1Completed = true;
		progress.mission3Completed = true;
		int money = PlayerStats.instance.currencyMoney;
		int gold = PlayerStats.instance.currencyGold;
		Click(MenuManager.instance.home.transform, "ButtonCampaign");
		PlayStage(Stage());
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		Land();
		HoldScreen();

		// One jeep destroyed drops its two coins; the kill mission (two) stays undone.
		RunUntil(() => ShootableEnemies().Length > 0);
		// A big explosion gun with its fire power raised to 1000 destroys the first shootable jeep
		// in a single blast.
		Gun blast = Object.Instantiate(GunManager.instance.gunExplosionBig).GetComponent<Gun>();
		blast.firePower = 1000;
		Blast(blast, ShootableEnemies()[0]);
		ReachGoal();

		VictoryCampaignHUD victory = null;
		RunUntil(() => (victory = Object.FindObjectOfType<VictoryCampaignHUD>()) != null && victory.nextButton.gameObject.activeInHierarchy);
		Assert.True(victory.missionHUD1.rewardedMark.gameObject.activeSelf);
		Assert.True(victory.missionHUD2.failMark.gameObject.activeSelf);
		Assert.True(victory.missionHUD3.rewardedMark.gameObject.activeSelf);
		// Only the jeep's two coins are added, with no mission money and no gold. Example: 300
		// becomes 302.
		Assert.Equal(money + 2, PlayerStats.instance.currencyMoney);
		Assert.Equal(gold, PlayerStats.instance.currencyGold);
		Click(victory.nextButton);
		RunUntil(() => InScene("Menu"));

		Restart();
		SceneManager.LoadScene("Start");
		RunUntil(() => InScene("Menu"));
		Assert.Equal(money + 2, PlayerStats.instance.currencyMoney);
	}

	[Fact]
	public void GoingToTheBackgroundPausesOnlyAPlayingLevelAndResumingKeepsItsBulletTime()
	{
		EnterLevel();
		Run(0.6f);
		// Going to the background before the start tap leaves the level in Init rather than
		// pausing it.
		Engine.ApplicationPause(true);
		Assert.Equal(GameManager.State.Init, GameManager.instance.GetCurrentState());
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
		WalkTutorial();

		// Bullet time is enabled for 3 seconds, and the background pause comes in the middle of
		// it.
		GameManager.instance.EnableBulletTime(3f);
		Engine.ApplicationPause(true);
		Assert.Equal(GameManager.State.Pause, GameManager.instance.GetCurrentState());
		Assert.Equal(0f, Time.timeScale);
		Run(0.5f);
		PauseHUD pause = Object.FindObjectOfType<PauseHUD>();
		// A pause caused by the background shows the pause form with its home button hidden.
		Assert.False(pause.homeButton.gameObject.activeSelf);
		float played = GameManager.instance.elapsedPlayedTime;
		Run(5f);
		// Five seconds while paused add nothing to the played time.
		Assert.Equal(played, GameManager.instance.elapsedPlayedTime);

		Click(pause.transform, "Resume");
		Assert.False(pause.gameObject.activeSelf);
		Assert.Equal(GameManager.State.Play, GameManager.instance.GetCurrentState());
		// Resuming brings back the bullet-time scale, not 1, until bullet time ends within the
		// 4-second wait.
		Assert.Equal(GameManager.instance.GetBulletTimeScale(), Time.timeScale);
		RunUntil(() => !GameManager.instance.IsBulletTimeEnabled(), 4f);
		Assert.Equal(1f, Time.timeScale);
	}
}
