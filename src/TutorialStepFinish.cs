/*
 * Reports tutorial completion at Start, waits 3 seconds, then raises the tutorial finish event and
 * advances to any next step.
 */
using System.Collections;
using UnityEngine;
public class TutorialStepFinish : TutorialStep
{
	private float delay = 3f;

	private void Start()
	{
		StartCoroutine(Finish());
	}

	private IEnumerator Finish()
	{
		DeltaDNAManager.SendFTUE("Tutorial_Completed");
		AppsFlyerManager.SendFinishTutorialEvent();
		yield return new WaitForSeconds(delay);
		EventManager.instance.onTutorialFinish.Invoke();
		NextStep();
	}
}
