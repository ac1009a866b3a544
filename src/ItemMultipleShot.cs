/*
 * Pickup that gives the player's body the multiple-shots power-up, shows a localized label over
 * the item in the in-game HUD container and plays its pick sound.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ItemMultipleShot : Item {

	public Text labelPrefab;
	public AudioClip audioClipPicked;

	override protected void OnPlayerPickItem () {
		_player.body.AddPowerUp (MamboBody.MamboBodyPowerUpType.MultipleShots);

		Text label = Instantiate (labelPrefab);
		label.text = LanguageManager.Instance.GetTextValue ("PowerUpMultipleShots");
		RectTransform rt = (RectTransform)label.transform;
		rt.SetParent (CanvasHUD.GetHUD ().inGameHUDContainer, false);
		UITools.WorldToScreenSpace (rt, transform.position);

		AudioManager.instance.gameSource.PlayOneShot (audioClipPicked);
	}
}
