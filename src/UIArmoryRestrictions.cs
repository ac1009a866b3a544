/*
 * Builds one row per entry in the restrictions list under the container and checks every row
 * against the player's equipped items, optionally with a scrolled-to item swapped in. UpdateInfo
 * rebuilds the rows and then calls CheckRestrictions, while the two event handlers only change the
 * selected item and re-run the check. OnEnable runs before Start on the first activation, so the
 * first build happens in Start. The _initialized flag lets later re-enables rebuild the rows from
 * OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIArmoryRestrictions : MonoBehaviour
{
	public Transform restrictionsContainer;
	public UIRestrictionRow restrictionRowPrefab;

	[HideInInspector]
	public List<RestrictionData> restrictions = new List<RestrictionData>();

	private PlayerItemData _selectedItem;
	private bool _initialized;

	private void Start()
	{
		_initialized = true;
		UpdateInfo();
	}

	private void OnEnable()
	{
		// Each activation starts from the real equipment, with no item previewed.
		_selectedItem = null;

		if(_initialized)
		{
			UpdateInfo();
		}

		EventManager.instance.onItemScrollSelected.AddListener(OnItemScrollSelected);
		EventManager.instance.onItemEquipped.AddListener(OnItemEquipped);
	}

	private void OnDisable()
	{
		EventManager.instance.onItemScrollSelected.RemoveListener(OnItemScrollSelected);
		EventManager.instance.onItemEquipped.RemoveListener(OnItemEquipped);
	}

	public void UpdateInfo()
	{
		restrictionsContainer.DestroyChildren();

		for(int i = 0; i < restrictions.Count; i++)
		{
			UIRestrictionRow newRestriction = Instantiate<UIRestrictionRow>(restrictionRowPrefab);
			newRestriction.restriction = restrictions[i];
			newRestriction.transform.SetParent(restrictionsContainer, false);
		}

		CheckRestrictions();
	}

	private void CheckRestrictions()
	{
		List<PlayerItemData> equippedItems = PlayerStats.instance.GetAllEquippedItems().ConvertAll<PlayerItemData>((x) => x.item);

		// Add selected item to check if we can equip it
		if(_selectedItem != null)
		{
			// Only the first equipped item of the same type is swapped out. If no equipped item
			// shares the type, the selected item is not added, but rows are still told a selection
			// exists.
			int itemIndex = -1;
			for(int i = 0; i < equippedItems.Count; i++)
			{
				if(equippedItems[i].GetItemType() == _selectedItem.GetItemType())
				{
					itemIndex = i;
					break;
				}
			}
			// If this item is equipped, replace with selected item
			if(itemIndex >= 0)
			{
				equippedItems.RemoveAt(itemIndex);
				equippedItems.Add(_selectedItem);
			}
		}

		// Rows are read back from the container's children, so each child is expected to carry a
		// UIRestrictionRow.
		for(int i = 0; i < restrictionsContainer.childCount; i++)
		{
			UIRestrictionRow restrictionRow = restrictionsContainer.GetChild(i).GetComponent<UIRestrictionRow>();
			restrictionRow.CheckRestricionMeetingsWithEquipment(equippedItems, _selectedItem != null);
		}
	}

	private void OnItemScrollSelected(PlayerItemData item)
	{
		_selectedItem = item;
		CheckRestrictions();
	}

	private void OnItemEquipped(PlayerItemData item)
	{
		_selectedItem = null;
		CheckRestrictions();
	}
}
