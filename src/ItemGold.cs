/*
 * Pickup that adds its quantity to the run's gold, plays its pick sound and shows a reward label
 * carrying that quantity at the item's screen position in the HUD container.
 */
using UnityEngine;
using SmartLocalization;

public class ItemGold : Item {

	[Header("Gold")]
	public int quantity = 1;
	public AudioClip audioClipPicked;
	public RewardLabelInGame goldLabelPrefab;

	override protected void OnPlayerPickItem () {
		GameManager.instance.gold += quantity;
		AudioManager.instance.gameSource.PlayOneShot (audioClipPicked);

		RewardLabelInGame goldLabelInGame = Object.Instantiate (goldLabelPrefab);
		goldLabelInGame.value = quantity;
		goldLabelInGame.transform.SetParent (CanvasHUD.GetHUD().inGameHUDContainer, false);
		UITools.WorldToScreenSpace((RectTransform)goldLabelInGame.transform, transform.position);
	}
}
