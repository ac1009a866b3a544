/*
 * While enabled, makes every category button under categoriesRoot that is not the weapon category
 * non-interactable. On disable, it sets them back to interactable whatever their earlier state
 * was.
 */
using UnityEngine;

public class UITutorialWeaponUpgradeSelectWeaponCategory : MonoBehaviour {

	public UITutorial tutorial;
	public Transform categoriesRoot;

	private void OnEnable(){
		this.EnableButtons (false);
	}

	private void OnDisable(){
		this.EnableButtons (true);
	}

	private void EnableButtons(bool enable){
		for (int i = 0; i < this.categoriesRoot.childCount; i++) {
			Transform child = this.categoriesRoot.GetChild (i);
			UIArmoryCategoryButton categoryButton = child.GetComponent<UIArmoryCategoryButton> ();
			// Children without a UIArmoryCategoryButton are skipped.
			if (categoryButton != null && categoryButton.itemType != PlayerItemData.Type.Weapon) {
				categoryButton.button.interactable = enable;
			}
		}
	}
}
