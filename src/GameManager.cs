/*
 * Runs one play session of a stage: it picks the stage, adds its mission components, places the
 * parallax and goal, and then runs a state machine that controls time scale, audio snapshots,
 * screen sleep and scene changes. The MonsterLove state machine calls the methods named
 * State_Enter, State_Update and State_Exit on state changes and every frame, and the public Start,
 * Pause, Die and Victory methods only switch states. Other scripts report kills, mercies, damage
 * and shots here, and these counters feed combo tracking during Play and are added to persistent
 * PlayerStats when the run ends in death or victory. Bullet time is a real-time countdown that the
 * Play and Tutorial updates tick down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MonsterLove.StateMachine;
using SmartLocalization;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Scene singleton set in Awake and cleared in OnDestroy; a second GameManager destroys its own
	/// GameObject.
	/// </summary>
	public static GameManager instance = null;

	/// <summary>
	/// Slowed time scale used in bullet time; SetTimeScale also scales fixedDeltaTime, so 0.1 gives
	/// 0.002 seconds per physics step.
	/// </summary>
	private const float BULLET_TIME_SCALE = 0.1f;
	private const float BULLET_TIME_TRANSITION_TIME = 0.1f;
	/// <summary>
	/// Real seconds Die_NextScene waits before loading the menu; each Die call overwrites it.
	/// </summary>
	private float _dieWaitingTimeBeforeChangeScene = 6.0f;

	public enum State {
		Init,
		Tutorial,
		Play,
		Pause,
		SecondChance,
		Die,
		Victory
	};

	//-- Params set from other scripts and then read on Awake ------------------------------------

	public static StageData loadingStage;

	//--------------------------------------------------------------------------------------------

	public StageData stage;

	[Header("Stats")]
	[SerializeField] [Range(0f, 1f)] private float _difficulty;

	/// <summary>
	/// Setter clamps to 0..1, so setting 1.4 stores 1; Awake writes the field directly from the
	/// stage.
	/// </summary>
	public float difficulty
	{
		get { return _difficulty; }
		set { _difficulty = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Complement of difficulty, e.g. 0.3 gives 0.7.
	/// </summary>
	public float difficultyInverse
	{
		get { return 1f - _difficulty; }
	}

	public int money;
	public int gold;

	public bool diedOnce;
	/// <summary>
	/// Set by other scripts; Die_Update only starts slowing time once this is true.
	/// </summary>
	public bool dieAnimationPlayed;

	/// <summary>
	/// Set after the death wait ends, which stops Die_Update from slowing time any further.
	/// </summary>
	private bool _dieTransitionPlayed = false;

	//-- Missions ---------------------------------

	[Header("Missions")]
	public Mission mainMission;
	public Mission subMission1;
	public Mission subMission2;

	private float _elapsedPlayedTime;
	public float elapsedPlayedTime
	{
		get { return _elapsedPlayedTime; }
	}

	/// <summary>
	/// Countdown in scaled seconds that is only active while above zero; Awake sets it only for
	/// Time missions.
	/// </summary>
	private float _missionRemainingTime;
	public float missionRemainingTime
	{
		get { return _missionRemainingTime; }
	}

	//-- Defusers ---------------------------------

	private int _targetDefusers;
	public int targetDefusers
	{
		get { return _targetDefusers; }
	}

	public int defusers;

	//-- Prisoners --------------------------------

	private int _targetPrisoners;
	public int targetPrisoners
	{
		get { return _targetPrisoners; }
	}

	public int prisonersReleased;

	//-- Enemies ----------------------------------

	private int _targetEnemyKills;
	public int targetEnemyKills
	{
		get { return _targetEnemyKills; }
	}

	/// <summary>
	/// One-shot flag: Play_Update clears it after destroying the enemies once the main mission is
	/// complete.
	/// </summary>
	private bool _destroyEnemiesInSceneAfterMainMissionIsCompleted;

	//-- Bullet Time -----------------------------

	[Header("UI")]
	public Transform pauseHUD;

	/// <summary>
	/// Time scale captured on entering Pause and restored on exit, so pausing during bullet time
	/// resumes at 0.1.
	/// </summary>
	private float _lastResumedTimeScale;

	/// <summary>
	/// Bullet time left in unscaled seconds; any value above zero means bullet time is on.
	/// </summary>
	private float _bulletTimeRemaining;

	// KILLS –––––––––––––––––––––––––

	private List<EnemyKill> _kills = new List<EnemyKill>();

	/// <summary>
	/// Counts kills with no Play_Update tick between them, because only Play_Update moves
	/// _elapsedLastKill off zero.
	/// </summary>
	private int _killsInARow;
	public int killsInARow
	{
		get { return _killsInARow; }
	}

	private int _maxKillsInARow;
	public int maxKillsInARow
	{
		get { return _maxKillsInARow; }
	}

	private Vector2 _lastKillPosition = Vector2.zero;
	public Vector2 lastKillPosition
	{
		get { return _lastKillPosition; }
	}

	// MERCIES –––––––––––––––––––––––

	private List<EnemyMercy> _mercies = new List<EnemyMercy>();

	// DAMAGE ––––––––––––––––––––––––

	private int _totalDamage;
	public int totalDamage
	{
		get { return _totalDamage; }
	}

	private int _maxCombo;
	public int maxCombo
	{
		get { return _maxCombo; }
	}

	private int _maxComboDamage;
	public int maxComboDamage
	{
		get { return _maxComboDamage; }
	}

	private int _combo;
	public int combo
	{
		get { return _combo; }
	}

	/// <summary>
	/// Damage banked into the running combo; it grows by _lastComboDamage at each kill and resets
	/// with _combo.
	/// </summary>
	private int _comboDamage;
	public int comboDamage
	{
		get { return _comboDamage; }
	}

	/// <summary>
	/// Starts high so the first damage and the first kill are not treated as following a recent
	/// one.
	/// </summary>
	private float _elapsedLastDamage = 100f;
	private float _elapsedLastKill = 100f;

	/// <summary>
	/// Damage dealt since the last kill; it drops to zero after 2 seconds without damage or when a
	/// kill banks it.
	/// </summary>
	private int _lastComboDamage;

	// STATS –––––––––––––––––––––––––

	[HideInInspector] public int weaponShots;
	[HideInInspector] public int grenadeShots;

	//-- Terrain And Water ------------------------------------------------------------------------

	[Header("Terrain and Water")]
	public float terrainAndWaterHeightPercInUltraWideDevices = 0.8f;

	//FTUE ---------------------
	private bool _playBulletTimeSound = false;
	/// <summary>
	/// Keeps the mid-stage FTUE event to one send per session.
	/// </summary>
	private bool _FTUEMidStageSent = false;

	// FSM –––––––––––––––––––––––––––

	private StateMachine<State> _fsm;

	// MonoBehaviour functions ––––––––––––––––––––––––––––––––––––––––––––––––––

	private void Awake() {
		// Only the first instance sets up the session; a duplicate skips all setup and is
		// destroyed.
		if (instance == null) {
			instance = this;

			// A stage handed over through the static field replaces the one set in the inspector.
			if (loadingStage != null) {
				stage = loadingStage;
			}

			_difficulty = stage.difficulty;

			// Entering Init here makes IsGameStarted false until StartTutorial or StartGame runs.
			_fsm = StateMachine<State>.Initialize(this);
			_fsm.ChangeState(State.Init);

			// Campaign missions start complete and rewarded when saved progress says so; special
			// events get one mission and no sub missions.
			if (stage.IsCampaign()) {
				PlayerStats.StageCampaignProgress p = stage.GetCampaignProgress();

				mainMission = AddMissionComponent(stage.campaign.mission1, p.mission1Completed);
				subMission1 = AddMissionComponent(stage.campaign.mission2, p.mission2Completed);
				subMission2 = AddMissionComponent(stage.campaign.mission3, p.mission3Completed);

			} else if (stage.IsSpecialEvent()) {
				mainMission = AddMissionComponent(stage.specialEvent.mission, false);

				subMission1 = null;
				subMission2 = null;
			}

			// The main mission is reset every session even if saved progress marks it complete, so
			// it has to be done again in each run.
			mainMission.isComplete = false;

			// arg1 of the main mission becomes the single target that matches its category:
			// seconds, defusers, prisoners or kills.
			if (mainMission.data.category == MissionData.MissionCategory.Time) {
				_missionRemainingTime = mainMission.arg1;
			}

			if (mainMission.data.category == MissionData.MissionCategory.Defuse) {
				_targetDefusers = mainMission.arg1;
			}

			if (mainMission.data.category == MissionData.MissionCategory.Prisoners) {
				_targetPrisoners = mainMission.arg1;
			}

			if (mainMission.data.category == MissionData.MissionCategory.KillEnemies) {
				_targetEnemyKills = mainMission.arg1;
			}

			_destroyEnemiesInSceneAfterMainMissionIsCompleted = mainMission.data.destroyEnemiesInSceneAfterComplete;


			// The stage parallax is created only when no object tagged Parallax already exists in
			// the scene.
			if (GameObject.FindGameObjectWithTag("Parallax") == null) {
				Instantiate(stage.parallax.parallax);
			}

			Debug.Log(GameObject.FindGameObjectWithTag("Parallax").name);

			Instantiate(stage.parallax.baseGoal);

		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	void OnEnable() {
		DeltaDNAManager.SendScreenChangeEvent(DeltaDNAManager.Screen.Game);
	}

	/// <summary>
	/// Clears the singleton only if this object holds it, so destroying a duplicate leaves the live
	/// instance in place.
	/// </summary>
	private void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// When the app goes to the background during Play, the game pauses and shows the pause HUD;
	/// Tutorial and other states are left running.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			if (_fsm.State == State.Play) {

				PauseGame();
				pauseHUD.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Puts audio and time back to normal before a scene load, since time scale persists across
	/// scenes.
	/// </summary>
	private void ClearAudioAndTimeScale() {
		AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);
		SetTimeScale(1f);
	}

	// Common functions ––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	public bool IsGameStarted() {
		return _fsm.State != State.Init;
	}

	public bool IsPlayerDead() {
		return _fsm.State == State.Die;
	}

	public bool IsGameFinishedWithVictory() {
		return _fsm.State == State.Victory;
	}

	/// <summary>
	/// Reports the mission as abandoned and reloads the Game scene.
	/// </summary>
	public void Restart() {
		DeltaDNAManager.SendMissionAbandonEvent();

		ClearAudioAndTimeScale();

		Loading.LoadNextScene("Game");
	}

	public void GoHome() {
		DeltaDNAManager.SendMissionAbandonEvent();

		ClearAudioAndTimeScale();

		Loading.LoadNextScene("Menu");
	}


	// Misssions functions –––––––––––––––––––––––––––––––––––––––––––––––––––––

	private Mission AddMissionComponent(StageMission sm, bool completed) {
		// Adds the component type named by the mission data and copies the stage's args into it;
		// the completed flag sets both isComplete and isRewarded.
		Mission mission = gameObject.AddComponent(sm.data.mission.Type) as Mission;

		mission.data = sm.data;
		mission.isComplete = completed;
		mission.isRewarded = completed;
		mission.isFailed = false;

		mission.arg1 = sm.arg1;
		mission.arg2 = sm.arg2;
		mission.argWeapon = sm.argWeapon;

		return mission;
	}

	public void AddMissionRemainingTime(float time) {
		// Extra time is ignored once the countdown has expired or was never started.
		if (_missionRemainingTime > 0.0f) {
			_missionRemainingTime += time;
		}
	}

	// Kills functions –––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	public int GetNumKills() {
		return _kills.Count;
	}

	public int GetNumKillsByEnemyType(Enemy.Type type) {
		int num = 0;

		for (var i = 0; i < _kills.Count; ++i) {
			if (_kills[i].enemyType == type) {
				num++;
			}
		}

		return num;
	}

	public int GetNumKillsByVehicleType(VehicleData.Type type) {
		int num = 0;

		for (var i = 0; i < _kills.Count; ++i) {
			if (_kills[i].vehicleType == type) {
				num++;
			}
		}

		return num;
	}

	public int GetNumKillsByGrenade() {
		int num = 0;

		for (var i = 0; i < _kills.Count; ++i) {
			if (_kills[i].isGrenadeGun) {
				num++;
			}
		}

		return num;
	}

	/// <summary>
	/// _elapsedLastKill equal to zero means another kill came before Play_Update ticked, so the row
	/// grows; otherwise it restarts at 1.
	/// </summary>
	public void AddKill(EnemyKill kill, Vector2 position) {

		_kills.Add(kill);
		_lastKillPosition = position;

		if (_elapsedLastKill == 0f) {
			_killsInARow++;
		} else {
			_killsInARow = 1;
		}

		_maxKillsInARow = Mathf.Max(_maxKillsInARow, _killsInARow);
		_elapsedLastKill = 0f;

		// Combo example: 30 damage then a kill gives combo 1 and comboDamage 30; 20 more damage
		// and a kill within 2 seconds give combo 2 and comboDamage 50.
		_combo++;
		_comboDamage += _lastComboDamage;
		_lastComboDamage = 0;

		// Records are only kept for real combos, so a single kill never sets maxCombo or
		// maxComboDamage.
		if (_combo > 1) {
			_maxCombo = Mathf.Max(_maxCombo, _combo);
			_maxComboDamage = Mathf.Max(_maxComboDamage, _comboDamage);
		}
	}

	// Mercies functions ––––––––––––––––––––––––––––––––––––––––––––––––––––––

	public int GetNumMercies() {
		return _mercies.Count;
	}

	public void AddMercy(EnemyMercy mercy) {
		_mercies.Add(mercy);
	}

	// Damage functions –––––––––––––––––––––––––––––––––––––––––––––––––––––––

	public void AddDamage(int damage) {
		// Resets the 2-second window that keeps _lastComboDamage alive.
		_lastComboDamage += damage;
		_elapsedLastDamage = 0f;
		_totalDamage += damage;
	}

	// Bullet Time functions ––––––––––––––––––––––––––––––––––––––––––––––––––

	private void SetTimeScale(float timeScale) {
		// Scaling fixedDeltaTime with timeScale keeps the number of physics steps per rendered
		// frame the same; at 0 the physics step is 0 too.
		Time.timeScale = timeScale;
		Time.fixedDeltaTime = 0.02f * Time.timeScale; // 0.02 is the default value of fixedDeltaTime https://docs.unity3d.com/ScriptReference/Time-fixedDeltaTime.html
	}

	public float GetBulletTimeScale() {
		return BULLET_TIME_SCALE;
	}

	public bool IsBulletTimeEnabled() {
		return _bulletTimeRemaining > 0f;
	}

	public void EnableBulletTime(float duration, bool playEffects = false) {
		// While bullet time is on, a new request only extends it: 0.3 left with a request of 1
		// gives 1, and a request of 0.2 keeps 0.3.
		if (IsBulletTimeEnabled()) {
			_bulletTimeRemaining = Mathf.Max(_bulletTimeRemaining, duration);

		} else {
			_bulletTimeRemaining = duration;

			SetTimeScale(BULLET_TIME_SCALE);
			AudioManager.instance.bulletTimeMixerSnapshot.TransitionTo(BULLET_TIME_TRANSITION_TIME);

			// Only the first activation chooses whether the reverse sound plays when bullet time
			// runs out.
			_playBulletTimeSound = playEffects;

			if (playEffects) {
				AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipBulletTime);
				EventManager.instance.onBulletTimeEffects.Invoke();
			}
		}
	}

	/// <summary>
	/// Pause and Resume change time scale and audio but keep _bulletTimeRemaining, so the countdown
	/// continues.
	/// </summary>
	public void PauseBulletTime() {
		if (IsBulletTimeEnabled()) {
			SetTimeScale(1f);
			AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);
		}
	}

	public void ResumeBulletTime() {
		if (IsBulletTimeEnabled()) {
			SetTimeScale(BULLET_TIME_SCALE);
			AudioManager.instance.bulletTimeMixerSnapshot.TransitionTo(0.01f);
		}
	}

	/// <summary>
	/// Ends bullet time at once without the reverse sound.
	/// </summary>
	public void StopBulletTime() {
		if (IsBulletTimeEnabled()) {
			_bulletTimeRemaining = 0f;

			SetTimeScale(1f);
			AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);
		}
	}

	// FSM states ––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	public void StartTutorial() {
		EventManager.instance.onTutorialStart.Invoke();
		_fsm.ChangeState(State.Tutorial);
		DeltaDNAManager.SendFTUE("Tutorial_Start");
	}

	public bool IsPlayingTutorial() {
		return _fsm.State == State.Tutorial;
	}

	/// <summary>
	/// The level start event is sent only for campaign stages in region 1.
	/// </summary>
	public void StartGame() {
		EventManager.instance.onGameStart.Invoke();
		_fsm.ChangeState(State.Play);

		if (stage.IsCampaign() && stage.campaign.region == 1) {
			DeltaDNAManager.SendFTUELevelStart(stage.campaign.order);
		}

	}

	public void PauseGame() {
		DeltaDNAManager.SendScreenChangeEvent(DeltaDNAManager.Screen.PauseGame);
		_fsm.ChangeState(State.Pause);
	}

	/// <summary>
	/// Returns to the state that was active before the pause, whose Enter method then applies the
	/// time scale again.
	/// </summary>
	public void ResumeGame() {
		if (_fsm.State == State.Pause) {
			DeltaDNAManager.SendScreenChangeEvent(DeltaDNAManager.Screen.Game);
			_fsm.ChangeState(_fsm.LastState);
		}
	}

	public void SecondChance() {
		_fsm.ChangeState(State.SecondChance);
	}

	/// <summary>
	/// The state is changed before AddGameStatistics, because that reads the state to tell
	/// victories apart.
	/// </summary>
	public void Die(float waitTimeBeforeChangeScene = 6.0f)
	{
		_dieWaitingTimeBeforeChangeScene = waitTimeBeforeChangeScene;
		_fsm.ChangeState(State.Die);
		AddGameStatistics();
		if (CountryTier.CanShowGameOverInterstitialVideo ())
		{
			AdInterstitialManager.instance.RequestInterstitial(AdInterstitialTarget.Static);
		}
	}

	/// <summary>
	/// Re-enters Play, and Play_Enter restores normal time after the SecondChance slowdown.
	/// </summary>
	public void Reborn() {
		_fsm.ChangeState(State.Play);
	}

	/// <summary>
	/// The Victory state is set before AddGameStatistics so that the win is counted.
	/// </summary>
	public void Victory() {
		EventManager.instance.onGameVictory.Invoke();
		_fsm.ChangeState(State.Victory);

		if (stage.IsCampaign() && stage.campaign.region == 1) {
			DeltaDNAManager.SendFTUELevelCompleted(stage.campaign.order);
		}

		AddGameStatistics();
	}

	public State GetCurrentState() {
		return _fsm.State;
	}

	public State GetLastState() {
		return _fsm.LastState;
	}

	// Game Statistics –––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void AddGameStatistics() {
		// Adds this run's counters to the persistent totals and raises the stored maxima; it runs
		// once from Die or Victory.
		PlayerStats ps = PlayerStats.instance;
		Mambo player = Mambo.GetPlayer();

		// General stats –––––––––––––––––––––––––––––––––––––––––––––––––

		PlayerStats.PlayerStatistics s = ps.playerStatistics;

		s.gamesPlayed++;

		if (IsGameFinishedWithVictory()) {
			s.gamesVictory++;
		}

		s.weaponShots += this.weaponShots;
		s.grenadeShots += this.grenadeShots;

		s.kills += this._kills.Count;
		s.mercies += this._mercies.Count;

		s.totalDamage += this.totalDamage;

		s.maxCombo = Mathf.Max(s.maxCombo, this._maxCombo);
		s.maxComboDamage = Mathf.Max(s.maxComboDamage, this._maxComboDamage);

		s.playedTime += Mathf.FloorToInt(this._elapsedPlayedTime);

		s.distanceTraveled += Mathf.FloorToInt(Terrain2D.GetTerrain2D().distance);

		// QM hits in player script ––
		s.gunHits += player.enemyHits;
		s.gunDodges += player.dodges;
		s.gunLuckyDodges += player.luckyDodges;
		s.jumps += player.jumps;
		s.rolls += player.rolls;

		// Weapon stats ––––––––––––––––––––––––––––––––––––––––––––––––

		if (stage.startVehicle != VehicleData.Type.IronArmor) {
			// Weapon statistics are skipped when the stage starts in the IronArmor vehicle.
			PlayerStats.WeaponStatistics w = ps.GetEquippedWeaponStatistics();

			w.gamesPlayed++;

			if (IsGameFinishedWithVictory()) {
				w.gamesVictory++;
			}

			w.shots += this.weaponShots;
			w.kills += this._kills.Count;
			w.totalDamage += this._totalDamage;

			w.maxCombo = Mathf.Max(w.maxCombo, this._maxCombo);
			w.maxComboDamage = Mathf.Max(w.maxComboDamage, this._maxComboDamage);
		}

		// Enemies stats –––––––––––––––––––––––––––––––––––––––––––––––––

		for (var i = 0; i < _kills.Count; i++) {
			// Per enemy type counts come from the recorded kills and mercies, one increment each.
			EnemyKill kill = _kills[i];
			ps.GetEnemyStatistics(kill.enemyType).kills++;
		}

		for (var i = 0; i < _mercies.Count; i++) {
			EnemyMercy mercy = _mercies[i];
			ps.GetEnemyStatistics(mercy.enemyType).mercies++;
		}
	}

	// State Init ––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Init_Update() {

	}

	// State Tutorial –––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Tutorial_Enter() {
		// Keeps the screen awake during the tutorial; Tutorial_Exit restores the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		AudioManager.PlayGameMusic(stage.music);

		// Enemy spawning is off during the tutorial and is switched back on in Tutorial_Exit.
		EnemyManager.instance.enabled = false;

		CanvasHUD.GetHUD().CreateTutorial(stage.tutorial);
	}

	void Tutorial_Update() {
		// Play_Update does not run in this state, so the bullet time countdown is repeated here.
		if (IsBulletTimeEnabled()) {
			_bulletTimeRemaining = Mathf.Max(0f, _bulletTimeRemaining - Time.unscaledDeltaTime);

			if (_bulletTimeRemaining == 0f) {
				SetTimeScale(1f);
				AudioManager.instance.defaultMixerSnapshot.TransitionTo(BULLET_TIME_TRANSITION_TIME);

				if (_playBulletTimeSound) {
					AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipBulletTimeReverse);
				}

			}
		}
	}

	void Tutorial_Exit() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		EnemyManager.instance.enabled = true;
	}

	// State Play ––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Play_Enter() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		AudioManager.PlayGameMusic(stage.music);

		// Entering Play again after a pause keeps bullet time if it has time left.
		if (IsBulletTimeEnabled()) {
			SetTimeScale(BULLET_TIME_SCALE);
			AudioManager.instance.bulletTimeMixerSnapshot.TransitionTo(0.01f);
		} else {
			SetTimeScale(1);
			AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);
		}
	}

	void Play_Update() {
		// With time stopped nothing advances, so timers and combos are frozen.
		if (Time.timeScale == 0f) {
			return;
		}

		// Scaled time, so bullet time slows both the played time and the mission countdown.
		_elapsedPlayedTime += Time.deltaTime;

		if (_missionRemainingTime > 0.0f) {
			_missionRemainingTime = Mathf.Max(0.0f, _missionRemainingTime - Time.deltaTime);

			if (_missionRemainingTime == 0.0f) {
				// The guard on a positive value makes the expiry fire only once, on the frame the
				// countdown reaches zero.
				EventManager.instance.onMissionTimeExpired.Invoke();

				if (mainMission.data.mission.Type == typeof(MissionCompleteStageOnTime)) {
					EnemyManager.instance.InstantiateEnemy(Enemy.Type.PlaneDoomsday);
				}
			}
		}

		// One dummy gun with a very large fire power hits every enemy in the scene once.
		if (_destroyEnemiesInSceneAfterMainMissionIsCompleted && mainMission.isComplete) {
			Gun hitGun = Instantiate(GunManager.instance.gunDummy).GetComponent<Gun>();
			hitGun.firePower = 99999999;

			GameObject[] enemiesInScene = EnemyManager.instance.GetEnemiesInScene();

			for (var i = 0; i < enemiesInScene.Length; i++) {
				Enemy enemy = enemiesInScene[i].GetComponent<Enemy>();

				if (enemy != null) {
					enemy.GunHit(hitGun);
				}
			}

			_destroyEnemiesInSceneAfterMainMissionIsCompleted = false;
		}

		if (IsBulletTimeEnabled()) {
			// Counts down in unscaled time, so a 1-second bullet time lasts one real second even
			// at 0.1 scale.
			_bulletTimeRemaining = Mathf.Max(0f, _bulletTimeRemaining - Time.unscaledDeltaTime);

			if (_bulletTimeRemaining == 0f) {
				SetTimeScale(1f);
				AudioManager.instance.defaultMixerSnapshot.TransitionTo(BULLET_TIME_TRANSITION_TIME);

				if (_playBulletTimeSound) {
					AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipBulletTimeReverse);
				}
			}
		}

		// Two seconds without damage drop the damage waiting to join a combo; two seconds without
		// a kill end the combo.
		_elapsedLastDamage += Time.deltaTime;

		if (_elapsedLastDamage >= 2f) {
			_lastComboDamage = 0;
		}

		_elapsedLastKill += Time.deltaTime;

		if (_elapsedLastKill >= 2f) {
			_combo = 0;
			_comboDamage = 0;
		}

		// Sent once when the stage is half done: boss health at or below half, or at least half
		// the squadrons cleared, e.g. 3 of 6.
		if (stage.IsCampaign() && stage.campaign.region == 1 && !_FTUEMidStageSent) {

			bool half = false;
			StageMission mission = stage.GetMainMission();

			if (mission.data.category == MissionData.MissionCategory.Boss) {
				half = EnemyManager.instance.bossHealthPercentage <= 0.5f;
			} else {
				half = ((float) EnemyManager.instance.GetNumSquadronsCleared () / (float) EnemyManager.instance.GetNumSquadrons ()) >= 0.5f;
			}

			if(half) {
				DeltaDNAManager.SendFTUELevelMid(stage.campaign.order);
				_FTUEMidStageSent = true;
			}

		}
	}

	void Play_Exit() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	// State Pause –––––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Pause_Enter() {
		// Storing the current scale before setting zero lets Pause_Exit restore normal or bullet
		// time.
		AudioManager.instance.pausedMixerSnapshot.TransitionTo(0.01f);

		_lastResumedTimeScale = Time.timeScale;
		SetTimeScale(0f);
	}

	void Pause_Exit() {
		SetTimeScale(_lastResumedTimeScale);
	}

	// State Loading –––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Loading_Enter() {
		AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);

		SetTimeScale(1f);

		Loading.LoadNextScene("Game");
	}

	// State Second Chance –––––––––––––––––––––––––––––––––––––––––––––––––––

	void SecondChance_Enter() {
		// Bullet time is stopped first so the slowdown below starts from scale 1.
		instance.StopBulletTime();
		AudioManager.instance.pausedMixerSnapshot.TransitionTo(1f);
	}

	void SecondChance_Update() {
		if (Time.timeScale > 0f) {
			// Dividing the scaled deltaTime by timeScale gives roughly real time, so the scale
			// drops about 0.85 per real second and reaches 0 in about 1.2 seconds.
			SetTimeScale(Mathf.MoveTowards(Time.timeScale, 0f, 0.85f * Time.deltaTime / Time.timeScale));
		}
	}

	void SecondChance_Exit() {}

	// State Die –––––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Die_Enter() {
		// Normal time is restored first, and the slowdown happens later in Die_Update once the
		// death animation has played.
		AudioManager.PlayMusic(AudioManager.instance.audioClipMusicFail, false);

		StopBulletTime();

		AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);

		SetTimeScale(1f);

		StartCoroutine(Die_NextScene());
	}

	void Die_Update() {
		// The mixer switches to paused only on the first slowing frame, while the scale is still
		// exactly 1; after that the scale falls by 1 per real second.
		if (!_dieTransitionPlayed && dieAnimationPlayed) {
			if (Time.timeScale == 1f) {
				AudioManager.instance.pausedMixerSnapshot.TransitionTo(1f);
			}

			Time.timeScale = Mathf.Max(0f, Time.timeScale - Time.unscaledDeltaTime * 1.0f);
		}
	}

	private IEnumerator Die_NextScene() {
		// A realtime wait still finishes after Die_Update has brought the time scale to zero.
		yield return new WaitForSecondsRealtime(_dieWaitingTimeBeforeChangeScene);

		_dieTransitionPlayed = true;

		DeltaDNAManager.SendMissionFailedEvent();

		// Chooses which menu and stage or event the menu scene opens on after a failure.
		if(stage.IsCampaign()) {
			MenuManager.welcomeMenu = MenuManager.Type.Campaign;
			UICampaign.welcomeStage = stage;

		}
		else if(stage.IsSpecialEvent()) {
			MenuManager.welcomeMenu = MenuManager.Type.Events;
			UIEvents.welcomeEvent = stage.specialEvent.specialEvent;
		}
		Loading.LoadNextScene("Menu");
		yield return null;
	}

	// State Victory –––––––––––––––––––––––––––––––––––––––––––––––––––––––––––

	void Victory_Enter() {
		// Like Die_Enter this resets time and audio, but nothing here changes scenes.
		AudioManager.PlayMusic(AudioManager.instance.audioClipMusicVictory, false);
		StopBulletTime();

		AudioManager.instance.defaultMixerSnapshot.TransitionTo(0.01f);

		SetTimeScale(1f);
	}
}
