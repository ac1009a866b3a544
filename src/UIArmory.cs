using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Armory screen. Armory shows the category buttons; ArmoryWeapon to ArmoryHead show the items of
/// that category in the scroll. The restrictions that brought the player here are listed on both.
/// </summary>
public class UIArmory : UIMenu
{
	/// <summary>
	/// Set by the stage panels before they push ArmoryWeapon: once a weapon upgrade has played, the
	/// player goes back to that stage.
	/// </summary>
	public static bool comesFromStagePanelToUpgradeWeapon = false;
	public static StageData stageFromPanel = null;
	/// <summary>
	/// Set before the armory is pushed; kept while the player stays in the armory.
	/// </summary>
	public static List<RestrictionData> restrictions = new List<RestrictionData>();

	public Transform categoriesRoot;
	public Transform itemsRoot;
	public UIItemsScroll itemsScroll;
	public UIArmoryRestrictions armoryRestrictions;

	private static readonly Dictionary<MenuManager.Type, PlayerItemData.Type> _categories = new Dictionary<MenuManager.Type, PlayerItemData.Type>
	{
		{ MenuManager.Type.ArmoryWeapon, PlayerItemData.Type.Weapon },
		{ MenuManager.Type.ArmoryTrunk, PlayerItemData.Type.Trunk },
		{ MenuManager.Type.ArmoryArmor, PlayerItemData.Type.Armor },
		{ MenuManager.Type.ArmoryLegs, PlayerItemData.Type.Legs },
		{ MenuManager.Type.ArmoryBoots, PlayerItemData.Type.Boots },
		{ MenuManager.Type.ArmoryBandana, PlayerItemData.Type.Bandana },
		{ MenuManager.Type.ArmoryGlasses, PlayerItemData.Type.Glasses },
		{ MenuManager.Type.ArmoryGrenade, PlayerItemData.Type.Grenade },
		{ MenuManager.Type.ArmoryHead, PlayerItemData.Type.Head },
	};

	private bool _itemsLoaded;
	private PlayerItemData.Type _loadedType;

	/// <summary>
	/// The menu type that shows the given item category.
	/// </summary>
	public static MenuManager.Type GetMenuType(PlayerItemData.Type itemType)
	{
		foreach (KeyValuePair<MenuManager.Type, PlayerItemData.Type> category in _categories)
		{
			if (category.Value == itemType)
			{
				return category.Key;
			}
		}
		return MenuManager.Type.Armory;
	}

	private void OnEnable()
	{
		EventManager.instance.onUpgradeItemStatsAnimationFinished.AddListener(OnUpgradeItemStatsAnimationFinished);
	}

	private void OnDisable()
	{
		EventManager.instance.onUpgradeItemStatsAnimationFinished.RemoveListener(OnUpgradeItemStatsAnimationFinished);
	}

	/// <summary>
	/// The list is reloaded unless the player returns to the category already loaded, so a return
	/// keeps the item that was selected.
	/// </summary>
	public override void Show(MenuManager.Type type, bool comesFromPopMenu)
	{
		PlayerItemData.Type itemType;
		bool isCategory = _categories.TryGetValue(type, out itemType);

		categoriesRoot.gameObject.SetActive(!isCategory);
		itemsRoot.gameObject.SetActive(isCategory);

		armoryRestrictions.restrictions.Clear();
		armoryRestrictions.restrictions.AddRange(restrictions);
		armoryRestrictions.gameObject.SetActive(restrictions.Count > 0);

		base.Show(type, comesFromPopMenu);

		if (isCategory)
		{
			if (!comesFromPopMenu || !_itemsLoaded || _loadedType != itemType)
			{
				itemsScroll.LoadItems(InventoryData.instance.GetPlayerItemsByTypeOrderedByUnlockLevel(itemType));
				_itemsLoaded = true;
				_loadedType = itemType;
			}
		}

		if (armoryRestrictions.gameObject.activeInHierarchy)
		{
			armoryRestrictions.UpdateInfo();
		}
	}

	/// <summary>
	/// Leaving the armory for another screen drops the restrictions and the stage it came from.
	/// </summary>
	public override void Hide()
	{
		base.Hide();

		if (!IsArmoryType(MenuManager.instance.GetCurrentMenu()))
		{
			restrictions.Clear();
			comesFromStagePanelToUpgradeWeapon = false;
			stageFromPanel = null;
		}
	}

	private static bool IsArmoryType(MenuManager.Type type)
	{
		return type == MenuManager.Type.Armory || _categories.ContainsKey(type);
	}

	/// <summary>
	/// A weapon upgrade bought on the way from a stage panel sends the player back to that stage,
	/// whose panel is still open under the armory.
	/// </summary>
	private void OnUpgradeItemStatsAnimationFinished()
	{
		if (comesFromStagePanelToUpgradeWeapon && MenuManager.instance.GetCurrentMenu() == MenuManager.Type.ArmoryWeapon)
		{
			MenuManager.instance.Pop();
		}
	}
}
