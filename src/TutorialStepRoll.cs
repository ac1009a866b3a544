/*
 * Places a shooter at x 10, 3 units above the terrain's maximum height, and a wait text on the
 * HUD. The first trigger event enables rolling, starts slow motion, shows the instruction text and
 * removes the wait text. The first roll event ends slow motion, reports it and runs Finish, which
 * spawns a dodge effect at the player after 0.2 s and advances 0.5 s later.
 */
using System.Collections;
using UnityEngine;
public class TutorialStepRoll : TutorialStep
{
	public Transform textRoot;

	public Transform shooterPrefab;

	public Transform waitTextPrefab;

	private bool _triggered;

	private bool _rolled;

	private Transform _waitText;

	private void Start()
	{
		Transform shooter = UnityEngine.Object.Instantiate<Transform>(shooterPrefab);
		shooter.position = new Vector3(10f, Terrain2D.GetTerrain2D().terrainMaxHeight + 3f, 0f);
		_waitText = UnityEngine.Object.Instantiate<Transform>(waitTextPrefab, CanvasHUD.GetHUD().transform);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.instance.onTutorialPlayerTriggerEnter.AddListener(OnTutorialPlayerTriggerEnter);
		EventManager.instance.onVehicleRoll.AddListener(OnVehicleRoll);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.instance.onTutorialPlayerTriggerEnter.RemoveListener(OnTutorialPlayerTriggerEnter);
		EventManager.instance.onVehicleRoll.RemoveListener(OnVehicleRoll);
	}

	private void OnTutorialPlayerTriggerEnter()
	{
		// Guarded so that repeated trigger events, e.g. from each tutorial gun hit, do the setup
		// only once.
		if (!_triggered)
		{
			_triggered = true;
			Mambo.GetPlayer().vehicle.GetComponent<MamboVehicleOnFoot>().canRoll = true;
			EnableSlowMotion();
			textRoot.gameObject.SetActive(true);
			if (_waitText != null)
			{
				UnityEngine.Object.Destroy(_waitText.gameObject);
				_waitText = null;
			}
		}
	}

	private void OnVehicleRoll()
	{
		// Only the first roll starts Finish.
		if (!_rolled)
		{
			_rolled = true;
			DisableSlowMotion();
			DeltaDNAManager.SendFTUE("Tutorial_Swipedown");
			StartCoroutine(Finish());
		}
	}

	private IEnumerator Finish()
	{
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Instantiate<Transform>(SfxManager.instance.compositeDodge).position = Mambo.GetPlayer().transform.position;
		yield return new WaitForSeconds(0.5f);
		NextStep();
		yield return null;
	}
}
