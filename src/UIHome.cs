/*
 * Home menu that, on each enable, refreshes lock levels, runs the player's black market and
 * crate-opening checks, and sets the armory and warehouse notification badges. Closing pending
 * rewards re-checks the locks.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHome : UIMenu
{
	public UINotification notificationArmory;
	public UINotification notificationWarehouse;
	public UILockedByLevel lockedByLevelSpecialEvents;
	public UILockedByLevel lockedByLevelWarehouse;
	public UILockedByLevel lockedByLevelBlackMarket;
	public Transform crateConveyorBelt;
	public Transform androidExitGamePrompt;

	private void OnEnable()
	{
		PlayerStats playerStats = PlayerStats.instance;

		CheckLocks();
		playerStats.CheckBlackMarketBlueprintsRefresh();
		playerStats.CheckResetCrateOpenings();

		// New items take precedence: isUpgrade is set only when there are no new items but
		// something can be upgraded.
		if (PlayerStats.instance.GetNewItems().Count > 0)
		{
			notificationArmory.gameObject.SetActive(true);
			notificationArmory.isUpgrade = false;
		}
		else if (PlayerStats.instance.GetReadyToUpgradeItems().Count > 0)
		{
			notificationArmory.gameObject.SetActive(true);
			notificationArmory.isUpgrade = true;
		}
		else
		{
			notificationArmory.gameObject.SetActive(false);
		}

		bool notificateWarehouse = false;
		for (int i = 0; i < InventoryData.instance.crates.Count; ++i)
		{
			CrateData c = InventoryData.instance.crates[i];
			// Any crate with a free or video crate available turns the warehouse badge on. The
			// loop ORs across every crate, so an empty list leaves the badge off.
			notificateWarehouse |= c.IsFreeCrateAvailable();
			notificateWarehouse |= c.IsVideoCrateAvailable();
		}

		notificationWarehouse.isUpgrade = false;
		notificationWarehouse.gameObject.SetActive(notificateWarehouse);

		EventManager.instance.onPendingRewardsClosed.AddListener(OnPendingRewardsClosed);
	}

	private void OnDisable()
	{
		EventManager.instance.onPendingRewardsClosed.RemoveListener(OnPendingRewardsClosed);
	}

	private void CheckLocks()
	{
		int warehouseLevel = InventoryData.instance.GetCrateByType(CrateData.Type.Classic).playerLevelToUnlock;

		// Uses the first special event in unlock-level order, so the list must not be empty.
		lockedByLevelSpecialEvents.unlockLevel = InventoryData.instance.GetSpecialEventsOrderedByUnlockLevel()[0].playerLevelToUnlock;
		lockedByLevelWarehouse.unlockLevel = warehouseLevel;
		lockedByLevelBlackMarket.unlockLevel = UIBlackMarket.unlockLevel;

		// The conveyor belt shows once the player level reaches the Classic crate's unlock level;
		// for example, level 5 with unlock level 5 shows it.
		crateConveyorBelt.gameObject.SetActive(PlayerStats.instance.level >= warehouseLevel);	
	}

	private void OnPendingRewardsClosed()
	{
		CheckLocks();	
	}

	public void OnAndroidExitGameButtonClicked()
	{
		androidExitGamePrompt.gameObject.SetActive(true);
	}

	public void OnAndroidExitGameConfirmButtonClicked()
	{
		Application.Quit();
	}
}
