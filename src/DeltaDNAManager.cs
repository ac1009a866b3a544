// Stand-in for the analytics service: keeps the current screen and last tutorial step, and logs each event it would send; nothing leaves the game.
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// Analytics events of the game: screens, tutorial (FTUE) steps, missions, purchases and rewards.
/// </summary>
public static class DeltaDNAManager
{
	/// <summary>
	/// SendScreenChangeEvent stores the screen in currentScreen and sends its name as text. None is
	/// currentScreen's value until the first screen is sent.
	/// </summary>
	public enum Screen
	{
		None,
		Home,
		Campaign,
		Events,
		Armory,
		ArmoryWeapon,
		ArmoryTrunk,
		ArmoryArmor,
		ArmoryLegs,
		ArmoryBoots,
		ArmoryBandana,
		ArmoryGlasses,
		ArmoryGrenade,
		ArmoryHead,
		WarehouseCrateSelect,
		WarehouseCrateClassic,
		WarehouseCratePremium,
		WarehouseCrateEpic,
		BlackMarket,
		Shop,
		Game,
		PauseGame
	}

	/// <summary>
	/// AdType and AdReward values are written into adSuccess events by name.
	/// </summary>
	public enum AdType
	{
		VideoReward
	}

	public enum AdReward
	{
		ClassicCrateBlueprints,
		CutHalfCrateTime,
		DiscoverMisteryReward,
		DoubleProfitsCampaign,
		FillEnergy
	}

	/// <summary>
	/// SendScreenChangeEvent updates this before it sends, so after any screen event it holds the
	/// last screen sent.
	/// </summary>
	public static Screen currentScreen = Screen.None;

	/// <summary>
	/// Only SendFTUE writes this. The per-level FTUE events below send their steps without changing
	/// it.
	/// </summary>
	private static string _lastFTUEStep = string.Empty;

	#region Screens and tutorial

	public static void SendScreenChangeEvent(Screen screen)
	{
		currentScreen = screen;
		Send("screenChange", "screen=" + screen);
	}

	/// <summary>
	/// The last step sent with SendFTUE, "" before any.
	/// </summary>
	public static string GetLastFTUEStep()
	{
		return _lastFTUEStep;
	}

	public static void SendFTUE(string step)
	{
		_lastFTUEStep = step;
		Send("ftue", "step=" + step);
	}

	/// <summary>
	/// Each per-level FTUE method sends one ftueLevel event with its own step name and the order it
	/// is given. For example, SendFTUELevelStart(3) logs "ftueLevel step=levelStart order=3".
	/// </summary>
	public static void SendFTUEShowRegion1(int order)
	{
		SendFTUELevel("showRegion1", order);
	}

	public static void SendFTUELevelSelect(int order)
	{
		SendFTUELevel("levelSelect", order);
	}

	public static void SendFTUELevelEnter(int order)
	{
		SendFTUELevel("levelEnter", order);
	}

	public static void SendFTUELevelStart(int order)
	{
		SendFTUELevel("levelStart", order);
	}

	public static void SendFTUELevelMid(int order)
	{
		SendFTUELevel("levelMid", order);
	}

	public static void SendFTUELevelCompleted(int order)
	{
		SendFTUELevel("levelCompleted", order);
	}

	public static void SendFTUELevelContinue(int order)
	{
		SendFTUELevel("levelContinue", order);
	}

	public static void SendFTUELevelProgress(int order)
	{
		SendFTUELevel("levelProgress", order);
	}

	public static void SendFTUERewardEnd(int order)
	{
		SendFTUELevel("rewardEnd", order);
	}

	public static void SendFTUERewardContinue(int order)
	{
		SendFTUELevel("rewardContinue", order);
	}

	public static void SendUseGUIEvent(string element)
	{
		Send("useGUI", "element=" + element);
	}

	#endregion

	#region Missions

	public static void SendMissionStartedEvent()
	{
		Send("missionStarted", string.Empty);
	}

	public static void SendMissionAbandonEvent()
	{
		Send("missionAbandoned", string.Empty);
	}

	public static void SendMissionFailedEvent()
	{
		Send("missionFailed", string.Empty);
	}

	public static void SendMissionCompletedEvent(VirtualCurrency reward)
	{
		Send("missionCompleted", "reward=" + Describe(reward));
	}

	public static void SendMissionRewardEvent(List<Blueprint> blueprints)
	{
		// The blueprints are wrapped in a VirtualCurrency with four zero amounts so that Describe
		// writes them the same way as the other rewards.
		Send("missionReward", "reward=" + Describe(new VirtualCurrency(0, 0, 0, 0, blueprints)));
	}

	public static void SendLevelUpEvent(VirtualCurrency reward)
	{
		Send("levelUp", "reward=" + Describe(reward));
	}

	#endregion

	#region Items and rewards

	public static void SendEquipItemEvent(PlayerItemData item)
	{
		Send("equipItem", "item=" + item.GetDeltaDNATransactionName());
	}

	public static void SendUnlockedItemEvent(PlayerItemData item)
	{
		Send("unlockedItem", "item=" + item.GetDeltaDNATransactionName());
	}

	public static void SendUpgradeItemEvent(PlayerItemData item, VirtualCurrency cost)
	{
		Send("upgradeItem", "item=" + item.GetDeltaDNATransactionName() + " cost=" + Describe(cost));
	}

	public static void SendFreeBlueprintEvent(Blueprint blueprint)
	{
		Send("freeBlueprint", "blueprint=" + blueprint.GetDeltaDNAPrizeName());
	}

	public static void SendCrateOpeningEvent(CrateData.Type crateType, VirtualCurrency reward, VirtualCurrency cost, bool fromVideo)
	{
		Send("crateOpening", string.Format("crate={0} reward={1} cost={2} fromVideo={3}", crateType, Describe(reward), Describe(cost), fromVideo));
	}

	/// <summary>
	/// reward may be left null, and Describe then writes "none" for the value.
	/// </summary>
	public static void SendAdSuccessEvent(AdType adType, AdReward adReward, VirtualCurrency reward = null)
	{
		Send("adSuccess", string.Format("type={0} reward={1} value={2}", adType, adReward, Describe(reward)));
	}

	#endregion

	#region Purchases

	public static void SendIAPPurchaseEvent(string productId, VirtualCurrency received, RealCurrency price)
	{
		// The price is written as its quantity followed by its currency type.
		Send("iapPurchase", string.Format("product={0} received={1} price={2} {3}", productId, Describe(received), price.quantity, price.currencyType));
	}

	public static void SendEnergyPurchaseEvent(int energy, VirtualCurrency cost)
	{
		Send("energyPurchase", "energy=" + energy + " cost=" + Describe(cost));
	}

	public static void SendBlackMarketRefreshPurchaseEvent(VirtualCurrency cost)
	{
		Send("blackMarketRefresh", "cost=" + Describe(cost));
	}

	public static void SendBlackMarketBlueprintPurchaseEvent(Blueprint blueprint, VirtualCurrency cost)
	{
		Send("blackMarketBlueprintPurchase", "blueprint=" + blueprint.GetDeltaDNAPrizeName() + " cost=" + Describe(cost));
	}

	#endregion

	private static void SendFTUELevel(string step, int order)
	{
		Send("ftueLevel", "step=" + step + " order=" + order);
	}

	/// <summary>
	/// The null test comes before IsEmpty so that a null value is never dereferenced. Otherwise the
	/// four amounts are written, then each blueprint's prize name after a space. For example, money
	/// 100 and gold 5 with no blueprints gives "money:100 gold:5 scraps:0 energy:0".
	/// </summary>
	private static string Describe(VirtualCurrency value)
	{
		if (value == null || value.IsEmpty())
			return "none";

		StringBuilder text = new StringBuilder();
		text.AppendFormat("money:{0} gold:{1} scraps:{2} energy:{3}", value.money, value.gold, value.scraps, value.energy);
		for (int i = 0; i < value.blueprints.Count; i++)
			text.Append(" ").Append(value.blueprints[i].GetDeltaDNAPrizeName());
		return text.ToString();
	}

	/// <summary>
	/// Every event passes through here and is only logged as "[DeltaDNAManager] Would send "
	/// followed by the name and the parameters. Events with no parameters end with a trailing
	/// space.
	/// </summary>
	private static void Send(string eventName, string parameters)
	{
		Debug.Log("[DeltaDNAManager] Would send " + eventName + " " + parameters);
	}
}
