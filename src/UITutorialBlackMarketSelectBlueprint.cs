/*
 * Sets up the black market tutorial step from an index that PlayerStats provides. For an index
 * from 0 to 5, that shop item becomes the step's pulse target and hide button and gets a
 * three-blueprint tutorial offer, while the other item buttons go into the step's disable list. A
 * negative index hides the whole tutorial instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialBlackMarketSelectBlueprint : MonoBehaviour {

	public Transform tutorial;
	public UITutorial tutorialStep;
	public UIBlackMarket blackMarket;

	private void Start(){
		int itemIndex = PlayerStats.instance.GetTutorialBlackMarketFreeBlueprintsIndex ();

		if (itemIndex >= 0) {
			this.AddShopItem (this.blackMarket.item1, itemIndex == 0);
			this.AddShopItem (this.blackMarket.item2, itemIndex == 1);
			this.AddShopItem (this.blackMarket.item3, itemIndex == 2);
			this.AddShopItem (this.blackMarket.item4, itemIndex == 3);
			this.AddShopItem (this.blackMarket.item5, itemIndex == 4);
			this.AddShopItem (this.blackMarket.item6, itemIndex == 5);

			// Enabled only after the AddShopItem calls, because UITutorial.OnEnable reads the
			// fields they set. An index above 5 matches no item, so all six buttons are disabled.
			this.tutorialStep.enabled = true;
		} else {
			this.tutorial.gameObject.SetActive (false);
		}
	}

	private void AddShopItem(UIBlueprintShopItem item, bool enable){
		if (enable) {
			this.tutorialStep.overrideTargetAnimation = item.transform;
			this.tutorialStep.buttonHideSender = item.GetComponent<Button> ();

			item.blackMarketBlueprint.sold = false;
			item.blackMarketBlueprint.numBlueprints = 3;
			// Offer values are set before UpdateInfo redraws the item.
			item.blackMarketBlueprint.isTutorial = true;
			item.UpdateInfo ();
		} else {
			this.tutorialStep.disableButtons.Add( item.GetComponent<Button> () );
		}
	}
}
