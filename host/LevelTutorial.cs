// Stage 1-1's tutorial as its prefab holds it: the chain of steps and what they place in the level.
using UnityEngine;
using UnityEngine.UI;
using static GameScene;

/// <summary>
/// The first stage's tutorial, a step after the other: the runner runs (jumping and rolling come
/// later), jumps the electric fence, rolls away from the shooter's shot, runs to the buoy, shoots
/// the bullseye and blows up the truck with a grenade; then the tutorial finishes.
/// </summary>
public static class LevelTutorial
{
	/// <summary>
	/// Each step is a child of the "Tutorial" prefab, made in play order. The links between steps
	/// are set only at the end, after every step exists.
	/// </summary>
	public static TutorialHUD Create()
	{
		GameObject tutorial = Engine.CreatePrefab("Tutorial");
		tutorial.AddComponent<RectTransform>();

		// The runner starts with jumping and rolling turned off. The next step follows 1 second
		// later.
		TutorialStepEnableOnFootVehicleParams enable = Step<TutorialStepEnableOnFootVehicleParams>(tutorial, "EnableRunner");
		enable.nextStepDelay = 1f;
		enable.canJump = false;
		enable.canRoll = false;

		TutorialStepJump jump = Step<TutorialStepJump>(tutorial, "Jump");
		jump.textRoot = Text(jump, "Text");
		jump.waitTextPrefab = WaitText();
		GameObject fence = Engine.CreatePrefab("ElectricFence");
		// The trigger sits 3 units left of the fence on x: at x 9 while the fence prefab is at x
		// 12.
		fence.transform.position = new Vector3(12f, 3f, 0f);
		fence.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		Transform trigger = Child(fence, "Trigger");
		trigger.localPosition = new Vector3(-3f, 0f, 0f);
		trigger.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		trigger.gameObject.AddComponent<TutorialPlayerTrigger>();
		jump.electricFencePrefab = fence.transform;

		TutorialStepRoll roll = Step<TutorialStepRoll>(tutorial, "Roll");
		roll.textRoot = Text(roll, "Text");
		// This shares the same wait text prefab instance as the jump step rather than making a
		// second one.
		roll.waitTextPrefab = jump.waitTextPrefab;
		GameObject shooter = Engine.CreatePrefab("EnemyTutorialShooter");
		shooter.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		EnemyTutorialShooter shooting = shooter.AddComponent<EnemyTutorialShooter>();
		shooting.gunSource = Child(shooter, "GunSource");
		shooting.gunSource.localPosition = new Vector3(-0.5f, 1f, 0f);
		// The gun source starts inactive.
		shooting.gunSource.gameObject.SetActive(false);
		GameObject shot = Engine.CreatePrefab("TutorialGun");
		shot.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		shot.AddComponent<CircleCollider2D>().isTrigger = true;
		shooting.tutorialGunPrefab = shot.AddComponent<TutorialGun>().transform;
		roll.shooterPrefab = shooter.transform;

		TutorialStepTouchScreen touch = Step<TutorialStepTouchScreen>(tutorial, "TouchScreen");
		touch.touching = Text(touch, "Touching");
		touch.notTouching = Text(touch, "NotTouching");
		touch.horizontalOffsetType = TutorialStepTouchScreen.OffsetHorizontalType.ScreenRight;
		touch.offsetX = 3f;
		GameObject buoy = Engine.CreatePrefab("Buoy");
		buoy.AddComponent<SpriteRenderer>().sprite = BlankSprite();
		Transform pick = Child(buoy, "Collider");
		pick.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		BuoyCollider buoyCollider = pick.gameObject.AddComponent<BuoyCollider>();
		buoyCollider.rootObject = buoy.transform;
		// The array is empty rather than null.
		buoyCollider.sfxOnPick = new Transform[0];
		touch.buoyPrefab = buoy.transform;

		TutorialStepBullseye bullseye = Step<TutorialStepBullseye>(tutorial, "Bullseye");
		bullseye.horizontalOffsetType = TutorialStepBullseye.OffsetHorizontalType.ScreenRight;
		bullseye.offset = new Vector2(4f, 2f);
		EnemyTutorialBullseye target = TutorialEnemy<EnemyTutorialBullseye>("EnemyTutorialBullseye", Enemy.Type.ParachutistBullseye);
		target.crosshairSR = Child(target.gameObject, "Crosshair").gameObject.AddComponent<SpriteRenderer>();
		target.crosshairSR.sprite = BlankSprite();
		bullseye.bullseyePrefab = target;

		TutorialStepGrenade grenade = Step<TutorialStepGrenade>(tutorial, "Grenade");
		grenade.enemyPrefab = TutorialEnemy<EnemyTutorialTruck>("EnemyTutorialTruck", Enemy.Type.TruckSoldierTutorial);

		Step<TutorialStepFinish>(tutorial, "Finish");
		// The chain follows the order GetComponentsInChildren returns, so it matches the order in
		// which the steps were created. For the 7 steps here, the loop links 6 pairs and turns off
		// all but EnableRunner; Finish keeps no next step.
		TutorialStep[] steps = tutorial.GetComponentsInChildren<TutorialStep>(true);
		for (int i = 0; i < steps.Length - 1; i++)
		{
			steps[i].nextStep = steps[i + 1];
			steps[i + 1].gameObject.SetActive(false);
		}
		// The HUD component is added only after the chain is linked.
		return tutorial.AddComponent<TutorialHUD>();
	}

	static T Step<T>(GameObject tutorial, string name) where T : TutorialStep
	{
		return Child(tutorial, name).gameObject.AddComponent<T>();
	}

	/// <summary>A step's text, off until the step shows it.</summary>
	static Transform Text(TutorialStep step, string name)
	{
		Text text = Child(step.gameObject, name).gameObject.AddComponent<Text>();
		// The text object is left inactive, and only its transform is returned.
		text.gameObject.SetActive(false);
		return text.transform;
	}

	static Transform WaitText()
	{
		// This is a separate prefab, not a child of the tutorial.
		GameObject text = Engine.CreatePrefab("TutorialWaitText");
		text.AddComponent<RectTransform>();
		text.AddComponent<Text>();
		return text.transform;
	}

	/// <summary>A still enemy, 2 by 1 units, of its own data.</summary>
	static T TutorialEnemy<T>(string name, Enemy.Type type) where T : Enemy
	{
		T enemy = GameScene.Body<T>(name, new Vector2(2f, 1f), 0f, Enemy.DestroyExplosionType.TerrainSmall);
		// The returned data is not kept; the enemy's type and the EarthStay group are given with
		// its transform.
		CreateEnemyData(type, Enemy.GroupType.EarthStay, enemy.transform);
		return enemy;
	}
}
