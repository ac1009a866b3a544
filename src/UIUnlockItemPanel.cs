/*
 * Shows unlock popups one at a time in a fixed priority: items with enough blueprints, pending
 * crates, a new warehouse items message, then special events. OnEnable copies the queues from
 * InventoryData and PlayerStats, and ShowNextUnlockedItem shows the front of the first non-empty
 * one. The claim handler applies the unlock, removes the front entry, plays a flash and shows the
 * next entry after 0.5 s. When every queue is empty, the pending static lists are cleared, the
 * panel hides and onUnlockItemPanelClosed is raised. The static checks let other code ask whether
 * anything is waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIUnlockItemPanel : MonoBehaviour {

	public Image glowStar1, glowStar2, glowText, itemIcon;
	public Text itemNameText;
	public Transform rewardFlash, graphicsRoot;
	public Sprite spriteNewItems;
	public AudioClip audioClipShow, audioClipClaim;
	public CanvasAnimation popupAnimation;

	/// <summary>
	/// Working queues, each read and removed from index 0.
	/// </summary>
	private List<PlayerItemData> _readyToUnlockItems = new List<PlayerItemData>();
	private List<CrateData> _readyToUnlockCrates = new List<CrateData>();
	private List<SpecialEventData> _readyToUnlockSpecialEvents = new List<SpecialEventData>();

	public static List<PlayerItemData> GetReadyToUnlockItems(){
		List<PlayerItemData> readyToUnlockItems = new List<PlayerItemData> ();

		List<PlayerItemData> allItems = InventoryData.instance.GetAllPlayerItems ();
		for (int i = 0; i < allItems.Count; i++) {
			PlayerItemData item = allItems [i];
			PlayerStats.PlayerItemProgress progress = item.GetProgress ();

			// Unlock if we have all the blueprints required for the UPGRADED weapon
			if (progress.locked && progress.blueprintsCollected >= progress.GetUpgradeBlueprintsRequired ()) {
				readyToUnlockItems.Add (item);
			}
		}

		return readyToUnlockItems;
	}

	public static bool IsUnlockItemPending(){
		return UIUnlockItemPanel.GetReadyToUnlockItems ().Count > 0;
	}

	public static bool IsUnlockCratePending(){
		return PlayerStats.pendingUnlockCrates.Count > 0;
	}

	public static bool IsUnlockWarehouseItemsPending(){
		return PlayerStats.pendingNewWarehouseItems;
	}

	public static bool IsUnlockSpecialEventPending(){
		return PlayerStats.pendingUnlockSpecialEvents.Count > 0;
	}

	public static bool IsAnythingPending(){
		// The item check runs first and scans every player item on each call.
		return UIUnlockItemPanel.IsUnlockItemPending () || UIUnlockItemPanel.IsUnlockCratePending() || UIUnlockItemPanel.IsUnlockWarehouseItemsPending();
	}

	private void OnEnable(){
		// Build unlock lists
		this._readyToUnlockItems.Clear ();
		// Replaced by a fresh list rather than filled in place.
		this._readyToUnlockItems = GetReadyToUnlockItems ();

		this._readyToUnlockCrates.Clear ();
		for (int i = 0; i < PlayerStats.pendingUnlockCrates.Count; i++) {
			CrateData.Type crateType = PlayerStats.pendingUnlockCrates [i];
			// Crates are resolved by type, so a type listed twice in the pending list gives two
			// popups.
			this._readyToUnlockCrates.Add ( InventoryData.instance.GetCrateByType( crateType ) );
		}

		this._readyToUnlockSpecialEvents.Clear ();
		for (int i = 0; i < PlayerStats.pendingUnlockSpecialEvents.Count; i++) {
			SpecialEventData specialEventData = PlayerStats.pendingUnlockSpecialEvents [i];
			// Copied into this list, so removals on claim leave PlayerStats' list untouched.
			this._readyToUnlockSpecialEvents.Add (specialEventData);
		}

		this.ShowNextUnlockedItem ();
	}

	private void ShowNextUnlockedItem(){
		PlayerStats playerStats = PlayerStats.instance;

		if (this._readyToUnlockItems.Count > 0) {
			PlayerItemData item = this._readyToUnlockItems [0];
			RarityData rarityData = InventoryData.instance.GetRarityByType (item.rarity);
			this.ShowPopupAnimation (item.GetLocalizedName (), item.cardSprite, item.cardMaterial, rarityData.color);
		} else if(this._readyToUnlockCrates.Count > 0){
			CrateData crate = this._readyToUnlockCrates [0];
			this.ShowPopupAnimation (crate.GetLocalizedName(), crate.sprite, null, crate.textColor);
		}

		// Show a message
		else if (PlayerStats.pendingNewWarehouseItems) {
			this.ShowPopupAnimation (LanguageManager.Instance.GetTextValue ("CrateNewItemsUnlocked"), this.spriteNewItems, null, Color.white);
			// The flag is cleared when the message is shown, not on claim, so the next call falls
			// through to the next queue.
			PlayerStats.pendingNewWarehouseItems = false;
		}

		// Special events
		else if (this._readyToUnlockSpecialEvents.Count > 0) {
			SpecialEventData specialEventData = this._readyToUnlockSpecialEvents [0];
		}

		// Nothing more to show, close this
		else {
			// Pending crates and events are cleared only after everything has been shown. Items
			// need no clearing, because claiming unlocks them.
			PlayerStats.pendingUnlockCrates.Clear ();
			PlayerStats.pendingUnlockSpecialEvents.Clear ();
			this.gameObject.SetActive (false);

			// Raised after the panel has been deactivated.
			EventManager.instance.onUnlockItemPanelClosed.Invoke ();
		}
	}

	private void ShowPopupAnimation(string text, Sprite sprite, Material material, Color c){
		this.graphicsRoot.gameObject.SetActive (true);

		this.itemNameText.text = text;
		this.itemIcon.sprite = sprite;
		this.itemIcon.material = material;

		// Takes RGB from c but keeps each graphic's own alpha. With c red and an alpha of 0.4, the
		// result is (1, 0, 0, 0.4).
		this.glowStar1.color = new Color(c.r, c.g, c.b, this.glowStar1.color.a);
		this.glowStar2.color = new Color(c.r, c.g, c.b, this.glowStar2.color.a);
		this.glowText.color = new Color(c.r, c.g, c.b, this.glowText.color.a);
		this.itemNameText.color = new Color(c.r, c.g, c.b, this.itemNameText.color.a);

		// isActive is set before Play on the popup animation.
		this.popupAnimation.isActive = true;
		this.popupAnimation.Play ();

		AudioManager.instance.guiSource.PlayOneShot (this.audioClipShow);
	}

	// Handlers
	public void OnClickButtonClaim(){
		// Weapons
		if (this._readyToUnlockItems.Count > 0) {
			PlayerItemData item = this._readyToUnlockItems [0];
			this._readyToUnlockItems.RemoveAt (0);

			PlayerStats.PlayerItemProgress progress = item.GetProgress ();
			// Removes the required blueprint count, then marks the item unlocked and new before
			// notifying listeners.
			progress.RemoveBlueprints (progress.GetUpgradeBlueprintsRequired ());
			progress.locked = false;
			progress.isNew = true;

			EventManager.instance.onPlayerItemUnlockedEvent.Invoke (item);
		}

		// Crates
		else if (this._readyToUnlockCrates.Count > 0) {
			// Crates need only removal here, because the pending list is cleared once all popups
			// are done.
			this._readyToUnlockCrates.RemoveAt (0);
		}

		// Special events
		else if (this._readyToUnlockSpecialEvents.Count > 0) {
			this._readyToUnlockSpecialEvents.RemoveAt (0);
		}

		AudioManager.instance.guiSource.PlayOneShot (this.audioClipClaim);
		this.rewardFlash.gameObject.SetActive (true);
		// The graphics stay hidden during the flash, and ShowPopupAnimation turns them back on.
		this.graphicsRoot.gameObject.SetActive (false);

		StartCoroutine (this.ShowNextUnlockedItemCoroutine ());
	}

	private IEnumerator ShowNextUnlockedItemCoroutine(){
		// Flash delay
		yield return new WaitForSeconds (0.5f);
		this.ShowNextUnlockedItem ();
	}
}
