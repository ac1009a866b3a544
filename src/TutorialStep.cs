/*
 * Base for tutorial steps chained through nextStep. While a step is active, the tutorial is marked
 * active. Slow motion starts bullet time, and Update then holds music volume at 1 and freezes time
 * fully after 3 unscaled seconds.
 */
using UnityEngine;
public class TutorialStep : MonoBehaviour
{
	public TutorialStep nextStep;

	private bool _bulletTimeEnabled;

	private float _bulletTimeElapsed;

	protected virtual void OnEnable()
	{
		SaveGameManager.isTutorialActive = true;
	}

	protected virtual void OnDisable()
	{
		SaveGameManager.isTutorialActive = false;
	}

	protected void NextStep()
	{
		// Deactivating first lets the next step's OnEnable set isTutorialActive back to true after
		// this step's OnDisable clears it.
		base.gameObject.SetActive(false);
		if (nextStep != null)
		{
			nextStep.gameObject.SetActive(true);
		}
	}

	private void Update()
	{
		if (_bulletTimeEnabled)
		{
			AudioManager.instance.musicSource.volume = 1f;
			_bulletTimeElapsed += Time.unscaledDeltaTime;
			// Unscaled time keeps counting while timeScale is reduced or zero.
			if (_bulletTimeElapsed >= 3f)
			{
				Time.timeScale = 0f;
			}
		}
	}

	protected void EnableSlowMotion()
	{
		_bulletTimeEnabled = true;
		_bulletTimeElapsed = 0f;
		GameManager.instance.EnableBulletTime(9999999f, false);
		AudioManager.instance.bulletTimeTutorialMixerSnapshot.TransitionTo(0.1f);
	}

	protected void DisableSlowMotion()
	{
		GameManager.instance.StopBulletTime();
		_bulletTimeEnabled = false;
	}
}
