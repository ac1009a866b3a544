/*
 * Picks the weapon for the scraps tutorial once the scroll has content. If the equipped weapon is
 * below max level and cannot be upgraded, the tutorial is enabled right away. Otherwise, the first
 * weapon in max-DPS order that is locked, or below max level and not upgradable, is centred in the
 * scroll. The tutorial is then enabled when that item's selection event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UITutorialScrapsScroll : MonoBehaviour {

	public UITutorial tutorial;
	public UIItemsScroll scroll;

	private PlayerItemData _targetItem = null;

	private void OnEnable(){
		// Paired with the removal in OnDisable.
		EventManager.instance.onItemScrollSelected.AddListener (this.OnItemScrollSelected);
	}

	private void OnDisable(){
		EventManager.instance.onItemScrollSelected.RemoveListener (this.OnItemScrollSelected);
	}

	private void OnItemScrollSelected(PlayerItemData item){
		if (item == this._targetItem) {
			this.tutorial.enabled = true;
			this.enabled = false;
			// Deactivating the object also runs OnDisable, which removes the listener.
			this.gameObject.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
		// Once a target is chosen, Update stops searching. If no weapon qualifies, the search runs
		// again every frame.
		if (this._targetItem != null) {
			return;
		}

		// Waits until the scroll has spawned its item children.
		if (this.scroll.scroll.content.childCount > 0) {
			PlayerItemData weapon = PlayerStats.instance.equippedWeapon.item;
			PlayerStats.PlayerItemProgress progress = weapon.GetProgress ();

			// Check the current weapon
			if (progress.level < weapon.maxLevel && !progress.CanUpgrade()) {
				this._targetItem = weapon;
				this.tutorial.enabled = true;
				this.enabled = false;
				this.gameObject.SetActive (false);
			}

			// Else, check all the weapons
			else {
				List<WeaponData> weaponDatas = InventoryData.instance.GetWeaponsOrderedByMaxDPS ();
				for (int i = 0; i < weaponDatas.Count; i++) {
					WeaponData weaponData = weaponDatas [i];
					PlayerStats.PlayerItemProgress itemProgress = weaponData.GetProgress ();

					if (itemProgress.locked ||
					    (itemProgress.level < weaponData.maxLevel && !itemProgress.CanUpgrade ())) {
						this._targetItem = weaponData;
						// Here the tutorial is not enabled yet; that waits for
						// OnItemScrollSelected to report this weapon.
						this.scroll.CenterToItem (weaponData, true);
						break;
					}
				}
			}
		}
	}
}
