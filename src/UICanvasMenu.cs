using System.Collections;
using UnityEngine;

public class UICanvasMenu : MonoBehaviour
{
	public UIPendingRewards pendingRewards;
	public UIItemsScroll armoryItemsScroll;

	private void Start() 
	{
		// Runs alongside the rest of Start. The rewards show one second later.
		StartCoroutine(ShowPendingRewards());

		// Fill Armory scroll
		armoryItemsScroll.scrollPool.ResizeScrollItemsPool(InventoryData.instance.weapons.Count);

		PlayerPrefsHelper.UsePrefs();
		AudioManager.PlayMusic(AudioManager.instance.audioClipUIMusic, true);
	}

	private IEnumerator ShowPendingRewards ()
	{
		// Wait for a while so the ScrollView scroll in a nice way
		yield return new WaitForSeconds(1);

		pendingRewards.gameObject.SetActive(true);
		yield return null;
	}
}
