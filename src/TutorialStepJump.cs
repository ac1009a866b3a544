/*
 * Spawns an electric fence and a wait text on the HUD. The first trigger event enables
 * vertical-only jumping, starts slow motion, shows the instruction text and removes the wait text.
 * The first jump event ends slow motion, restores normal jumping, reports the jump and advances
 * after 0.5 s.
 */
using System.Collections;
using UnityEngine;
public class TutorialStepJump : TutorialStep
{
	public Transform textRoot;

	public Transform electricFencePrefab;

	public Transform waitTextPrefab;

	private bool _triggered;

	private bool _jumped;

	private Transform _waitText;

	private void Start()
	{
		UnityEngine.Object.Instantiate<Transform>(electricFencePrefab);
		_waitText = UnityEngine.Object.Instantiate<Transform>(waitTextPrefab, CanvasHUD.GetHUD().transform);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.instance.onTutorialPlayerTriggerEnter.AddListener(OnTutorialPlayerTriggerEnter);
		EventManager.instance.onVehicleJump.AddListener(OnVehicleJump);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.instance.onTutorialPlayerTriggerEnter.RemoveListener(OnTutorialPlayerTriggerEnter);
		EventManager.instance.onVehicleJump.RemoveListener(OnVehicleJump);
	}

	private void OnTutorialPlayerTriggerEnter()
	{
		// _triggered makes the setup run once even if the trigger event repeats, e.g. from several
		// tutorial guns.
		if (!_triggered)
		{
			_triggered = true;
			Mambo.GetPlayer().vehicle.GetComponent<MamboVehicleOnFoot>().canJump = true;
			Mambo.GetPlayer().vehicle.GetComponent<MamboVehicleOnFoot>().verticalJumpOnly = true;
			EnableSlowMotion();
			textRoot.gameObject.SetActive(true);
			if (_waitText != null)
			{
				UnityEngine.Object.Destroy(_waitText.gameObject);
				_waitText = null;
			}
		}
	}

	private void OnVehicleJump()
	{
		// _jumped keeps later jumps from starting Finish again.
		if (!_jumped)
		{
			_jumped = true;
			DisableSlowMotion();
			Mambo.GetPlayer().vehicle.GetComponent<MamboVehicleOnFoot>().verticalJumpOnly = false;
			DeltaDNAManager.SendFTUE("Tutorial_Jump");
			StartCoroutine(Finish());
		}
	}

	private IEnumerator Finish()
	{
		yield return new WaitForSeconds(0.5f);
		NextStep();
		yield return null;
	}
}
