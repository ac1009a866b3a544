/*
 * Shows a popup describing an item blueprint. The static entry point forwards to the instance held
 * by MenuManager. That instance fills the icon, the DPS block and one row per stat and skill,
 * activates itself, and moves its icon over the UI element that was passed in. While it is active,
 * any mouse click or touch hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemBlueprintHelp : MonoBehaviour
{
	public UIBlueprint uiBlueprint;
	public UIDps dps;
	public Transform statsContainer;
	public Image blueprintIcon;
	public UIBlueprintCollectedText collectedText;
	public UIStatResumeRow statResumeRowPrefab;
	
	/// <summary>
	/// Callers need no reference to the popup, but MenuManager.instance.itemBlueprintHelp must be
	/// assigned.
	/// </summary>
	public static void ShowItemBlueprintHelp(Blueprint itemBlueprint, RectTransform container)
	{	
		MenuManager.instance.itemBlueprintHelp.ShowBlueprint(itemBlueprint, container);
	}

	private void ShowBlueprint(Blueprint itemBlueprint, RectTransform container)
	{
		PlayerItemData item = itemBlueprint.playerItem;
		// The cast is tried only for the weapon type, so weaponItem stays null for every other
		// item kind and the DPS block below is hidden.
		WeaponData weaponItem = item.GetItemType() == PlayerItemData.Type.Weapon ? (WeaponData) item : null;
		RarityData rarity = InventoryData.instance.GetRarityByType(itemBlueprint.playerItem.rarity);
		collectedText.item = item;
		blueprintIcon.material = rarity.saturationMaterial;
		uiBlueprint.blueprint = itemBlueprint;
		if(weaponItem != null)
		{
			dps.gameObject.SetActive(true);
			dps.dpsValue = weaponItem.GetCurrentDPS();
		}
		else
		{
			dps.gameObject.SetActive(false);
		}
		// Rows from an earlier showing are destroyed first so that repeated opens don't stack
		// rows.
		statsContainer.DestroyChildren();
		PlayerItemData.PlayerItemLevelStats stats = item.GetCurrentStats();
		var skills = item.skills;
		for (int i = 0; i < stats.stats.Length; i++)
		{
			PlayerItemData.PlayerItemStatValue statValue = stats.stats[i];
			// A stat whose value is zero or negative gets no row, and neither does a stat whose
			// StatData lookup returns null.
			if(statValue.value > 0)
			{
				StatData statData = InventoryData.instance.GetStatByType(statValue.statType);
				if(statData != null)
				{
					UIStatResumeRow resumeRow = Instantiate(statResumeRowPrefab);
					resumeRow.transform.SetParent(statsContainer, false);
					resumeRow.icon.sprite = statData.icon;
					resumeRow.textValue.text = statData.GetFormattedValue(statValue.value, true);
				}
			}
		}
		for (int i = 0; i < skills.Count; i++)
		{
			PlayerItemData.PlayerItemSkill skill = skills[i];
			UIStatResumeRow resumeRow = Instantiate(statResumeRowPrefab);
			resumeRow.transform.SetParent(statsContainer, false);
			resumeRow.icon.sprite = skill.data.icon;
			resumeRow.textValue.text = skill.data.GetLocalizedName(skill.value);
		}
		gameObject.SetActive(true);
		// Runs after activation, so the icon is placed on the popup that is now shown.
		CopyIconRectTransform(container);
	}

	private void CopyIconRectTransform(RectTransform source)
	{
		blueprintIcon.rectTransform.anchoredPosition = source.anchoredPosition;
		blueprintIcon.rectTransform.sizeDelta = source.sizeDelta;
		blueprintIcon.rectTransform.eulerAngles = source.eulerAngles;
		// World position is written last, so it overrides the anchored position and puts the icon
		// exactly over the source even when the two have different parents.
		blueprintIcon.rectTransform.position = source.position;
	}

	private void Update()
	{
		// A button-0 press or any active touch anywhere closes the popup, including a press on the
		// popup itself.
		if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
		{
			this.gameObject.SetActive(false);
		}
	}

}
