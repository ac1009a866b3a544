using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static GameScene;

/// <summary>
/// What the game's assets hold for the menu's spending jobs, made in code: the currencies' colours
/// and icons and money's gold rate, the rarities' colours, the stat table, each item's upgrade
/// levels and second skin, and the store's products (a limited-time pack among them; their prices
/// registered with the store, as its console holds them); and the prefab of a crate's opening.
/// </summary>
public static class ShopData
{
	/// <summary>Call once the items' first-level stats are set.</summary>
	public static void AddToInventory(InventoryData inv)
	{
		Color[] currencyColors = { new Color(0.4f, 0.9f, 0.3f), new Color(1f, 0.8f, 0.1f), new Color(0.3f, 0.8f, 1f), new Color(0.6f, 0.5f, 1f), new Color(0.7f, 0.7f, 0.7f) };
		for (int i = 0; i < inv.currencies.Count; i++)
		{
			inv.currencies[i].color = currencyColors[i];
			inv.currencies[i].icon = BlankSprite();
		}
		inv.GetCurrencyByType(CurrencyData.Type.Money).goldConversion = 20;

		Color[] rarityColors = { Color.white, new Color(0.2f, 0.6f, 1f), new Color(0.7f, 0.3f, 1f), new Color(1f, 0.6f, 0.1f) };
		for (int i = 0; i < inv.rarities.Count; i++)
		{
			inv.rarities[i].color = rarityColors[i];
		}

		foreach (StatData.Type type in System.Enum.GetValues(typeof(StatData.Type)))
		{
			StatData stat = ScriptableObject.CreateInstance<StatData>();
			stat.type = type;
			stat.keyName = "Stat" + type;
			stat.icon = BlankSprite();
			stat.isPercentage = type == StatData.Type.CriticalChance;
			inv.stats.Add(stat);
		}

		foreach (IReadOnlyList<PlayerItemData> items in new IReadOnlyList<PlayerItemData>[] { inv.heads, inv.glasses, inv.trunks, inv.armors, inv.bandanas, inv.legs, inv.boots, inv.weapons, inv.grenades })
		{
			// The second item of a kind starts with the default's stats.
			int unlockBlueprints = items[1].stats[0].blueprints;
			items[1].stats[0].Copy(items[0].stats[0]);
			items[1].stats[0].blueprints = unlockBlueprints;
			foreach (PlayerItemData item in items)
			{
				AddLevels(item);
			}
		}

		GameObject icon = Engine.CreatePrefab("IAPIcon");
		icon.AddComponent<RectTransform>();
		icon.AddComponent<Image>();
		AddProduct(inv, "Gold1", IAPData.Type.Gold, 100, 0.99m, icon);
		AddProduct(inv, "Gold2", IAPData.Type.Gold, 550, 4.99m, icon);
		AddProduct(inv, "Money1", IAPData.Type.Money, 2000, 0.99m, icon);
		IAPData starter = AddProduct(inv, "PackStarter", IAPData.Type.Pack, 0, 2.99m, icon);
		starter.canBePurchasedMultipleTimes = false;
		starter.pack.gold = 100;
		starter.pack.money = 1000;
		starter.pack.blueprints.Add(Blueprint.CreatePlayerItemBlueprint(inv.weapons[1], 3));
		// Reaching the top rank opens its three days at half price.
		IAPData limited = AddProduct(inv, "PackLimited", IAPData.Type.Pack, 0, 4.99m, icon);
		limited.playerLevelToUnlock = 5;
		limited.isLimitedTimeOffer = true;
		limited.limitedTimeOfferDuration = 3 * 24 * 3600;
		limited.canBePurchasedMultipleTimes = false;
		limited.pack.gold = 300;
		limited.pack.money = 5000;
		limited.pack.blueprints.Add(Blueprint.CreatePlayerItemBlueprint(inv.armors[1], 5));
	}

	/// <summary>
	/// Levels 2 and 3: the first level's stats one and a half and two times over, for 3 and 6
	/// blueprints and 450 and 900 money; and a red skin beside the default one.
	/// </summary>
	static void AddLevels(PlayerItemData item)
	{
		for (int level = 2; level <= 3; level++)
		{
			PlayerItemData.PlayerItemLevelStats stats = PlayerItemData.PlayerItemLevelStats.CreateWithCopy(item.stats[0]);
			foreach (PlayerItemData.PlayerItemStatValue stat in stats.stats)
			{
				stat.value = stat.value * (level + 1) / 2;
			}
			stats.blueprints = 3 * (level - 1);
			stats.upgradePrice = new CurrencyPrice(CurrencyData.Type.Money, 450 * (level - 1));
			item.stats.Add(stats);
		}
		item.maxLevel = 3;
		PlayerItemData.PlayerItemSkin red = new PlayerItemData.PlayerItemSkin();
		red.ident = item.ident + "SkinRed";
		red.skinBox.color = Color.red;
		item.skins.Add(red);
	}

	/// <summary>A store product: its data in the inventory and its price (US dollars) in the store's catalogue.</summary>
	static IAPData AddProduct(InventoryData inv, string ident, IAPData.Type type, int value, decimal price, GameObject icon)
	{
		IAPData iap = ScriptableObject.CreateInstance<IAPData>();
		iap.ident = ident;
		iap.keyName = "IAP" + ident;
		iap.iapType = type;
		iap.value = value;
		iap.iconPrefab = icon.transform;
		inv.iaps.Add(iap);
		StoreCatalogue.Register(ident, price);
		return iap;
	}

	// Prefabs -----------------------------------------------------------------------------------

	/// <summary>
	/// A crate's opening: the crate, which a tap opens; its animator plays "open", whose clip's
	/// event OnFlash shows the loot.
	/// </summary>
	public static Transform CrateOpeningPrefab(CrateData.Type type)
	{
		GameObject prefab = Engine.CreatePrefab("CrateOpening" + type);
		prefab.AddComponent<RectTransform>();
		UICrate crate = prefab.AddComponent<UICrate>();
		crate.button = prefab.AddComponent<Button>();
		crate.button.onClick.AddPersistentListener(crate.OnClick);
		crate.animator = prefab.AddComponent<Animator>();
		RuntimeAnimatorController controller = crate.animator.runtimeAnimatorController = new RuntimeAnimatorController();
		controller.AddState("Idle");
		AnimatorState open = controller.AddState("Open");
		open.length = 1f;
		open.AddEvent(0.8f, "OnFlash");
		controller.AddTrigger("Idle", "open", "Open");
		return prefab.transform;
	}
}
