/*
 * Pickup that gives the player's body the fast-shots power-up, shows a localized label at the
 * item's screen position in the in-game HUD container, and plays its pick sound.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ItemFastShots : Item {

	public Text labelPrefab;

	public AudioClip audioClipPicked;

	override protected void OnPlayerPickItem () {
		_player.body.AddPowerUp (MamboBody.MamboBodyPowerUpType.FastShots);

		Text label = Instantiate (labelPrefab);
		label.text = LanguageManager.Instance.GetTextValue ("PowerUpFastShots");
		label.transform.SetParent (CanvasHUD.GetHUD ().inGameHUDContainer, false);
		UITools.WorldToScreenSpace ((RectTransform)label.transform, transform.position);

		AudioManager.instance.gameSource.PlayOneShot (audioClipPicked);
	}
}
