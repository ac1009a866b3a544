/*
 * Applies canRun, canJump and canRoll to the player's on-foot vehicle if it has one, then advances
 * after nextStepDelay seconds of scaled time.
 */
using System.Collections;
using UnityEngine;
public class TutorialStepEnableOnFootVehicleParams : TutorialStep
{
	public float nextStepDelay;

	public bool canRun = true;

	public bool canJump = true;

	public bool canRoll = true;

	private void Start()
	{
		MamboVehicleOnFoot onFoot = Mambo.GetPlayer().vehicle.GetComponent<MamboVehicleOnFoot>();
		if (onFoot != null)
		{
			onFoot.canRun = canRun;
			onFoot.canJump = canJump;
			onFoot.canRoll = canRoll;
		}
		StartCoroutine(GoNextStep());
	}

	private IEnumerator GoNextStep()
	{
		yield return new WaitForSeconds(nextStepDelay);
		NextStep();
	}
}
