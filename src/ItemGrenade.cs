/*
 * Pickup that adds its quantity of grenades to the vehicle's grenade slot, plays its sound and
 * shows a localized label at its screen position.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ItemGrenade : Item {

	[Header("Grenade")]
	public SpriteRenderer sp;

	public AudioClip audioClipPicked;
	public RewardLabelInGame grenadeLabelPrefab;
	public Text labelPrefab;

	public Vector2 iconSize = Vector2.one;

	public int quantity = 1;

	protected override void Start () {
		base.Start ();
		// The sprite is hidden at start, but its transform still anchors the editor gizmo below.
		sp.enabled = false;
	}

	override protected void OnPlayerPickItem () {
		_player.vehicle.GetGrenadeSlot ().numGrenades += quantity;
		AudioManager.instance.gameSource.PlayOneShot (audioClipPicked);

		Text label = Instantiate (labelPrefab);
		label.text = LanguageManager.Instance.GetTextValue ("PowerUpGrenade");
		label.transform.SetParent (CanvasHUD.GetHUD ().inGameHUDContainer, false);
		UITools.WorldToScreenSpace ((RectTransform)label.transform, transform.position);
	}

	/// <summary>
	/// Draws the iconSize box around the sprite when the item is selected in the editor.
	/// </summary>
	public void OnDrawGizmosSelected(){
		Gizmos.color = Color.grey;
		Gizmos.DrawWireCube(sp.transform.position, new Vector3(iconSize.x, iconSize.y, 0));
	}
}
