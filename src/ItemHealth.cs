/*
 * Pickup that adds its quantity to the vehicle's health bar, shows a localized label worded as
 * energy or health according to isEnergy at the item's screen position, then plays its sound.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ItemHealth : Item {

	[Header("Health")]
	public int quantity = 1;
	public Text labelPrefab;

	public AudioClip audioClipPicked;

	public bool isEnergy = false;

	override protected void OnPlayerPickItem () {
		_player.vehicle.GetHealthBar ().health += quantity;

		Text label = Instantiate (labelPrefab);
		if (isEnergy) label.text = LanguageManager.Instance.GetTextValue ("PowerUpEnergy");
		else label.text = LanguageManager.Instance.GetTextValue ("PowerUpHealth");

		label.transform.SetParent (CanvasHUD.GetHUD ().inGameHUDContainer, false);
		UITools.WorldToScreenSpace ((RectTransform)label.transform, transform.position);

		AudioManager.instance.gameSource.PlayOneShot (audioClipPicked);
	}
}
