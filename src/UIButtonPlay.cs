/*
 * Clicking Play checks three things in order: the special-event equipment restrictions, the
 * weapon's DPS difficulty for the stage, and then energy. The play only goes ahead when all three
 * pass, and it then spends energy through CurrencyManager, which reports the outcome back through
 * DidSpend. A successful spend plays a sound, blocks touches, shows the effect, and after 1.5
 * seconds raises onStagePlayBought for the stage.
 */
using System.Collections;
using UnityEngine;

public class UIButtonPlay : MonoBehaviour, ICurrencySpender
{
	public UIFormButton button;
	public UIEnergyPanel energyPanel;
	public Transform touchBlocker;
	public Transform effect;
	public StageData stage;
	public int energyQuantity = 1;
	public bool showDpsPanel;
	public bool showRestrictionsPanel;

	private CurrencyPrice		_price;

	private void OnEnable()
	{
		// The price is rebuilt on every enable, so the current energyQuantity is used each time
		// the button appears.
		_price = new CurrencyPrice(CurrencyData.Type.Energy, energyQuantity);
		button.SetPrice(_price);
	}

	public void OnClick()
	{
		// Check if player has enough DPS so he doesn't try to play a very hard mission
		WeaponData weapon = (WeaponData)PlayerStats.instance.equippedWeapon.item;
		int dps = weapon.GetCurrentDPS();
		var dpsDiff = stage.GetDPSDifficulty(dps);
		// Restrictions are checked before difficulty, so a stage that fails both only raises the
		// restrictions event. Each warning branch raises an event and spends nothing.
		if(showRestrictionsPanel && stage.IsSpecialEvent() && !stage.specialEvent.specialEvent.IsPlayerEquipmentMeetingTheRestrictions())
		{
			AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOpen);
			EventManager.instance.onStagePlayNotMetRestrictions.Invoke(stage);
		}
		else if(showDpsPanel && (dpsDiff.type == StageData.DPSDifficultyType.Hard || dpsDiff.type == StageData.DPSDifficultyType.Extreme))
		{
			AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOpen);
			EventManager.instance.onStagePlayNotEnoughDPS.Invoke(stage);
		}
		else if (CurrencyManager.instance.IsEnoughCurrencyAvailable(_price.currency, _price.quantity))
		{
			// The spend result arrives through DidSpend, so the stage itself starts there rather
			// than here.
			CurrencyManager.instance.SpendCurrency(this, _price.currency, _price.quantity);
			PlayerStats.instance.Save(false);
		}
		else
		{
			// Not enough energy: the energy panel opens instead of the stage.
			energyPanel.PushForm();

			AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonOpen);
		}
	}

	private IEnumerator PlayStage () {

		// Campaign DDNA
		if(stage.IsCampaign() && stage.campaign.region == 1) {
			DeltaDNAManager.SendFTUELevelEnter(stage.campaign.order);
		}

		// The delay gives the effect time to show before onStagePlayBought fires; UICampaign
		// handles that event by loading the Game scene.
		yield return new WaitForSeconds(1.5f);
		EventManager.instance.onStagePlayBought.Invoke(stage);
		yield return null;
	}

	public void DidSpend (bool success)
	{
		// A failed spend does nothing, and the touch blocker stays off.
		if (success)
		{
			AudioManager.instance.guiSource.PlayOneShot(AudioManager.instance.audioClipUIButtonPlay);
			touchBlocker.gameObject.SetActive(true);
			effect.gameObject.SetActive(true);
			StartCoroutine(PlayStage());
		}
	}
}
