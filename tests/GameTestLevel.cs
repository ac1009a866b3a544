using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player's part in a level: the runner's touches and swipes, and the contacts the physics
/// engine would raise, and stage 1-1's tutorial walked through as a new player does.
/// </summary>
public abstract partial class GameTest
{
	protected static MamboVehicleOnFoot Runner()
	{
		return (MamboVehicleOnFoot)Mambo.GetPlayer().vehicle;
	}

	/// <summary>From a new start and the menu, plays stage 1-order: taps the start panel; the runner comes down by parachute.</summary>
	protected void Play(int order)
	{
		Restart();
		EnterCampaignStage(order);
		Run(0.6f);
		Click(Object.FindObjectOfType<MissionStartPanelHUD>().GetComponent<Button>());
	}

	/// <summary>The player's vehicle touches the terrain.</summary>
	protected static void Land()
	{
		Mambo.GetPlayer().vehicle.GetComponentInChildren<MamboTerrainCollider>().gameObject.SendMessage("OnTriggerEnter2D", Terrain2D.GetTerrain2D().polygonCollider);
	}

	/// <summary>An enemy's shot of that power touches the collider.</summary>
	protected static void Shoot(Collider2D target, int firePower)
	{
		Gun shot = Object.Instantiate(GunManager.instance.gunDummy).GetComponent<Gun>();
		shot.enemyGun = true;
		shot.firePower = firePower;
		shot.gameObject.SendMessage("OnTriggerEnter2D", target);
	}

	/// <summary>Holds the screen until the base goal reaches the player, whose vehicle touches it.</summary>
	protected void ReachGoal()
	{
		HoldScreen();
		BaseGoal goal = Object.FindObjectOfType<BaseGoal>();
		RunUntil(() => goal.transform.position.x <= Mambo.GetPlayer().transform.position.x);
		goal.gameObject.SendMessage("OnTriggerEnter2D", Mambo.GetPlayer().vehicle.GetComponentInChildren<BoxCollider2D>());
	}

	/// <summary>The player's explosion touches the enemy.</summary>
	protected static void Blast(Gun blast, GameObject enemy)
	{
		blast.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
	}

	/// <summary>Runs frames until the condition holds; the player's shots inside an enemy's collider touch it.</summary>
	protected void RunHitting(System.Func<bool> condition)
	{
		RunUntil(() =>
		{
			foreach (Gun shot in Object.FindObjectsOfType<Gun>())
			{
				GameObject enemy = System.Array.Find(EnemyManager.instance.GetEnemiesInScene(), e => e.GetComponent<Collider2D>().bounds.Contains(shot.transform.position));
				if (!shot.enemyGun && enemy != null)
				{
					Blast(shot, enemy);
				}
			}
			return condition();
		});
	}

	/// <summary>A finger swiped up (dy above 0) or down the screen.</summary>
	protected void Swipe(float dy)
	{
		Input.SetMouse(new Vector3(960f, 540f, 0f), true);
		Run(0.1f);
		Input.SetMouse(new Vector3(960f, 540f + dy, 0f), true);
		Run(0.1f);
		Input.SetMouse(new Vector3(960f, 540f + dy, 0f), false);
	}

	/// <summary>A finger held on the screen: the runner speeds up.</summary>
	protected static void HoldScreen()
	{
		Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), true);
	}

	/// <summary>From a new start, a saved player at level 3 enters the special event's stage of the Play button
	/// chosen (easy: kill its three jeeps; normal: jeeps and a soldier; hard, at full difficulty: its jeeps, then its helicopter).</summary>
	protected void EnterEventStage(System.Func<UISpecialEventInfoPanel, UIButtonPlay> play)
	{
		EnterMenu();
		PlayerStats.instance.level = 3;
		UISpecialEventInfoPanel info = TapEventPlay(InventoryData.instance.specialEvents[0], play);
		if (info.dpsPopup.gameObject.activeSelf)
		{
			Click(info.dpsPopup.buttonPlay.button.button);
		}
		RunUntil(() => InScene("Game") && GameManager.instance != null);
	}

	/// <summary>From Home, taps Events, the event's button and the Play button chosen on its form; returns the form.</summary>
	protected UISpecialEventInfoPanel TapEventPlay(SpecialEventData specialEvent, System.Func<UISpecialEventInfoPanel, UIButtonPlay> play)
	{
		Click(MenuManager.instance.home.transform, "ButtonEvents");
		Click(System.Array.Find(Object.FindObjectsOfType<UISpecialEventButton>(), b => b.data == specialEvent).button);
		UISpecialEventInfoPanel info = ((UIEvents)MenuManager.instance.events).specialEventInfo;
		Click(play(info).button.button);
		return info;
	}

	/// <summary>From the start panel's tap, walks stage 1-1's tutorial step by step until the level plays; each
	/// step's text shows while the step waits for the player and hides when it ends.</summary>
	protected void WalkTutorial()
	{
		TutorialHUD tutorial = Object.FindObjectOfType<TutorialHUD>();
		GameObject jumpText = tutorial.GetComponentInChildren<TutorialStepJump>(true).textRoot.gameObject;
		GameObject rollText = tutorial.GetComponentInChildren<TutorialStepRoll>(true).textRoot.gameObject;
		TutorialStepTouchScreen touch = tutorial.GetComponentInChildren<TutorialStepTouchScreen>(true);
		RunUntil(() => Runner().animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
		Land();

		// Jump: the runner reaches the fence's trigger; time slows until the swipe up jumps.
		TutorialPlayerTrigger trigger = null;
		RunUntil(() => (trigger = Object.FindObjectOfType<TutorialPlayerTrigger>()) != null);
		HoldScreen();
		RunUntil(() => Mambo.GetPlayer().transform.position.x >= trigger.transform.position.x);
		Input.SetMouse(Vector3.zero, false);
		trigger.gameObject.SendMessage("OnTriggerEnter2D", Runner().gunCollider);
		Run(0.5f);
		Assert.True(GameManager.instance.IsBulletTimeEnabled());
		Assert.True(jumpText.activeInHierarchy);
		Assert.True(SaveGameManager.isTutorialActive);
		Swipe(140f);
		Assert.Equal(1, Mambo.GetPlayer().jumps);
		Land();

		// Roll: the shooter's shot reaches the ground; time slows until the swipe down rolls.
		TutorialGun shot = null;
		Terrain2D terrain = Terrain2D.GetTerrain2D();
		RunUntil(() => (shot = Object.FindObjectOfType<TutorialGun>()) != null && shot.transform.position.y <= terrain.GetHeight(shot.transform.position.x));
		Assert.False(jumpText.activeInHierarchy);
		Assert.False(rollText.activeInHierarchy);
		shot.gameObject.SendMessage("OnTriggerEnter2D", terrain.polygonCollider);
		Assert.True(rollText.activeInHierarchy);
		Swipe(-140f);
		Assert.Equal(1, Mambo.GetPlayer().rolls);

		// Touch the screen: the runner speeds up to the buoy.
		BuoyCollider buoy = null;
		RunUntil(() => (buoy = Object.FindObjectOfType<BuoyCollider>()) != null);
		Run(0.1f);
		Assert.False(rollText.activeInHierarchy);
		Assert.True(touch.notTouching.gameObject.activeInHierarchy && !touch.touching.gameObject.activeInHierarchy);
		HoldScreen();
		Run(0.1f);
		Assert.True(touch.touching.gameObject.activeInHierarchy && !touch.notTouching.gameObject.activeInHierarchy);
		RunUntil(() => Mambo.GetPlayer().transform.position.x >= buoy.transform.position.x);
		buoy.gameObject.SendMessage("OnTriggerEnter2D", Runner().gunCollider);
		Assert.False(touch.touching.gameObject.activeInHierarchy);

		// Bullseye: the weapon shoots it. Grenade: the button throws one at the truck.
		EnemyTutorialTruck truck = null;
		RunHitting(() => (truck = Object.FindObjectOfType<EnemyTutorialTruck>()) != null);
		Click(CanvasHUD.GetHUD().grenadeButton.button);
		Blast(System.Array.Find(Object.FindObjectsOfType<Gun>(), g => g.isGrenadeGun), truck.gameObject);
		RunUntil(() => GameManager.instance.GetCurrentState() == GameManager.State.Play, 5f);
	}
}
