/*
 * Events menu that, on enable, focuses a pending welcome event and subscribes to stage purchases,
 * loading the Game scene with the bought stage stored in GameManager.loadingStage.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIEvents : UIMenu
{
	/// <summary>
	/// Static one-shot hand-off: set before the menu is enabled, then consumed and cleared in
	/// OnEnable.
	/// </summary>
	public static SpecialEventData welcomeEvent = null;
	public UISpecialEventsScroll scroll;
	public UISpecialEventInfoPanel specialEventInfo;

	private void OnEnable()
	{
		if (welcomeEvent != null)
		{
			scroll.CenterEvent(welcomeEvent);
			specialEventInfo.specialEventData = welcomeEvent;
			StartCoroutine(ShowSpecialEventInfoAfterDelay(0.5f));
			// Cleared so that enabling the menu again does not reopen the same event.
			welcomeEvent = null;
		}

		EventManager.instance.onStagePlayBought.AddListener(OnStagePlayBought);
	}

	private void OnDisable()
	{
		EventManager.instance.onStagePlayBought.RemoveListener(OnStagePlayBought);
	}

	private void OnStagePlayBought(StageData stage)
	{
		GameManager.loadingStage = stage;
		Loading.LoadNextScene("Game");
	}

	private IEnumerator ShowSpecialEventInfoAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		specialEventInfo.PushForm();

		yield return null;
	}
}
