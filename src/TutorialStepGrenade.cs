/*
 * Shows the grenade button with its tutorial hint and spawns a tutorial truck at x 13, 2 units
 * above the terrain's maximum height. The step ends when that truck is destroyed. Each button
 * click hides the hint, reports the event and disables the button for 3 seconds before restoring
 * both.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class TutorialStepGrenade : TutorialStep
{
	public EnemyTutorialTruck enemyPrefab;

	private GrenadeButtonHUD _grenadeButton;

	private void Start()
	{
		_grenadeButton = CanvasHUD.GetHUD().grenadeButton;
		_grenadeButton.gameObject.SetActive(true);
		_grenadeButton.tutorial.gameObject.SetActive(true);
		EnemyTutorialTruck enemyTutorialTruck = UnityEngine.Object.Instantiate<EnemyTutorialTruck>(enemyPrefab);
		enemyTutorialTruck.transform.position = new Vector3(13f, Terrain2D.GetTerrain2D().terrainMaxHeight + 2f, 0f);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.instance.onGrenadeButtonClick.AddListener(OnGrenadeButtonClick);
		EventManager.instance.onEnemyTutorialTruckDestroyed.AddListener(OnEnemyTutorialTruckDestroyed);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.instance.onGrenadeButtonClick.RemoveListener(OnGrenadeButtonClick);
		EventManager.instance.onEnemyTutorialTruckDestroyed.RemoveListener(OnEnemyTutorialTruckDestroyed);
		// Stopping coroutines first keeps a pending re-enable from showing the hint again. The
		// button is then hidden but left interactable, and the vehicle's grenade slot is refilled
		// to its maximum.
		StopAllCoroutines();
		_grenadeButton.gameObject.SetActive(false);
		_grenadeButton.tutorial.gameObject.SetActive(false);
		_grenadeButton.button.interactable = true;
		GrenadeSlot grenadeSlot = Mambo.GetPlayer().vehicle.GetGrenadeSlot();
		grenadeSlot.numGrenades = grenadeSlot.maxGrenades;
	}

	private void OnGrenadeButtonClick()
	{
		_grenadeButton.tutorial.gameObject.SetActive(false);
		_grenadeButton.button.interactable = false;
		DeltaDNAManager.SendFTUE("Tutorial_Granade");
		StartCoroutine(ActivateButton());
	}

	private IEnumerator ActivateButton()
	{
		yield return new WaitForSeconds(3f);
		_grenadeButton.tutorial.gameObject.SetActive(true);
		_grenadeButton.button.interactable = true;
	}

	private void OnEnemyTutorialTruckDestroyed()
	{
		NextStep();
	}
}
